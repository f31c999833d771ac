/*
 * Debug label for an event. While EventManager.isDisplayState is on, it writes the event ID and
 * name, plus the active page index and name, into a text mesh each frame; otherwise it hides the
 * label.
 */
using UnityEngine;

public class EventObjectStateView : MonoBehaviour {
	public GameObject displayObject;
	public tk2dTextMesh eventText;

	EventObject eventObject;

	void Start() {
		eventObject = GetComponent<EventObject>();
	}

	void Update() {
		if(!EventManager.instance.isDisplayState)  {
			displayObject.SetActive(false);
			return;
		}
		displayObject.SetActive(true);

		string text = string.Empty;

		// IndexOf gives -1 with no page, but the index is only shown when a page exists. Event 5
		// "door" on page 1 "open" shows "[5] door(1)[open]".
		int index = eventObject.eventData.pages.IndexOf(eventObject.currentPageData);
		EventPageData currentPage = eventObject.currentPageData;
		text = "[" + eventObject.eventID + "] " + eventObject.eventName;
	
		if(currentPage != null) {
			text += "(" + index + ")[" + currentPage.name + "]";			
		}

		tk2dUtility.SetText(eventText, text);
	}
}

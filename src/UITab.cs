/*
 * One type serves as both tab group and tab. A UITab holds a list of child tabs, tracks the
 * current and previous one, and shows or hides its own contents transform. ChangeTab by name opens
 * the first child whose tabName matches and raises OnChangeTab with the new and old tabs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UITab : MonoBehaviour {
	[SerializeField]
	private string _tabName;
	public string tabName {
		get { return _tabName; }
	}

	public event Action<UITab, UITab> OnChangeTab;
	[SerializeField]
	private List<UITab> _tabs;
	public List<UITab> tabs { 
		get { return _tabs; }
	}
	[SerializeField]
	private UITab _currentTab;
	public UITab currentTab { 
		get { return _currentTab; }
		private set { _currentTab = value; }
	}
	[SerializeField]
	private UITab _previousTab;
	public UITab previousTab { 
		get { return _previousTab; }
		private set { _previousTab = value; }
	}
	[SerializeField]
	private bool _isOpen;
	public bool isOpen { 
		get { return _isOpen; } 
		// Acts only on a real change, so setting the same value does not toggle contents again.
		set { 
			if(_isOpen == value) { return; }
			_isOpen = value;
			if(_isOpen) { Open(); } else { Close(); }
		}
	}
	[SerializeField]
	private Transform _contents;
	public Transform contents {
		get { return _contents; }
	}

	/// <summary>
	/// Reselecting the current tab returns early with no event. An unmatched name passes null,
	/// which closes the current tab and leaves none open.
	/// </summary>
	private UITab ChangeTab(UITab tab) {
		if(tab == currentTab) { return tab; }
		// Close and Open are called directly and _isOpen is written after, bypassing the setter,
		// so contents toggle only once.
		if(currentTab != null) { currentTab.Close(); currentTab._isOpen = false; }
		previousTab = currentTab;
		currentTab = tab;
		if(currentTab != null) { currentTab.Open(); currentTab._isOpen = true; }
		if(OnChangeTab != null) { OnChangeTab(currentTab, previousTab); }
		return currentTab;
	}
	public UITab ChangeTab(string name) {
		var tab = tabs.Find(t => t.tabName == name);
		return ChangeTab(tab);
	}
	public void CloseAll() {
		foreach(var t in tabs) {
			// Goes through the setter, so each open tab hides its contents. The old current tab
			// becomes previousTab and no event is raised.
			if (t.isOpen) { t.isOpen = false; }
		}
		previousTab = currentTab;
		currentTab = null;
	}
	private void Close() {
		contents.gameObject.SetActive(false);
	}
	private void Open() {
		contents.gameObject.SetActive(true);
	}

	// Use this for initialization
	void Awake () {
		
	}
	void Start() {
		
	}
	// Update is called once per frame
	void Update () {
	}
}

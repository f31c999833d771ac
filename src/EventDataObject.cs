/*
 * Loads common events and per-map event lists from JSON files named by relative paths. Read first
 * reads the common events, then reads a list of paths and turns each path into an EventDataList
 * whose map id is its position in that list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class EventDataObject : DataScriptableObject
{
    public string listPath = "JSON/Events/eventlist.txt";
    public string commonEventPaths = "JSON/Events/CommonEvents.txt";
    public string[] paths;
    public List<CommonEventData> commonEvent;
    public List<EventDataList> eventDataList;
    public bool readData = true;

    public bool readLog = true;

    /// <summary>
    /// Builds a new list on every get by joining each event list's self-switch events in list
    /// order.
    /// </summary>
    public List<EventData> usingSelfSwitchesEventList
    {
        get
        {
            List<EventData> list = new List<EventData>();
            eventDataList.ForEach(e => list.AddRange(e.usingSelfSwitchesEventList));
            return list;
        }
    }

    public override void Read()
    {
        if (!readData) { return; }
        commonEvent = JSONObjectReader.Read<List<CommonEventData>>(commonEventPaths);
        commonEvent.ForEach(c => c.Cast());
        Debug.Log("read common event data " + commonEventPaths);

        paths = JSONObjectReader.Read<string[]>(listPath);
        eventDataList = new List<EventDataList>();
        for (int i = 0; i < paths.Length; i++)
        {
            EventDataList e = new EventDataList();
            e.name = paths[i];
            e.eventData = JSONObjectReader.Read<List<EventData>>(paths[i]);
            // The map id is the index i, so reordering the path list changes which map each event
            // file belongs to.
            e.SetMapID(i);
            e.Cast();
            
            eventDataList.Add(e);
            if (readLog)
            {
                Debug.Log("read event data " + paths[i]);
            }
        }
    }
}

/*
 * Loads movement definitions and movement events from TSV files in two folders under the data
 * path, then links them by name. SetMevementsData fills a Movements object's event list in the
 * order its data names them.
 */
using System.Collections.Generic;

public class MovementsData : DataScriptableObject
{
    public string dataPath;
    public string eventsPath;
    public List<Movements.Data> data;
    public List<MovementsEvent> events;
    public bool readData = true;

    public override void Read()
    {
        if (readData == false)
            return;
        
        // Read has to run before any lookup; when readData is false, the lists keep their
        // serialized contents.
        data = UniCSV.TSVToObjectsFromFolder<Movements.Data>(UnityEngine.Application.dataPath + "/" + dataPath + "/", null);
        events = UniCSV.TSVToObjectsFromFolder<MovementsEvent>(UnityEngine.Application.dataPath + "/" + eventsPath + "/", null);
    }

    public Movements.Data GetData(string name)
    {
        return data.Find(d => d.name == name);
    }

    public MovementsEvent GetEvent(string name)
    {
        return events.Find(d => d.name == name);
    }

    public void SetMevementsData(string name, Movements movements)
    {
        movements.data = GetData(name);
        SetMevementsData(movements);
    }

    public void SetMevementsData(Movements movements)
    {
        movements.list = new List<MovementsEvent>();

        // Names with no matching event are skipped silently, a repeated name adds the same event
        // again, and Find returns the first match.
        foreach (string n in movements.data.events)
        {
            MovementsEvent e = GetEvent(n);
            if (e != null)
                movements.list.Add(e);
        }
    }
}

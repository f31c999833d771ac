/*
 * Forms a tree of readers. Read runs the Read of each data object, then the Read of each child
 * reader, skipping null entries, while Save walks child readers before data objects.
 * DataScriptableObject is the base for the loaders: its Read is empty and meant to be overridden,
 * and its Save only logs the name.
 */
using UnityEngine;
using System.Collections.Generic;

public class DataReader : ScriptableObject
{
    public List<DataScriptableObject> data;
    public bool readData = true;
    public List<DataReader> dataReader;
    public int dataCount;
    public int readerCount;

    public void Read()
    {
        if (!readData) { return; }
        if (data != null)
        {
            foreach (var d in data)
            {
                if (d == null)
                {
                    continue;
                }
                d.Read();
            }
        }
        if (dataReader != null)
        {
            foreach (var d in dataReader)
            {
                if (d == null)
                {
                    continue;
                }
                d.Read();
            }
        }
        
    }

    public void Save()
    {
        dataReader.ForEach(d => d.Save());
        data.ForEach(d => d.Save());
    }

}

public class DataScriptableObject : ScriptableObject
{
    public virtual void Read()
    {
        
    }

    public void Save()
    {
        Debug.Log(" svae " + name);
    }
}

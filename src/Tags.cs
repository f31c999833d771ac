/*
 * Holds a set of tag strings for membership checks. Each constructor copies its input into a new
 * HashSet, so duplicates collapse and later changes to the passed collection don't reach it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tags
{
    public Tags()
    {
        tags = new HashSet<string>();
    }

    public Tags(string tag)
    {
        tags = new HashSet<string>();
        tags.Add(tag);
    }

    public Tags(string[] tags)
    {
        this.tags = new HashSet<string>(tags);
    }

    public Tags(List<string> tags)
    {
        this.tags = new HashSet<string>(tags);
    }

    public Tags(HashSet<string> tags)
    {
        this.tags = new HashSet<string>(tags);
    }


    public HashSet<string> tags { get; private set; }

    
    public bool ContainsTag(string tag)
    {
        const bool isExist = true;

        // An empty set answers false for any tag.
        if (tags == null || tags.Count == 0)
        {
            return false;
        }

        return tags.Contains(tag) == isExist;
    }
}

/*
 * Hides one picture slot and finishes in the same frame. SetCommandData turns the one-based
 * picture number in the data into a zero-based slot, so picture 1 hides slot 0.
 */
using UnityEngine;

public class EventCommandErasePicture : EventCommand
{
    public int index;

    public EventCommandErasePicture(int index)
    {
        this.index = index;
    }

    public EventCommandErasePicture()
    {
    }

    public override void SetCommandData(EventCommandData data)
    {
        this.data = data;

        index = data.intParameters[0]-1;
    }

    public override void Start()
    {
        Singleton<ShowPicture>.instance.Hide(index);
        isEnded = true;
    }

    public override void Update()
    {
    }
}

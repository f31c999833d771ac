/*
 * Shows a picture in a numbered slot and ends in the same frame. SetCommandData converts the
 * one-based picture number to a zero-based index and copies origin, position, size, blending and
 * blend type from fixed parameter positions. Start passes them all to ShowPicture.Show.
 */
using UnityEngine;

public class EventCommandShowPicture : EventCommand
{
    public int index;
    public string spriteName;
    public int x;
    public int y;
    public int width;
    public int height;
    public bool useVariable;
    public int origin;
    public int blendType;
    public int blending = 255;

    public EventCommandShowPicture()
    {
    }

    public override void SetCommandData(EventCommandData data)
    {
        this.data = data;

        index = data.intParameters[0] - 1;
        spriteName = data.stringParameters[0];

        // A parameter value of 0 sets useVariable, and any other value clears it.
        useVariable = data.intParameters[2] == 0;

        origin = data.intParameters[1];
        width = data.intParameters[5];
        height = data.intParameters[6];

        // The field's initial 255 applies only to instances that never receive command data,
        // because this line replaces it.
        blending = data.intParameters[7];
        blendType = data.intParameters[8];
        x = data.intParameters[3];
        y = data.intParameters[4];
    }

    public override void Start()
    {
        Singleton<ShowPicture>.instance.Show(
            index, spriteName, x, y,
            width, height, blending, blendType, origin, useVariable);
        isEnded = true;
    }

    public override void Update()
    {
    }
}

/*
 * Tints the screen toward a colour over a duration and, when wait is set, holds the event for that
 * duration. SetCommandData builds the colour from four 0–255 parameters and reads the fifth as
 * hundredths of a second, so 150 gives 1.5 s. Start passes both values to screenColor.ChangeColor.
 */
using UnityEngine;

public class EventCommandScreenColor : EventCommandWait
{
	public float time;
	public Color toColor;

	public EventCommandScreenColor()
    {
    }

	public override void SetCommandData(EventCommandData data)
	{
		byte r = (byte)data.intParameters[0];
		byte g = (byte)data.intParameters[1];
		byte b = (byte)data.intParameters[2];
		byte a = (byte)data.intParameters[3];

		time = (float)data.intParameters[4] / 100f;
		waitTime = time;

		wait = data.boolParameters[0];

		toColor = new Color32(r, g, b, a);
	}

    public override void Start()
    {
		Singleton<ScreenEffectManager>.instance.screenColor.ChangeColor(toColor, time);

		if (wait == false)
		{
			isEnded = true;
			return;
		}

		waitTimer = waitTime;
		isEnded = false;
    }

    public override void Update()
    {
		if (isEnded)
			return;

		UpdateTimer();
    }
}

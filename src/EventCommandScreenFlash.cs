/*
 * Flashes the screen with a colour and, when wait is set, holds the event for the flash time. The
 * flash colour comes from four byte parameters, and a second colour keeps the same RGB with alpha
 * 0. The fifth parameter, in hundredths, gives the time, so 50 gives 0.5 s. Both colours and the
 * time go to screenFlash.ChangeColor.
 */
using UnityEngine;

public class EventCommandScreenFlash : EventCommandWait
{
	public float time;
	public Color fromColor;
	public Color toColor;

	public EventCommandScreenFlash()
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

		fromColor = new Color32(r, g, b, a);
		toColor = new Color32(r, g, b, 0);
	}

    public override void Start()
    {
		Singleton<ScreenEffectManager>.instance.screenFlash.ChangeColor(toColor, fromColor, time);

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

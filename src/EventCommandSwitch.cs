/*
 * Sets a range of switches, from start to end, on or off. It writes either to the global variables
 * in GameManager's game data or to the owning event's local variables. SetCommandData takes the
 * range from the first two parameters and treats a third parameter of 0 as on. CreateCommand
 * returns a fresh instance with no data.
 */
using UnityEngine;

public class EventCommandSwitch : EventCommand
{
    //valueはSwitchONならTrue,OFFならFalse
    public bool value;

    public bool global;//ここはGlobalVariableをみる

    public int start;
    public int end;


    public EventCommandSwitch()
    {
    }

    public EventCommandSwitch(EventCommandData data)
    {
        SetCommandData(data);
    }

    public override void SetCommandData(EventCommandData data)
    {
        this.data = data;

        start = data.intParameters[0];
        end = data.intParameters[1];
        value = data.intParameters[2] == 0;//0はON
        global = data.global;
    }

	public override EventCommand CreateCommand()
	{
		return new EventCommandSwitch();
	}

    public override void Start()
    {
        isEnded = true;

        Variables variables = null;

        if(global)
        {
            variables = Singleton<GameManager>.instance.gameData.globalVariables;
        }
        else
        {
            variables = eventObject.localVariables;
        }

        variables.SetSwitches(value, start, end);
    }

    public override void Update()
    {
    }
}

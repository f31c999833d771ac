/*
 * Moves the player to another map position through GameManager.ChangeMapWithFade, either at once
 * or after a timed delay. Map and position come either directly from the data or, when useVariable
 * is set, from variable indexes read at transfer time. Y is flipped against the target map's
 * height from TileMapManager, so a data y of 0 on a 20-row map becomes 19.
 */
using UnityEngine;

//　直と変数はInput
//　　　直のときmapIDはint　変数のときmapIDはvariableの場所
public class EventCommandTransferPlayer : EventCommand
{
    public int mapID;
    public int x;
    public int y;
    public bool useFade;
    public Direction direction;

    private float time;
    private float timer;

    public string soundName;

    public bool useVariable;
    public bool global;

	private bool isMoved;

	public EventCommandTransferPlayer()
    {
    }

    public EventCommandTransferPlayer(EventCommandData data)
    {
        SetCommandData(data);
    }

    public override void SetCommandData(EventCommandData data)
    {
        this.data = data;

        // A first parameter of 1 selects variable mode, and any other value selects direct mode.
        useVariable = data.intParameters[0] == 1;

        x = data.intParameters[2];
        if(useVariable == false)
        {
            // In direct mode the map number is one-based in the data, and y is flipped now using
            // that map's height. In variable mode the raw indexes are kept for OnTransferPlayer.
            mapID = data.intParameters[1] - 1;
            var tiledData = Singleton<TileMapManager>.instance.GetTiledData(mapID);
            y = tiledData.height - data.intParameters[3] - 1;
        }
        else
        {
            mapID = data.intParameters[1];
            y = data.intParameters[3];
        }

        int drawPoint = data.intParameters[4];
        direction = GraphicData.GetDirection(drawPoint);

        global = data.global;
    }

    public override EventCommand CreateCommand ()
    {
		return new EventCommandTransferPlayer();
	}

    public override void Start()
    {
		isMoved = false;

		// With useFade set, the command ends only after two 0.5 s phases: the countdown before the
		// transfer and another one after it.
		if(useFade)
		{
			isEnded = false;

			time = 0.5f;
			timer = time;
		}
		else
		{
			OnTransferPlayer();
			isEnded = true;
		}
    }

    public override void Update()
    {
		if(isEnded || useFade == false)
			return;

		// Once isMoved is set, the remaining time only delays completion. The transfer has already
		// run and does not repeat.
		if(isMoved)
		{
			timer -= Time.deltaTime * 1f;
			if(timer <= 0)
			{
				isEnded = true;
			}
		}
		else
		{
			// In the first phase the transfer runs when the timer expires. The timer is then reset
			// for the second phase.
			timer -= Time.deltaTime * 1f;
			if(timer <= 0)
			{
				OnTransferPlayer();

				isMoved = true;
				timer = time;
			}
		}
    }

    private void OnTransferPlayer()
    {
        if(soundName != null && string.Empty != soundName && "none" != soundName)
        {
            DarkTonic.MasterAudio.MasterAudio.PlaySound(soundName);
        }

        // Here mapID, x and y are indexes into intVariables, taken from the global or the event's
        // local store. The map variable is one-based like the direct map number.
        if(useVariable)
        {
            Variables variables = null;

            if (global)
            {
                variables = Singleton<GameManager>.instance.gameData.globalVariables;
            }
            else
            {
                variables = eventObject.localVariables;
            }



            //useVariableは括弧の中の情報どこ送る用

            int tempMapID = variables.intVariables[mapID]-1;


			var tiledData = Singleton<TileMapManager>.instance.GetTiledData(tempMapID);

            int tempx = variables.intVariables[x];
			// Y is flipped using the height of the map the variable names. For example, a y
			// variable of 3 on a 20-row map gives 16.
			int tempy = tiledData.height - variables.intVariables[y] - 1; ;
            

            Singleton<GameManager>.instance.ChangeMapWithFade(tempMapID, tempx, tempy, direction);
        }
        else
        {
			Singleton<GameManager>.instance.ChangeMapWithFade(mapID, x, y, direction);
        }
        
    }
}

/// <summary>
/// Moves the player character, found as the TileMapCharacterController on the EventManager player,
/// to the x and y given at construction, and ends in the same frame.
/// </summary>
public class EventCommandSetEventLocation : EventCommand
{
    public int x;
    public int y;

    public EventCommandSetEventLocation(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public override void Start()
    {
        OnSetLocation();
        isEnded = true;
    }

    public override void Update()
    {
    }

    private void OnSetLocation()
    {
        TileMapCharacterController character = Singleton<EventManager>.instance.player.GetComponent<TileMapCharacterController>();
        character.SetPosition(x, y);
    }
}

// Stand-in for Unity's Event (UnityEngine): the GUI event being processed. Whoever runs a GUI
// pass sets Event.current; by default it is a Repaint (the only pass here is drawing).
namespace UnityEngine
{
	public class Event
	{
		public EventType type { get; set; }

		public static Event current { get; set; } = new Event { type = EventType.Repaint };
	}
}

// Stand-in for Unity's Event (UnityEngine): the GUI event being processed. The only GUI pass
// here is drawing (ConsoleWatchWindow.Draw), so the current event is a Repaint.
namespace UnityEngine
{
	public class Event
	{
		Event(EventType type)
		{
			this.type = type;
		}

		public EventType type { get; private set; }

		public static Event current { get; } = new Event(EventType.Repaint);
	}
}

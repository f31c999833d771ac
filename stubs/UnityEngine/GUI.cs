// Stand-in for Unity's GUI (UnityEngine): immediate-mode drawing with no display. Labels are
// recorded in drawnLabels (what would be on screen, cleared when the next frame begins); scroll
// views clamp their scroll position to the content.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		static readonly Stack<Rect> scrollViews = new Stack<Rect>();

		public static GUISkin skin { get; } = new GUISkin();

		// The texts drawn by GUI.Label since the frame began.
		public static readonly List<string> drawnLabels = new List<string>();

		public static void Label(Rect position, string text)
		{
			drawnLabels.Add(text);
		}

		public static void Label(Rect position, GUIContent content)
		{
			drawnLabels.Add(content.text);
		}

		// Returns the scroll position kept within the part of viewRect that does not fit in position.
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			scrollViews.Push(position);
			float maxX = Mathf.Max(0f, viewRect.width - position.width);
			float maxY = Mathf.Max(0f, viewRect.height - position.height);
			return new Vector2(Mathf.Clamp(scrollPosition.x, 0f, maxX), Mathf.Clamp(scrollPosition.y, 0f, maxY));
		}

		public static void EndScrollView(bool handleScrollWheel)
		{
			if (scrollViews.Count == 0)
				Debug.LogError("GUI Error: You are popping more GUIClips than you are pushing. Make sure they are balanced.");
			else
				scrollViews.Pop();
		}

		// No mouse here, so nothing drags the window.
		public static void DragWindow(Rect position)
		{
		}

		internal static void BeginFrame()
		{
			drawnLabels.Clear();
			scrollViews.Clear();
		}
	}
}

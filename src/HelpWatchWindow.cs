/*
 * Scrollable window showing the command listing from DefaultConsoleCommands.Help, captured once
 * when the window is built.
 */
using UnityEngine;

    public class HelpWatchWindow : ConsoleWatchWindow {
        private Rect InnerRect;
        private Rect OuterRect;
        private float Height;
        private GUIContent Content;
        private Vector2 ScrollPos;

        public HelpWatchWindow(Rect size, bool minimized)
            : base(size, minimized)
        {
            OuterRect = new Rect(0, 0, size.width, size.height);
            // The width leaves 20 pixels of the outer area free; the height is replaced on the
            // first repaint with the measured text height.
            InnerRect = new Rect(0, 0, size.width - 20, size.y);
            Content = new GUIContent(DefaultConsoleCommands.Help());
        }

        protected override string Title
        {
            get
            {
                return "Help!";
            }
        }

        protected override void OnDrawWindow(int ID)
        {
            // Measures only during a Repaint event and only once, since Height stays non-zero
            // afterwards.
            if (Event.current.type == EventType.Repaint && Height == 0)
            {
                Height = GUI.skin.label.CalcHeight(Content, InnerRect.width);
                InnerRect.height = Height;
            }

            ScrollPos = GUI.BeginScrollView(OuterRect, ScrollPos, InnerRect, false, false);
            GUI.Label(InnerRect, Content);
            GUI.EndScrollView(true);

            base.OnDrawWindow(ID);
        }
    }

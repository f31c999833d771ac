// Stand-in for Rewired's Player: a player's actions by name. Each action has one value: the axis
// the host set (SetAxis), or else 1 while its button is held (SetButton) or pressed for one frame
// (PressButton), else 0; a button counts as down while the value is not 0. What the host sets
// takes effect at the next frame's tick, which also works out the just-pressed/just-released
// edges and calls the input event delegates whose events happened.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
	public class Player
	{
		public class ControllerHelper
		{
			public class MapHelper
			{
				internal readonly List<ActionElementMap> elementMaps = new List<ActionElementMap>();

				// Host: binds an action to a controller element.
				public void AddElementMap(ActionElementMap map)
				{
					elementMaps.Add(map);
				}

				// The maps of every controller bound to the action (all maps are enabled here).
				public IEnumerable<ActionElementMap> ElementMapsWithAction(string actionName, bool skipDisabledMaps)
				{
					return elementMaps.FindAll(m => m.actionName == actionName);
				}

				public IEnumerable<ActionElementMap> ElementMapsWithAction(Controller controller, string actionName, bool skipDisabledMaps)
				{
					return elementMaps.FindAll(m => m.actionName == actionName && m.controller == controller);
				}
			}

			public readonly MapHelper maps = new MapHelper();
			internal Controller lastActive;

			// The controller of the last action driven that a map binds, null before any.
			public Controller GetLastActiveController()
			{
				return lastActive;
			}
		}

		class ActionState
		{
			public bool held;
			public bool pressed;
			public float axis;
			public float value;
			public float previous;
		}

		class InputEventDelegate
		{
			public Action<InputActionEventData> callback;
			public UpdateLoopType updateLoop;
			public InputActionEventType eventType;
			public string actionName;
		}

		public readonly int id;
		public readonly ControllerHelper controllers = new ControllerHelper();
		readonly Dictionary<string, ActionState> actions = new Dictionary<string, ActionState>();
		readonly List<InputEventDelegate> delegates = new List<InputEventDelegate>();

		internal Player(int id)
		{
			this.id = id;
		}

		public float GetAxis(string actionName)
		{
			return Get(actionName).value;
		}

		public Vector2 GetAxis2D(string xAxisActionName, string yAxisActionName)
		{
			return new Vector2(GetAxis(xAxisActionName), GetAxis(yAxisActionName));
		}

		public bool GetButton(string actionName)
		{
			return Get(actionName).value != 0;
		}

		public bool GetButtonDown(string actionName)
		{
			ActionState action = Get(actionName);
			return action.value != 0 && action.previous == 0;
		}

		public bool GetButtonUp(string actionName)
		{
			ActionState action = Get(actionName);
			return action.value == 0 && action.previous != 0;
		}

		public void AddInputEventDelegate(Action<InputActionEventData> callback, UpdateLoopType updateLoop, InputActionEventType eventType, string actionName)
		{
			delegates.Add(new InputEventDelegate { callback = callback, updateLoop = updateLoop, eventType = eventType, actionName = actionName });
		}

		// Every delegate with this callback, whatever its event and action.
		public void RemoveInputEventDelegate(Action<InputActionEventData> callback)
		{
			delegates.RemoveAll(d => d.callback == callback);
		}

		// Host: holds or releases the action's button.
		public void SetButton(string actionName, bool held)
		{
			Get(actionName).held = held;
			if (held)
			{
				MarkActive(actionName);
			}
		}

		// Host: the action's button down for one frame.
		public void PressButton(string actionName)
		{
			Get(actionName).pressed = true;
			MarkActive(actionName);
		}

		// Host: the action's axis (-1 .. 1), kept until set again.
		public void SetAxis(string actionName, float value)
		{
			Get(actionName).axis = Mathf.Clamp(value, -1f, 1f);
			if (value != 0)
			{
				MarkActive(actionName);
			}
		}

		ActionState Get(string actionName)
		{
			ActionState action;
			if (!actions.TryGetValue(actionName, out action))
			{
				action = new ActionState();
				actions[actionName] = action;
			}
			return action;
		}

		void MarkActive(string actionName)
		{
			ActionElementMap map = controllers.maps.elementMaps.Find(m => m.actionName == actionName);
			if (map != null)
			{
				controllers.lastActive = map.controller;
			}
		}

		// One frame: the host's input becomes the actions' values, then the delegates run.
		internal void Tick()
		{
			foreach (ActionState action in actions.Values)
			{
				action.previous = action.value;
				action.value = action.axis != 0 ? action.axis : (action.held || action.pressed ? 1f : 0f);
				action.pressed = false;
			}
			foreach (InputEventDelegate d in delegates.ToArray())
			{
				// A delegate of a destroyed script is dropped instead of called.
				UnityEngine.Object owner = d.callback.Target as UnityEngine.Object;
				if (!ReferenceEquals(owner, null) && owner == null)
				{
					delegates.Remove(d);
					continue;
				}
				if (d.updateLoop == UpdateLoopType.Update && Happened(d.eventType, d.actionName))
				{
					d.callback(new InputActionEventData());
				}
			}
		}

		bool Happened(InputActionEventType eventType, string actionName)
		{
			switch (eventType)
			{
				case InputActionEventType.ButtonJustPressed:
					return GetButtonDown(actionName);
				case InputActionEventType.ButtonPressed:
					return GetButton(actionName);
				case InputActionEventType.ButtonJustReleased:
					return GetButtonUp(actionName);
			}
			return false;
		}
	}
}

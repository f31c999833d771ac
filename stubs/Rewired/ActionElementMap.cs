// Stand-in for Rewired's ActionElementMap: binds an action to an element of a controller: a
// keyboard key (keyCode) or a joystick element (elementIdentifierId, keyCode None).
using UnityEngine;

namespace Rewired
{
	public class ActionElementMap
	{
		public readonly Controller controller;
		public readonly string actionName;
		public readonly KeyCode keyCode;
		public readonly int elementIdentifierId;

		public ActionElementMap(Controller controller, string actionName, KeyCode keyCode, int elementIdentifierId)
		{
			this.controller = controller;
			this.actionName = actionName;
			this.keyCode = keyCode;
			this.elementIdentifierId = elementIdentifierId;
		}
	}
}

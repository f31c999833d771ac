// Stand-in for Unity's Behaviour (UnityEngine): a component that can be enabled and disabled;
// for scripts, enabling and disabling an active object runs OnEnable/OnDisable.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				bool wasActive = isActiveAndEnabled;
				enabledFlag = value;
				MonoBehaviour script = this as MonoBehaviour;
				if (script == null || !script.engineAwoken || gameObject == null || !gameObject.activeInHierarchy) return;
				if (value && !wasActive) Engine.SendLifecycle(script, "OnEnable");
				else if (!value && wasActive) Engine.SendLifecycle(script, "OnDisable");
			}
		}

		public bool isActiveAndEnabled
		{
			get { return enabledFlag && gameObject != null && gameObject.activeInHierarchy; }
		}
	}
}

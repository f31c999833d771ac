using UnityEngine;

/// <summary>
/// Base of the managers: instance is the one object of the type in the scene, found the first time
/// it is asked for (and again once that object is destroyed).
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<T>();
			}
			return _instance;
		}
	}
}

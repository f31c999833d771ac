using UnityEngine;
public class DisablePlayerControll : MonoBehaviour {

	// Use this for initialization
	void Start () {
		    
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

	/// <summary>
	/// Registers this component as a blocker of player control while it is enabled; nothing is
	/// registered if no player exists yet.
	/// </summary>
	void OnEnable()
	{
		if(Singleton<GameManager>.instance.player != null)
		{
			Singleton<GameManager>.instance.player.AddDisable(this);
		}
	}
	/// <summary>
	/// Also checks the GameManager instance, since it may already be gone during teardown.
	/// </summary>
	void OnDisable()
	{
		if(Singleton<GameManager>.instance != null &&
		   Singleton<GameManager>.instance.player != null)
		{
			Singleton<GameManager>.instance.player.RemoveDisable(this);
		}
	}
}

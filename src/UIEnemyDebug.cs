using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the enemy's current behaviour event as text each frame for debugging.
/// </summary>
public class UIEnemyDebug : MonoBehaviour {
	public UITextMesh battleBehaviourText;
	
	public Text uiText;
	
	public BattleBehaviour battleBehaviour;
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		uiText.text = battleBehaviour.currentBehaviorEvent;
	}
}

using UnityEngine;

public class BattleEffectDodge : MonoBehaviour {
	[Header ("Components")]
	[SerializeField]
	private Transform target;
	[SerializeField]
	private BattleCharacterSprite characterSprite;
	[Header("Special Character")]
	public LamulanaSprite specialSprite;
	[SerializeField]
	private Vector3 currentSpritePosition;
	[SerializeField]
	private Timer timer;

	[Header("Variables")]
	[SerializeField]
	private bool isPlaying = false;
	[SerializeField]
	private float value = 0.5f;
	[SerializeField]
	private float currentValue;
	[SerializeField]
	private float noise = 0.01f;

	public bool visibleSprite = true;
	public bool isEnabled = true;

	// Use this for initialization
	void Start () {
		characterSprite.OnDodgeEffect += HandleOnDodgeEffect;
	}

	void HandleOnDodgeEffect () {
		if(isEnabled){
			StartEffect ();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(!isEnabled){
			return;
		}

		if (!isPlaying) {
			return;
		}

		// If the object is deactivated mid-effect, finishing here restores the hidden sprites
		// rather than leaving them invisible.
		if (!gameObject.activeInHierarchy) {
			Finish ();
			return;
		}

		timer.UpdateTimer ();
		if (timer.isFinished) {
			Finish ();
		} else {
			// With value 0.5 and noise 0.01, x goes about 0.5, -0.5, 0.5 and so on, each within
			// ±0.01, so the sprite jitters every frame.
			currentSpritePosition.x = currentValue + Random.Range (-noise, noise);
			currentValue = -currentValue;
		}
		target.localPosition = currentSpritePosition;
	}
	
	void Finish () {
		isPlaying = false;
		currentSpritePosition = Vector3.zero;
		target.gameObject.SetActive (false);

		if (visibleSprite) {
			characterSprite.isVisible = true;
		}

		if(specialSprite != null){
			specialSprite.isVisible = true;
		}
	}

	public void StartEffect () {
		if(!isEnabled){
			return;
		}

		if (visibleSprite) {
			characterSprite.isVisible = false;
		}

		if(specialSprite != null){
			specialSprite.isVisible = false;
		}

		target.gameObject.SetActive (true);
		timer.StartTimer ();
		isPlaying = true;
		// Resetting the offset and sign means every dodge starts on the +value side.
		currentSpritePosition = Vector3.zero;
		currentValue = value;
	}
}

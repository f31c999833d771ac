/*
 * Holds the fades, screen color, flash and camera shake. On each map change it turns the tagged
 * map effects on or off. Each MapEffect switches its objects whenever isEnabled is set. A matching
 * tag enables that effect. The default effect is on only when no effect matched. The static
 * ShakeCamera methods route through the singleton instance.
 */
using UnityEngine;
using System;

public class ScreenEffectManager : Singleton<ScreenEffectManager> {

	[Serializable]
	public class MapEffect {
		public string name;
		[SerializeField]
		private bool _isEnabled = false;
		public GameObject[] objects;

		public MapEffect() {}
		public MapEffect(string name) {
			this.name = name;

		}

		public bool isEnabled {
			get {
				return this._isEnabled;
			}
			// Setting the value also turns every object in objects on or off to match.
			set {
				this._isEnabled = value;
				foreach (GameObject obj in this.objects) {
					obj.SetActive(this.isEnabled);
				}
			}
		}
	}

	public Fade fade;
	public Fade eventFade;
	public ScreenColor screenColor;
	public ScreenColor screenFlash;
	public ShakeObject cameraShake;
	public Vector3 defaultShakeMinPower;
	public Vector3 defaultShakeMaxPower;

	public MapEffect[] mapEffect;
	
	public MapEffect defaultEffect = new MapEffect("default");

	public float fadeTime {
		get {
			return this.fade.fadeTime;
		}
	}

	// Use this for initialization
	void Start () {
		// Subscribes at Start, so map changes before then are not seen.
		GameManager.instance.OnChangeMap += this.HandleOnChangeMap;
	}

	void HandleOnChangeMap (TiledData data)
	{
		bool hasTag = false;
		foreach (MapEffect eff in this.mapEffect) {
			// With tags {"rain"} and effects "rain" and "fog", rain turns on, fog turns off and
			// the default stays off.
			if (data.properties.tags.Contains(eff.name)) {
				eff.isEnabled = true;
				hasTag = true;
			} else {
				eff.isEnabled = false;
			}
		}
		if (!hasTag) {
			this.defaultEffect.isEnabled = true;
		} else {
			this.defaultEffect.isEnabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public static void ShakeCamera(float time) {
		instance._ShakeCamera(time);
	}
	
	public static void ShakeCamera(float time, Vector3 min, Vector3 max) {
		instance._ShakeCamera(time, min, max);
	}

	/// <summary>
	/// Writes the default strengths back each time, so a default shake after a custom one does not
	/// keep the custom strengths.
	/// </summary>
	private void _ShakeCamera(float time) {
		this.cameraShake.minPower = this.defaultShakeMinPower;
		this.cameraShake.maxPower = this.defaultShakeMaxPower;
		this.cameraShake.Shake(time);
	}

	private void _ShakeCamera(float time, Vector3 min, Vector3 max) {
		this.cameraShake.minPower = min;
		this.cameraShake.maxPower = max;
		this.cameraShake.Shake(time);
	}
}

/*
 * Manages a fixed number of picture slots. Each slot pairs a PictureState with a tk2dSprite
 * created at Start. Show writes a state and applies the sprite name, visibility and x, y position
 * to the slot's sprite. Refresh applies a stored state again, and Hide clears part of it. Slot
 * indexes run from 0 to count − 1, and any other index throws IndexOutOfRangeException.
 */
using System;

using UnityEngine;

public class ShowPicture : Singleton<ShowPicture> {

	[Serializable]
	public class PictureState {
		public bool enabled = false;
		public string spriteName = string.Empty;
		public int x = 0;
		public int y = 0;
		public int width = 0;
		public int height = 0;
		public bool useVariable = false;
		public int origin = 1;
		public int blending = 255;
		public int blendType = 0;

		/// <summary>
		/// Copies field by field, so the slot keeps its own instance separate from other.
		/// </summary>
		public void Set(PictureState other) {
			enabled		= other.enabled;
			spriteName	= other.spriteName;
			x			= other.x;
			y			= other.y;
			width		= other.width;
			height		= other.height;
			useVariable = other.useVariable;
			origin		= other.origin;
			blending	= other.blending;
			blendType	= other.blendType;
		}
	}

	public tk2dSprite prefab;
	public PictureState[] pictures;
	public tk2dSprite[] sprites;
	public int count = 1;

	// Use this for initialization
	void Start () {
		
		sprites	 = this.GetComponentsInChildren<tk2dSprite>(true);
		pictures = new PictureState[count];
		sprites  = new tk2dSprite[count];

		// Each slot gets a new prefab instance, parented under this object at its local origin.
		for (int i = 0; i < count; i++) {
			tk2dSprite sprite = Instantiate(prefab) as tk2dSprite;
			sprite.transform.parent = this.transform;
			sprite.transform.localPosition = Vector3.zero;

			pictures[i] = new PictureState();
			sprites[i]  = sprite;
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void AllHide() {
		for (int i = 0; i < pictures.Length; i++) {
			Hide(i);
		}
	}

	public void Refresh() {
		for (int i = 0; i < pictures.Length; i++) {
			Refresh(i);
		}
	}
	
	/// <summary>
	/// width, height, blending, blendType, origin and useVariable are only stored; the sprite gets
	/// the name, visibility and x, y.
	/// </summary>
	public void Show(int index, string spriteName, int x = 0, int y = 0, int width = 100, int height = 100, int blending = 255, int blendType = 0, int origin = 1, bool useVariable = false) {
		pictures[index].enabled 	= true;
		pictures[index].spriteName 	= spriteName;
		pictures[index].x 			= x;
		pictures[index].y 			= y;
		pictures[index].width		= width;
		pictures[index].height 		= height;
		pictures[index].blending	= blending;
		pictures[index].blendType	= blendType;
		pictures[index].origin 		= origin;
		pictures[index].useVariable = useVariable;

		sprites[index].SetSprite(pictures[index].spriteName);
		sprites[index].gameObject.SetActive(pictures[index].enabled);
		sprites[index].transform.localPosition = new Vector3(pictures[index].x, pictures[index].y, 0f);
	}

	public void Show(int index, PictureState state) {
		pictures[index].Set(state);

		sprites[index].SetSprite(pictures[index].spriteName);
		sprites[index].gameObject.SetActive(pictures[index].enabled);
		sprites[index].transform.localPosition = new Vector3(pictures[index].x, pictures[index].y, 0f);
	}

	public void Refresh(int index) {
		// An empty name keeps the sprite's current image, but visibility and position are still
		// applied.
		if (pictures[index].spriteName != string.Empty) {
			sprites[index].SetSprite(pictures[index].spriteName);
		}

		sprites[index].gameObject.SetActive(pictures[index].enabled);
		sprites[index].transform.localPosition = new Vector3(pictures[index].x, pictures[index].y, 0f);
	}

	/// <summary>
	/// Only enabled, the name and x, y are reset; size, blending and origin keep their values.
	/// </summary>
	public void Hide(int index) {
		pictures[index].enabled = false;
		pictures[index].spriteName = string.Empty;
		pictures[index].x = 0;
		pictures[index].y = 0;
		sprites[index].gameObject.SetActive(false);
	}
}

using UnityEngine;

/// <summary>
/// The look of a character on the tile map: nothing, one tile of the tile set, or a character whose
/// animation library has one clip per direction ("Up", "Down", "Left", "Right"). Walking animation
/// plays the clip while moving, stepping animation plays it all the time; otherwise the clip stands
/// on frame pattern. The sprite sits on a child object, which is hidden while there is nothing to
/// show.
/// </summary>
public class CharacterSprite : MonoBehaviour {
	public tk2dSprite sprite;
	public tk2dSpriteAnimator spriteAnimator;
	public tk2dSpriteCollectionData tileCollection; //タイル画像のコレクション

	public string spriteName = string.Empty; //アニメーションライブラリの名前
	public int tileID = -1;
	public int pattern = 1;
	public int characterIndex;
	public Direction direction = Direction.Down;

	private bool walkingAnimation = true;
	private bool steppingAnimation;
	private bool isMoving;
	private bool isEmpty = true;
	private bool _isVisible = true;

	public bool isVisible {
		get { return _isVisible; }
		set {
			_isVisible = value;
			RefreshVisible();
		}
	}

	public void SetEmptySprite() {
		spriteName = string.Empty;
		tileID = -1;
		isEmpty = true;
		spriteAnimator.Stop();
		RefreshVisible();
	}

	//tileIDのタイルを表示する
	public void SetTileSprite() {
		spriteName = string.Empty;
		isEmpty = false;
		spriteAnimator.Stop();
		sprite.SetSprite(tileCollection, tileCollection.spriteDefinitions[tileID].name);
		RefreshVisible();
	}

	public void SetAnimationLibrary(string name) {
		spriteName = name;
		tileID = -1;
		isEmpty = false;
		spriteAnimator.Library = Singleton<SpriteManager>.instance.GetSpriteAnimationByName(name);
		RefreshVisible();
	}

	public void SetDirection(Direction direction, int pattern) {
		this.pattern = pattern;
		if(direction != Direction.None) this.direction = direction;
		Animate();
	}

	public void Turn(Direction direction) {
		if(direction == Direction.None || direction == this.direction) return;
		this.direction = direction;
		Animate();
	}

	public void SetWalkingAnimation(bool value) {
		walkingAnimation = value;
		Animate();
	}

	public void SetSteppingAnimation(bool value) {
		steppingAnimation = value;
		Animate();
	}

	//移動の開始と終了
	public void SetMoving(bool value) {
		if(isMoving == value) return;
		isMoving = value;
		Animate();
	}

	private void Animate() {
		// Tiles and empty sprites have no clips.
		if(isEmpty || spriteName == string.Empty || direction == Direction.None) return;
		if(steppingAnimation || (walkingAnimation && isMoving)) {
			spriteAnimator.Play(direction.ToString());
			return;
		}
		spriteAnimator.PlayFromFrame(direction.ToString(), pattern);
		spriteAnimator.Stop();
	}

	private void RefreshVisible() {
		sprite.gameObject.SetActive(_isVisible && !isEmpty);
		Animate();
	}
}

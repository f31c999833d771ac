// Stand-in for 2D Toolkit's tk2dBaseSprite: a sprite of a collection with colour, scale and flip.
// Nothing is drawn; the values are held for the game and for the host's screen listing.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	[SerializeField] tk2dSpriteCollectionData collection;
	[SerializeField] int _spriteId;
	[SerializeField] Color _color = Color.white;
	[SerializeField] Vector3 _scale = Vector3.one;

	public int spriteId
	{
		get { return _spriteId; }
		set { SetSprite(value); }
	}

	// The definition shown now, null while the sprite has no valid sprite.
	public tk2dSpriteDefinition CurrentSprite
	{
		get
		{
			if (collection == null || !collection.IsValidSpriteId(_spriteId))
			{
				return null;
			}
			return collection.spriteDefinitions[_spriteId];
		}
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	// Flipping mirrors the sprite by the sign of its x scale, as tk2d does.
	public bool FlipX
	{
		get { return _scale.x < 0; }
		set { _scale.x = value ? -Mathf.Abs(_scale.x) : Mathf.Abs(_scale.x); }
	}

	// Shows the named sprite of the current collection; false (and no change) when it has none.
	public bool SetSprite(string spriteName)
	{
		return SetSprite(UsedCollection, spriteName);
	}

	public bool SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
	{
		int id = newCollection.GetSpriteIdByName(spriteName);
		if (id < 0)
		{
			Debug.LogError("tk2dBaseSprite: no sprite \"" + spriteName + "\" in collection " + newCollection.name + " (" + name + ")");
			return false;
		}
		collection = newCollection;
		_spriteId = id;
		return true;
	}

	// Shows the sprite of that id in the current collection; false (and no change) when it has none.
	public bool SetSprite(int newSpriteId)
	{
		return SetSprite(UsedCollection, newSpriteId);
	}

	// Shows the sprite of that id in the given collection; false (and no change) when it has none.
	public bool SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		if (!newCollection.ProvideSpriteId(newSpriteId))
		{
			Debug.LogError("tk2dBaseSprite: no sprite id " + newSpriteId + " in collection " + newCollection.name + " (" + name + ")");
			return false;
		}
		collection = newCollection;
		_spriteId = newSpriteId;
		return true;
	}

	// A sprite placed without a collection takes the shared blank one.
	tk2dSpriteCollectionData UsedCollection
	{
		get
		{
			if (collection == null)
			{
				collection = tk2dSpriteCollectionData.Blank;
			}
			return collection;
		}
	}
}

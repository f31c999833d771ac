// Stand-in for 2D Toolkit's tk2dSpriteCollectionData: the sprites of a collection, by id (index)
// and name. The art is blank: while addUnknownNames is set, a name the collection lacks is added
// as a new sprite the first time it is asked for (and an id past the end makes the collection
// grow to it), so the host builds collections from the names and ids the game's code uses.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
	public bool addUnknownNames = true;

	static tk2dSpriteCollectionData blank;

	// The collection a sprite placed without one takes (made on first use, and again after the
	// scene is cleared).
	public static tk2dSpriteCollectionData Blank
	{
		get
		{
			if (blank == null)
			{
				blank = new GameObject("Blank Sprite Collection").AddComponent<tk2dSpriteCollectionData>();
			}
			return blank;
		}
	}

	// The sprite's id, or -1 when the collection has no such sprite and does not add names.
	public int GetSpriteIdByName(string name)
	{
		for (int i = 0; i < spriteDefinitions.Length; i++)
		{
			if (spriteDefinitions[i] != null && spriteDefinitions[i].name == name)
			{
				return i;
			}
		}
		if (!addUnknownNames)
		{
			return -1;
		}
		tk2dSpriteDefinition[] definitions = new tk2dSpriteDefinition[spriteDefinitions.Length + 1];
		spriteDefinitions.CopyTo(definitions, 0);
		definitions[spriteDefinitions.Length] = new tk2dSpriteDefinition { name = name };
		spriteDefinitions = definitions;
		return spriteDefinitions.Length - 1;
	}

	internal bool IsValidSpriteId(int id)
	{
		return id >= 0 && id < spriteDefinitions.Length && spriteDefinitions[id] != null;
	}

	// Whether the id can be shown: while addUnknownNames is set, a collection asked for an id past
	// its end grows to it, the new sprites named by their ids.
	internal bool ProvideSpriteId(int id)
	{
		if (id >= spriteDefinitions.Length && addUnknownNames)
		{
			tk2dSpriteDefinition[] definitions = new tk2dSpriteDefinition[id + 1];
			spriteDefinitions.CopyTo(definitions, 0);
			for (int i = spriteDefinitions.Length; i <= id; i++)
			{
				definitions[i] = new tk2dSpriteDefinition { name = i.ToString() };
			}
			spriteDefinitions = definitions;
		}
		return IsValidSpriteId(id);
	}
}

// Stand-in for Unity's LayerMask (UnityEngine): a bit mask of layers, and the project's layer
// table: Unity's built-in layers and the user layers named in the game's code, each at a fixed
// index (the project settings themselves are not among the scripts).
using System;

namespace UnityEngine
{
	[Serializable]
	public struct LayerMask
	{
		internal static readonly string[] names = BuildNames();

		public int value;

		static string[] BuildNames()
		{
			string[] n = new string[32];
			n[0] = "Default";
			n[1] = "TransparentFX";
			n[2] = "Ignore Raycast";
			n[4] = "Water";
			n[5] = "UI";
			string[] user = { "Player", "EnemyBody", "EnemyBodyIgnoreWall", "EnemyBodyIgnoreCeiling", "Projectile", "Melee", "Item", "Invincible", "IgnoreCharacter", "IgnoreWall", "IgnoreAll", "Wall" };
			for (int i = 0; i < user.Length; i++) n[8 + i] = user[i];
			return n;
		}

		// The layer's index, or -1 for a name not in the table.
		public static int NameToLayer(string layerName)
		{
			return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
		}

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}
}

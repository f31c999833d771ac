using UnityEngine;

/// <summary>
/// Configures a field spawned by ActiveSkillFieldShooter: the field is fieldCount columns wide and
/// a sweep fires once per column, from the shooter with this skill's projectiles.
/// </summary>
public class FieldShooterSetShooter : MonoBehaviour {

	public int fieldCount = 10;

	public GameObject[] projectilePrefabs;

	/// <summary>
	/// An empty prefab array keeps the field shooter's own projectiles.
	/// </summary>
	public void Set (FieldShooter field) {
		field.length = fieldCount;
		field.fireCounter.count = fieldCount;

		if (projectilePrefabs.Length > 0) {
			field.shooter.projectilePrefabs = projectilePrefabs;
		}
	}
}

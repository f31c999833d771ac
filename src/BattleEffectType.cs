/// <summary>
/// The kinds of shared smoke effect that BattleEffectFactory.SetEffect places.
/// </summary>
public enum BattleEffectType
{
	Smoke,
	ExplosionSmoke,
	GroundSmoke,
	CharacterGroundSmoke
}

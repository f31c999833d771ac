using UnityEngine;

/// <summary>
/// Scene component that BattleManager keeps a reference to (skillManager); skills themselves live
/// on their characters, and no code calls into this one.
/// </summary>
public class SkillManager : MonoBehaviour
{
}

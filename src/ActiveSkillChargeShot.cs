/*
 * Holds a link to an active skill and adds no behavior of its own.
 */
using UnityEngine;

public class ActiveSkillChargeShot : MonoBehaviour
{
    public ActiveSkill activeSkill;
}

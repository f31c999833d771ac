/*
 * Serializable named set of float rates for health, damage, XP and gold, plus integer extras.
 */
using System;
using UnityEngine;

[Serializable]
public class CharacterStateRate
{
    public string name;
    public float health;
    public float damage;
    public float skillDamage;
    public float meleeDamage;
    public float xp;
    public float gold;
    public int extraXP;
    public int extraGold;
}

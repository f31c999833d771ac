/*
 * Spawns an enemy near this object each time the skill is used, at the caster's level, and keeps
 * track of the enemies it spawned. Dead entries are pruned before each spawn, so count caps the
 * living ones and 0 means no cap. With onDisabledKill, all tracked enemies are killed when the
 * caster dies.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActiveSkillEnemySpawn : MonoBehaviour
{
    public ActiveSkill activeSkill;
    public string enemyName;
    public bool champion;
    public List<string> championNames;
    public Vector3 offset;
    public RandomVector random;
    public int count;
    public List<CharacterBehavior> list;
    public bool onDisabledKill;

    void HandleOnUseSkill(CharacterBehavior obj, Vector2 axis)
    {
        Spawn();
    }

    void Start()
    {
        activeSkill.OnUseSkill += HandleOnUseSkill;
        activeSkill.characterBehavior.OnDead += HandleOnDead;
    }

    void Update()
    {
        
    }

    void HandleOnDead()
    {
        if (onDisabledKill)
            KillAll();
    }

    void KillAll()
    {
        list.ForEach(e => e.Kill());
        list.Clear();
    }

    void OnDisable()
    {
        
    }

    void Spawn()
    {
        list.RemoveAll(r => r.isDead == true);
        if (count != 0 && list.Count >= count) return;

        // The position is this transform plus offset plus the RandomVector's random offset.
        Vector3 v = transform.position + offset + random.random;
        CharacterBehavior instance = Singleton<BattleManager>.instance.SpawnEnemy(enemyName, v, activeSkill.characterBehavior.state.level, "default", champion, championNames, null);
        if (instance == null)
            return;

        list.Add(instance);
    }
}

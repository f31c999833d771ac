/*
 * Plays feedback for a skill. On use, StartEffect shakes an object, spawns an effect object at the
 * character, plays a sound, flashes the screen and can start rain; hold and release drive a
 * continuous shake. With cameraShake, the shaker is taken from the main game camera and replaces
 * any assigned one. Rain is turned off again when the skill's OnFinish fires.
 */
using UnityEngine;

public class ActiveSkillEffect : MonoBehaviour
{
    public ActiveSkill activeSkill;
    public ShakeObject shake;
    public bool useShake;
    public bool holdShake;
    public bool releaseShake;
    public bool cameraShake;
    public SpawnObject spawnObject;
    public Vector3 shakeMinPower;
    public Vector3 shakeMaxPower;
    public float shakeTime;
    public string useSound;
    public float volume = 1f;
    public float pitch = 1f;

    public bool useFlash;
    public float flashTime;
    public float blinkTime;
    public Color flashColor = Color.white;
    public bool useRain;

    void Start()
    {
        if (cameraShake)
            shake = GameCamera.main.transform.GetComponent<ShakeObject>();
        // Without a linked skill, no events are hooked.
        if (activeSkill == null)
            return;
        activeSkill.OnUseSkill += HandleOnUseSkill;
        activeSkill.OnHoldSkill += HandleOnHoldSkill;
        activeSkill.OnReleaseSkill += HandleOnReleaseSkill;
        activeSkill.OnFinish += HandleOnFinish;
    }

    void HandleOnFinish()
    {
        if(useRain)
            BattleManager.battleEffectFactory.SetRain(false);
    }

    void Update()
    {
        
    }

    public void StartEffect()
    {
        if (useShake && shake != null)
            shake.Shake(shakeTime, shakeMinPower, shakeMaxPower);
        if (spawnObject != null)
        {
            // The effect is spawned by the prefab's name and placed at the character's position.
            SpawnObject instance = Singleton<SpawnManager>.instance.Spawn(spawnObject.name, null, null);
            if (instance != null)
                instance.transform.position = activeSkill.characterBehavior.transform.position;
        }
        if (useSound != string.Empty) {
            Singleton<GameManager>.instance.PlaySound(useSound, volume, pitch);
        }

        if (useFlash)
            BattleManager.battleEffectFactory.StartFlash(flashTime, blinkTime, flashColor);
        if (useRain)
            BattleManager.battleEffectFactory.SetRain(true);
    }

    void HandleOnUseSkill(CharacterBehavior obj, Vector2 axis)
    {
        StartEffect();
    }

    /// <summary>
    /// Hold uses the untimed Shake, which release stops before an optional timed release shake.
    /// </summary>
    void HandleOnHoldSkill(CharacterBehavior obj, Vector2 axis)
    {
        if (holdShake && shake != null)
            shake.Shake(shakeMinPower, shakeMaxPower);
    }

    void HandleOnReleaseSkill(CharacterBehavior obj, Vector2 axis)
    {
        if (holdShake && shake != null)
            shake.Stop();
        if (releaseShake && shake != null)
            shake.Shake(shakeTime, shakeMinPower, shakeMaxPower);
    }
}

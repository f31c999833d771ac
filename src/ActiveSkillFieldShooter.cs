/*
 * Fires a field shooter when the skill is used, either the assigned one or a newly spawned copy,
 * and optionally after startDelay seconds through a coroutine. A spawned copy is configured in
 * Set: it gets this object's tag and layer, the caster as its shooter and motor, and in side mode
 * a direction and an inverse flag. CreateField then fires it from position 0 going right or from
 * fieldCount going left, depending on the caster's side and inverse. Without side mode, or when
 * the assigned field is reused, firing starts at the caster's x in the facing direction.
 */
using System.Collections;
using UnityEngine;

public class ActiveSkillFieldShooter : MonoBehaviour
{
    public ActiveSkill activeSkill;
    public FieldShooter fieldShooter;
    public bool createNewField;
    public FieldShooterSetShooter fieldSetShooter;
    public bool side;
    public bool inverse;
    public float startDelay;

    void Start()
    {
        activeSkill.OnUseSkill += HandleOnUseSkill;
    }

    void Update()
    {
        
    }

    void CreateField()
    {
        var direction = activeSkill.characterBehavior.motor.direction;
        // Set is passed to the spawn call as the setup callback for the new object.
        SpawnObject instance = Singleton<SpawnManager>.instance.Spawn(fieldShooter.name, Set, null);

        var field = instance.GetComponent<FieldShooter>();
        // A caster on the left side fires rightward from 0, and one on the right fires leftward
        // from fieldCount; inverse swaps the two.
        if (side)
        {
            if (activeSkill.characterBehavior.side == Direction.Left)
            {
                if (inverse)
                    field.Fire(fieldSetShooter.fieldCount, Direction.Left);
                else
                    field.Fire(0, Direction.Right);
            }
            else
            {
                if (!inverse)
                    field.Fire(fieldSetShooter.fieldCount, Direction.Left);
                else
                    field.Fire(0, Direction.Right);
            }
        }
        else
        {
            field.Fire(activeSkill.characterBehavior.transform.position.x, direction);
        }
    }

    void Set(GameObject gameObject)
    {
        FieldShooter f = gameObject.GetComponent<FieldShooter>();
        f.tag = tag;
        f.shooter.tag = tag;
        CustomUtility.SetLayerRecursively(f.gameObject, this.gameObject.layer);
        f.shooter.shooter = activeSkill.characterBehavior.transform;
        f.shooter.motor = activeSkill.characterBehavior.motor;
        // Matches the choice in CreateField: a leftward field also gets inverse set to true.
        if (side)
        {
            if (activeSkill.characterBehavior.side == Direction.Left)
            {
                if (inverse)
                {
                    f.direction = Direction.Left;
                    f.inverse = true;
                }
                else
                {
                    f.direction = Direction.Right;
                    f.inverse = false;
                }
            }
            else
            {
                if (!inverse)
                {
                    f.direction = Direction.Left;
                    f.inverse = true;
                }
                else
                {
                    f.direction = Direction.Right;
                    f.inverse = false;
                }
            }

        }
        fieldSetShooter.Set(f);
    }

    void Fire(CharacterBehavior obj)
    {
        fieldShooter.Fire(obj.transform.position.x, obj.motor.direction);
    }

    IEnumerator FireCoroutine(CharacterBehavior obj)
    {
        yield return new WaitForSeconds(startDelay);
        if (createNewField)
            CreateField();
        else
            Fire(obj);
    }

    /// <summary>
    /// A startDelay of 0 fires in the same frame; any other value waits in FireCoroutine first.
    /// </summary>
    void HandleOnUseSkill(CharacterBehavior obj, Vector2 axis)
    {
        if (startDelay == 0f)
        {
            if (createNewField)
                CreateField();
            else
                Fire(obj);
        }
        else
            StartCoroutine(FireCoroutine(obj));
    }
}

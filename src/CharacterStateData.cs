/*
 * Loads character, equipment and skill states from folders of tab-separated files and finds them
 * by name. Read parses each folder into CharacterState objects using two converters for enum
 * fields, then marks every skill entry. SetState copies a named character entry into a given
 * state.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class CharacterStateData : DataScriptableObject
{
    public string path;
    public List<CharacterState> data;
    public List<CharacterState> equipmentData;
    public string equipmentPath;
    public List<CharacterState> skillData;
    public string skillPath;

    public bool readData = true;

    public CharacterState GetData(string name)
    {
        return data.Find(d => d.name == name);
    }

    public CharacterState GetEquipmentData(string name)
    {
        return equipmentData.Find(d => d.name == name);
    }

    public CharacterState GetSkillData(string name)
    {
        return skillData.Find(d => d.name == name);
    }

    /// <summary>
    /// Copies the named character entry into state and returns that entry. When no name matches, it
    /// returns null and leaves state untouched.
    /// </summary>
    public CharacterState SetState(CharacterState state, string name)
    {
        var findData = GetData(name);
        if (findData == null) { return null; }
        state.Set(findData);
        return findData;
    }

    /// <summary>
    /// UniCSV converter: it only sets the field when the field's type is BattleManager.Element,
    /// parsing the cell text as a member name of that enum, and Enum.Parse throws for text that
    /// names no member. BattleAttackTypeToValue follows the same pattern for AttackType.
    /// </summary>
    private void BattleElementToValue(FieldInfo fieldInfo,System.Object obj,string text)
    {
        if (fieldInfo.FieldType == typeof(BattleManager.Element))
        {
            fieldInfo.SetValue(obj, (BattleManager.Element)System.Enum.Parse(typeof(BattleManager.Element), text));
        }
    }

    private void BattleAttackTypeToValue(FieldInfo fieldInfo, System.Object obj, string text)
    {
        if (fieldInfo.FieldType == typeof(BattleManager.AttackType))
        {
            fieldInfo.SetValue(obj, (BattleManager.AttackType)System.Enum.Parse(typeof(BattleManager.AttackType), text));
        }
    }

    public override void Read()
    {
        if (!readData) { return; }
        UniCSV.ToValue battleElementToValue = new UniCSV.ToValue(this.BattleElementToValue);
        UniCSV.ToValue battleAttackTypeToValue = new UniCSV.ToValue(this.BattleAttackTypeToValue);

        // The same two converters are passed for all three folders, and each checks the field type
        // itself.
        UniCSV.ToValue[] toValue = new UniCSV.ToValue[2] { battleElementToValue, battleAttackTypeToValue };
        data = UniCSV.TSVToObjectsFromFolder<CharacterState>(Application.dataPath + "/" + path + "/",toValue);
        Debug.Log(" read character state ");

        equipmentData = UniCSV.TSVToObjectsFromFolder<CharacterState>(Application.dataPath + "/" + equipmentPath + "/", toValue);
        Debug.Log(" read equipment state ");

        skillData = UniCSV.TSVToObjectsFromFolder<CharacterState>(Application.dataPath + "/" + skillPath + "/", toValue);
        Debug.Log(" read skill state ");
        // Skill rows parse as ordinary CharacterState objects, so the skill flag is set here after
        // parsing.
        skillData.ForEach(s =>
        {
            s.skill = true;
        });
    }

}

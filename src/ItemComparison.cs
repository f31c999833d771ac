/*
 * Compares two items by one integer score, either rank or the maxDamage found for each item's name
 * in the battle state data. It returns which side is larger, along with the two items sorted into
 * greater and lesser. Both score methods pass their values to one shared helper.
 */
using UnityEngine;

public static class ItemComparison
{
    public enum ComparisonType
    {
        Equal = 0,
        Greater,
        Lesser
    }

    /// <summary>
    /// A Result made with the parameterless constructor has comparison Equal, because that enum
    /// member is 0, and both item fields are null.
    /// </summary>
    public class Result
    {
         public ComparisonType comparison;
         
        public Item greater = null;
         
        public Item lesser = null;

		public Result() { }
        public Result(ComparisonType comparison) { this.comparison = comparison; }
        public Result(ComparisonType comparison, Item greater, Item lesser) { this.comparison = comparison; this.greater = greater; this.lesser = lesser; }
    }

    /// <summary>
    /// The comparison describes a relative to b, and the items are sorted by value. With a=3 and
    /// b=5 the result is Lesser, with greater=itemB and lesser=itemA. On a tie itemA goes in
    /// greater.
    /// </summary>
    private static Result ComparisonItem(int a, int b, Item itemA, Item itemB)
    {
        if (a == b)
            return new Result(ComparisonType.Equal, itemA, itemB);
        else if (a < b)
            return new Result(ComparisonType.Lesser, itemB, itemA);
        else if (a > b)
            return new Result(ComparisonType.Greater, itemA, itemB);
        return new Result();
    }

    private static Result ComparisonRank(Item itemA, Item itemB)
    { return ComparisonItem(itemA.rank, itemB.rank, itemA, itemB); }

    private static Result ComparisonDamage(Item itemA, Item itemB)
    { 
        // Damage comes from the equipment entry that BattleManager's state data returns for each
        // item's name, not from the Item itself.
        CharacterState stateA = BattleManager.instance.stateData.GetEquipmentData(itemA.name);
        CharacterState stateB = BattleManager.instance.stateData.GetEquipmentData(itemB.name);
        return ComparisonItem(stateA.maxDamage, stateB.maxDamage, itemA, itemB); 
    }

}

/*
 * One tracked stat: an id, a label, a running amount, and a way to turn the amount into a
 * percentage and renown.
 */
using UnityEngine;

namespace BeastBreaker.Shared.StatTracking
{
    public class StatData
    {
        public delegate float PercentageCalculator(StatData statData);

        public readonly int id;
        public readonly string name;
        public readonly bool showInList;
        public int amount;

        private readonly float reward;
        private readonly PercentageCalculator calculator;

        public StatData(int id, string name, float reward, bool showInList = true, PercentageCalculator calculator = null)
        {
            this.id = id;
            this.name = name;
            this.reward = reward;
            this.showInList = showInList;
            this.calculator = calculator;
        }

        /// <summary>
        /// Uses the custom calculator if one was given, otherwise reward times amount. For example,
        /// reward 0.5 with amount 3 gives 1.5, and CalculateRenown(10) then floors 15.
        /// </summary>
        public float CalculatePercentage() => calculator?.Invoke(this) ?? reward * amount;

        public int CalculateRenown(int baseRenown) => Mathf.FloorToInt(CalculatePercentage() * baseRenown);
    }
}

/*
 * Result of a battle: its tracked stats and how it ended.
 */
using BeastBreaker.Shared.StatTracking;

namespace BeastBreaker.Shared
{
    public class BattleData
    {
        public StatData[] stats;
        public EndCondition endCondition;
    }
}

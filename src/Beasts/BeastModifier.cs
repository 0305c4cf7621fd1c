/*
 * Describes one beast trait: whether it is strong or weak against a given condition type.
 */
using System;
using BeastBreaker.Beasts.Conditions;

namespace BeastBreaker.Beasts
{
    public class BeastModifier
    {
        public enum Type
        {
            None,
            StrongVsCondition,
            WeakVsCondition,
        }

        public Type type;
        public BeastConditionType conditionType;
    }
}

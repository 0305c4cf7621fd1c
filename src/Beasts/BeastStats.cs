/*
 * Holds a beast's level, strength, defense and aggro as Resource values, plus its list of
 * modifiers. They are built either from explicit numbers or from a beast identity's growth rates.
 */
using System.Collections.Generic;
using BeastBreaker.Beasts.Conditions;
using BeastBreaker.Data;
using BeastBreaker.Resources;
using UnityEngine;

namespace BeastBreaker.Beasts
{
    public class BeastStats
    {
        public Resource level { get; private set; }
        public Resource strength { get; private set; }
        public Resource defense { get; private set; }
        public Resource aggro { get; private set; }
        public List<BeastModifier> modifiers { get; set; }

        public BeastStats(int level, int strength, int defense, int aggro)
        {
            this.level = new Resource(level);
            this.strength = new Resource(strength);
            this.defense = new Resource(defense);
            this.aggro = new Resource(aggro);
            this.modifiers = new List<BeastModifier>();
        }

        /// <summary>
        /// Each stat is the base value plus the per-level rate times the level, floored. For
        /// example, baseStr 5, strPerLevel 1.5 and level 3 give 5 + floor(4.5) = 9. The modifiers
        /// list starts empty in both constructors.
        /// </summary>
        public BeastStats(BeastIdentity beastIdentity, int level)
        {
            int strength = beastIdentity.baseStr + (int)Mathf.Floor(beastIdentity.strPerLevel * level);
            int defense = beastIdentity.baseDef + (int)Mathf.Floor(beastIdentity.defPerLevel * level);
            int aggro = beastIdentity.baseAgg + (int)Mathf.Floor(beastIdentity.aggPerLevel * level);

            this.level = new Resource(level);
            this.strength = new Resource(strength);
            this.defense = new Resource(defense);
            this.aggro = new Resource(aggro);
            this.modifiers = new List<BeastModifier>();
        }
    }
}

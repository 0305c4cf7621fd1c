/*
 * Holds the state of one expedition region: four resource counters, the attack type, the essence
 * and its strength, consumable slots and beast buffs. It also has two callbacks for item and buff
 * changes.
 */
using BeastBreaker.Data;
using BeastBreaker.Resources;
using BeastBreaker.Shared;

namespace BeastBreaker.Expedition
{
    public class RegionStats
    {
        public enum AttackType
        {
            Neutral,
            Stealth,
            Surprised
        }

        public enum BeastBuffType
        {
            None,
            Strength,
            Defense,
            Aggro,
            Speed,
            Level,
        }

        /// <summary>
        /// A buff that raises one beast stat, tracking separately whether it was activated and
        /// whether it was discovered.
        /// </summary>
        public class BeastBuff
        {
            public BeastBuffType type;
            public bool wasActivated;
            public bool wasDiscovered;
        }

        public Resource materials { get; set; }
        public Resource recon { get; set; }
        public Resource crystals { get; set; }
        public Resource turns { get; set; }

        public AttackType attackType { get; set; }
        public EssenceType essence { get; set; }
        public int essenceStrength { get; set; }

        public ConsumableData[] consumables { get; set; }
        public BeastBuff[] beastBuffs { get; set; }

        public System.Action onUpdateItems;
        public System.Action onUpdateBuffs;

        public RegionStats()
        {
            materials = new Resource();
            recon = new Resource();
            crystals = new Resource();
            turns = new Resource();
            // The three consumable slots start empty (null); beastBuffs stays null until assigned.
            consumables = new ConsumableData[3];
        }
    }
}

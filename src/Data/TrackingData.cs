/*
 * Bundles a beast, its stats, the essence used, consumables and tracked stats; essence strength
 * starts at 1 unless set.
 */
using BeastBreaker.Beasts;
using BeastBreaker.Shared;
using BeastBreaker.Shared.StatTracking;

namespace BeastBreaker.Data
{
    public class TrackingData
    {
        public BeastIdentity beastIdentity;
        public BeastStats beastStats;
        public EssenceType essenceType;
        public int essenceStrength = 1;
        public bool didPlayerStartFight;
        public ConsumableData[] consumables;
        public StatData[] stats;
    }
}

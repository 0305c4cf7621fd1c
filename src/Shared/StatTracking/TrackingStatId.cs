/*
 * Keys for further tracked stats, usable with StatTracker.
 */
namespace BeastBreaker.Shared.StatTracking
{
    public enum TrackingStatId
    {
        BeastTraitsDiscovered,
        ResourcesCollected,
        CompanionsUsed,
    }
}

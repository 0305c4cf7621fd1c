/*
 * Keys for per-battle tracked stats, usable with StatTracker.
 */
namespace BeastBreaker.Shared.StatTracking
{
    public enum BattleStatId
    {
        TurnsPlayed,
        CoresDestroyed,
        ConditionsTriggered,
        PickupsCollected,
    }
}

/*
 * Names the conditions a beast modifier can be strong or weak against.
 */
namespace BeastBreaker.Beasts.Conditions
{
    public enum BeastConditionType
    {
        Anger,
        Scar,
        Slow,
        Stun,
        Weaken
    }
}

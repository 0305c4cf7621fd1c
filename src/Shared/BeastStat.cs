/*
 * Names the three adjustable beast stats: strength, defense and aggro.
 */
using BeastBreaker.Beasts;

namespace BeastBreaker.Shared
{
    public enum BeastStat
    {
        Strength,
        Defense,
        Aggro
    }
}

/*
 * Lists how a fight can end: quit, avatar death, flight, defeat, or None.
 */
using UnityEngine;

namespace BeastBreaker
{
    public enum EndCondition
    {
        None,
		PlayerQuit,
		AvatarDied,
		BeastFlee,
		BeastDefeated,
    }
}

/*
 * Keeps one StatData per enum key and lets callers add to its amount by key.
 */
using System;
using System.Collections.Generic;
using BeastBreaker.Shared.StatTracking;
using UnityEngine;

namespace BeastBreaker.Shared.StatTracking
{
    public class StatTracker<T> where T : System.Enum
    {
        private Dictionary<T, StatData> stats = new Dictionary<T, StatData>();

        public IEnumerable<StatData> allStats => stats.Values;

        public void RegisterStat(T id, string name, float reward, bool showInList = true, StatData.PercentageCalculator calculator = null)
        {
            // Registering a key twice throws from Dictionary.Add. The unboxing cast to int needs
            // an enum whose underlying type is int.
            stats.Add(id, new StatData((int)(object)id, name, reward, showInList, calculator));
        }

        public void ModifyStat(T id, int amount)
        {
            StatData data = GetStat(id);
            // Unregistered keys are logged and ignored rather than added.
            if (data == null) { Debug.LogError($"Stat {id} is not registered!"); return; }

            data.amount += amount;
        }

        public StatData GetStat(T id)
        {
            return stats.TryGetValue(id, out StatData data) ? data : null;
        }
    }
}

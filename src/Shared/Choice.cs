/*
 * Immutable option for a choice prompt: its label, whether it can be picked, and an action run
 * when it is chosen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace BeastBreaker.Shared
{
    public class Choice
    {
        public readonly string text;
        public readonly bool enabled;
        public readonly Action callback;

        public Choice(string text, Action callback, bool enabled = true)
        {
            this.text = text;
            this.callback = callback;
            this.enabled = enabled;
        }
    }
}

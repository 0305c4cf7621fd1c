/*
 * Renders a beast modifier as a single line of text, or as a placeholder while the modifier is
 * still hidden.
 */
using System;
using BeastBreaker.Beasts.Conditions;
using BeastBreaker.Data;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Velsazo;

namespace BeastBreaker.Beasts
{
    public class BeastModifierView : MonoBehaviour
    {
        public TMP_Text textField;

        public void SetModifier(BeastModifier modifier)
        {
            // Any type other than the two strong/weak cases, including None, falls through to the
            // error text; the condition's enum name is printed as is, so a weak-vs-Slow modifier
            // reads "Weak vs Slow".
            switch (modifier.type)
            {
                case BeastModifier.Type.StrongVsCondition:
                    textField.text = $"Strong vs {modifier.conditionType}";
                    break;
                case BeastModifier.Type.WeakVsCondition:
                    textField.text = $"Weak vs {modifier.conditionType}";
                    break;
                default:
                    textField.text = "error";
                    break;
            }
        }

        public void DisplayUnknown()
        {
            textField.text = "???";
        }
    }
}

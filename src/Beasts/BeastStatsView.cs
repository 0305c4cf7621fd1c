/*
 * Fills a beast's stat panel and lets parts of it be revealed step by step. SetBeastStats stores
 * the stats and element, spawns one hidden modifier row per modifier, and then either reveals
 * everything or shows placeholders. The Reveal methods later swap placeholders for real values
 * taken from the stored data, so SetBeastStats must run before any of them.
 */
using System.Collections.Generic;
using BeastBreaker.Data;
using BeastBreaker.Resources;
using TMPro;
using UnityEngine;
using Velsazo;

namespace BeastBreaker.Beasts
{
    public class BeastStatsView : MonoBehaviour
    {
        public TMP_Text nameField;
        public BeastElementView elementView;
        public ResourceView levelView;
        public ResourceView aggView;
        public ResourceView strView;
        public ResourceView defView;

        public PrefabPool modifierPool;

        public BeastStats stats { get; private set; }
        public BeastElement element { get; private set; }

        /// <summary>
        /// Element shown in place of the real one while the element is hidden.
        /// </summary>
        public BeastElement unknownElement;

        public void SetBeastStats(string displayName, BeastStats stats, BeastElement element, bool revealAll = true)
        {
            this.stats = stats;
            this.element = element;
            nameField.text = displayName;

            if (modifierPool != null)
            {
                // Clearing the pool first keeps the row count equal to the modifier count, which
                // RevealAll and RevealModifier rely on when they index rows by modifier position.
                modifierPool.DespawnAll();

                foreach (BeastModifier modifier in stats.modifiers)
                {
                    BeastModifierView modifierView = modifierPool.Spawn<BeastModifierView>();
                    modifierView.DisplayUnknown();
                }
            }

            if (revealAll)
            {
                RevealAll();
            }
            else
            {
                elementView.SetElement(unknownElement);
                levelView.DisplayUnknown();
                aggView.DisplayUnknown();
                strView.DisplayUnknown();
                defView.DisplayUnknown();
            }
        }

        public void RevealAll()
        {
            RevealElement();
            RevealStats();

            if(modifierPool != null)
            {
                List<BeastModifierView> modifierViews = modifierPool.GetAll<BeastModifierView>();
                for (int i = 0; i < stats.modifiers.Count; i++)
                    modifierViews[i].SetModifier(stats.modifiers[i]);
            }
        }

        public void RevealElement()
        {
            elementView.SetElement(element);
        }

        public void RevealStats()
        {
            levelView.SetResource(stats.level);
            aggView.SetResource(stats.aggro);
            strView.SetResource(stats.strength);
            defView.SetResource(stats.defense);
        }

        /// <summary>
        /// The index must be a valid position in stats.modifiers; the pooled row at the same
        /// position is taken to belong to that modifier.
        /// </summary>
        public void RevealModifier(int index)
        {
            List<BeastModifierView> modifierViews = modifierPool.GetAll<BeastModifierView>();
            modifierViews[index].SetModifier(stats.modifiers[index]);
        }
    }
}

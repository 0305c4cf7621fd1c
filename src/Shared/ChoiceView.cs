/*
 * Shows one Choice as a labelled button, made non-interactable when the choice is disabled, and
 * reports the stored choice through onClick when OnClick is called.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BeastBreaker.Shared
{
    public class ChoiceView : MonoBehaviour
    {
        public Action<Choice> onClick;

        public TMP_Text text;
        public Button button;

        private Choice choice;

        public void ShowChoice(Choice choice)
        {
            this.choice = choice;
            text.text = choice.text;
            button.interactable = choice.enabled;
        }

        public void OnClick()
        {
            onClick?.Invoke(choice);
        }
    }
}

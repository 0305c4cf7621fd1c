/*
 * Shows a titled list of choices and waits asynchronously until one is clicked. It runs that
 * choice's callback, then hides itself.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TMPro;
using UnityAsync;
using UnityEngine;

namespace BeastBreaker.Shared
{
    public class ChoiceViewController : MonoBehaviour
    {
        public TMP_Text titleLabel;
        public PrefabPool choicePool;

        public async Task ResolveChoices(string titleText, IEnumerable<Choice> choices)
        {
            Choice chosenChoice = null;

            gameObject.SetActive(true);
            titleLabel.text = titleText;

            // Spawn buttons for all of the options
            choicePool.DespawnAll();
            foreach (Choice choice in choices)
            {
                ChoiceView choiceView = choicePool.Spawn<ChoiceView>();
                choiceView.ShowChoice(choice);
                // Each button records its choice and runs the callback at once, before the
                // awaiting method resumes.
                choiceView.onClick = (Choice clickedChoice) => {
                    chosenChoice = clickedChoice;
                    chosenChoice.callback?.Invoke();
                };
            }

            // Waits until a choice is recorded; with an empty choice list nothing can set it, so
            // the wait never completes.
            await Await.Until(() => chosenChoice != null)
                .ConfigureAwait(this);

            gameObject.SetActive(false);
        }
    }
}

/*
 * Singleton message popup: ShowPopup sets the text and activates the listed objects, and the next
 * tap seen while it is active hides them again.
 */
using System.Collections.Generic;
using BeastBreaker.Data;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using Velsazo;

namespace BeastBreaker.UI
{
    public class Popup : VoSingleton<Popup>
    {
        public int touchLayer = 4000;

        public List<GameObject> gameObjects;

        public TextMeshPro textField;

        private bool active;

        public override void Awake()
        {
            base.Awake();
            // Starts hidden, so the objects only appear after ShowPopup is called.
            Hide();
        }

        public void ShowPopup(string text)
        {
            textField.text = text;
            foreach (GameObject go in gameObjects)
                go.SetActive(true);

            active = true;
        }

        private void Hide()
        {
            active = false;
            foreach (GameObject go in gameObjects)
                go.SetActive(false);
        }

        void Update()
        {
            if (!active) return;

            // Any non-null tap from the input singleton dismisses the popup.
            if (SingletonManager<VoInput>.I.GetTap() != null)
                Hide();
        }
    }
}

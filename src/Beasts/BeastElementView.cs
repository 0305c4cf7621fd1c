/*
 * Shows one beast element in the UI by copying its display name, icon sprite and banner sprite
 * into the three assigned fields.
 */
using BeastBreaker.Data;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Velsazo;

namespace BeastBreaker.Beasts
{
    public class BeastElementView : MonoBehaviour
    {
        public TMP_Text nameField;
        public Image icon;
        public Image banner;

        public void SetElement(BeastElement element)
        {
            nameField.text = element.displayName;
            icon.sprite = element.icon;
            banner.sprite = element.banner;
        }
    }
}

using TMPro;
using UnityEngine;

namespace BeastBreaker.Resources
{
    /// <summary>
    /// Shows one Resource's value as text, or "???" while it is still hidden.
    /// </summary>
    public class ResourceView : MonoBehaviour
    {
        public TMP_Text textField;

        public void SetResource(Resource resource)
        {
            textField.text = resource.value.ToString();
        }

        public void DisplayUnknown()
        {
            textField.text = "???";
        }
    }
}

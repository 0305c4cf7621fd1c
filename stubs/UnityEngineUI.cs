// Stand-in for the engine's UI parts (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events)
// and for TextMeshPro (TMPro): the fields and calls that the scripts use, with nothing drawn.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }

        internal UnityEvent Copy(Converter<UnityAction, UnityAction> remap)
        {
            UnityEvent copy = new UnityEvent();
            copy.listeners.AddRange(listeners.ConvertAll(remap));
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();

        /// <summary>
        /// Only interactable is checked here. Unity's Button also ignores a click that is not the
        /// left button, or one on a button that is inactive or disabled.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable)
                onClick.Invoke();
        }
    }
}

namespace TMPro
{
    public abstract class TMP_Text : MonoBehaviour
    {
        public string text;
    }

    public class TextMeshPro : TMP_Text
    {
    }
}

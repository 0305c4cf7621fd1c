/*
 * Popup that follows a target transform and lives while at least one request keeps it summoned.
 * Callers and pointer hover each add a request with Summon and remove it with Dismiss. Update
 * destroys the object once the count drops to zero or below; otherwise it repositions the popup
 * over the attach point.
 */
using BeastBreaker.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using Velsazo;

namespace BeastBreaker.UI
{
    public class HoverPopup : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public Transform attachPoint { get; private set; }

        public void AttachTo(Transform attachPoint)
        {
            this.attachPoint = attachPoint;
            UpdateAttachment();
        }

        public AttachDirection attachDirection;

        void Update()
        {
            // A new popup is destroyed on its first Update unless Summon has been called by then.
            // Hovering over the popup itself counts as a request, so it stays alive after its
            // source dismisses it.
            if (summonRequests <= 0)
                Destroy(gameObject);
            else
                UpdateAttachment();
        }

        void UpdateAttachment()
        {
            RectTransform rectTf = GetComponent<RectTransform>();
            Vector3 attachOffset = Vector2.zero;

            switch (attachDirection)
            {
                case AttachDirection.Center:
                    break;
                case AttachDirection.LeftSide:
                    // The offset is half the popup's size. With a centred pivot, a width of 200
                    // shifts it 100 right, putting its left edge on the attach point.
                    attachOffset = Vector2.right * rectTf.rect.width * .5f;
                    break;
                case AttachDirection.RightSide:
                    attachOffset = -Vector2.right * rectTf.rect.width * .5f;
                    break;
                case AttachDirection.TopSide:
                    attachOffset = -Vector2.up * rectTf.rect.height * .5f;
                    break;
                case AttachDirection.BottomSide:
                    attachOffset = Vector2.up * rectTf.rect.height * .5f;
                    break;
            }

            rectTf.anchoredPosition = transform.parent.InverseTransformPoint(attachPoint.position) + attachOffset;
        }

        public void Summon()
        {
            summonRequests++;
        }

        public enum AttachDirection
        {
            Center,
            LeftSide,
            RightSide,
            TopSide,
            BottomSide,
        }

        public void Dismiss()
        {
            summonRequests--;
        }

        private int summonRequests = 0;

        public void OnPointerEnter(PointerEventData pointerData)
        {
            Summon();
        }

        public void OnPointerExit(PointerEventData pointerData)
        {
            Dismiss();
        }
    }
}

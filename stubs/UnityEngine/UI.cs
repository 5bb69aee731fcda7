// Stand-in for Unity's UI and event system: images, texts and buttons keep the state a player would
// see; the host delivers drags to an EventTrigger.
using System;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1f;
        public Color color = new Color(1, 1, 1, 1);
        public Sprite sprite;

        /// <summary>Kept within 0..1 as Unity does.</summary>
        public float fillAmount { get { return fill; } set { fill = Math.Min(1f, Math.Max(0f, value)); } }
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public class EventTrigger : MonoBehaviour
    {
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }
    }
}

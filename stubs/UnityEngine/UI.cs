// Stand-in for Unity's engine: UnityEngine.Events (UnityEvent, UnityAction) and UnityEngine.UI (Graphic, Text, Image, Button).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // Listeners on scripts are kept like Unity's persistent calls: Instantiate points them at the copies.
    [System.Serializable]
    public class UnityEvent
    {
        [SerializeField]
        List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray()) { call(); }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        float shown = 1f, from, to, span, elapsed;
        bool fading, unscaled;

        /// <summary>
        /// The faded alpha is only kept in a private field that Step advances. In Unity,
        /// CrossFadeAlpha tweens the CanvasRenderer's alpha, which is rendered and can be read
        /// back.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            from = shown;
            to = alpha;
            span = duration;
            elapsed = 0f;
            unscaled = ignoreTimeScale;
            fading = true;
            if (duration <= 0f)
            {
                shown = alpha;
                fading = false;
            }
        }

        internal void Step(float dt)
        {
            if (!fading) { return; }
            elapsed += unscaled ? Time.unscaledDeltaTime : dt;
            float k = Mathf.Clamp01(elapsed / span);
            shown = Mathf.Lerp(from, to, k);
            fading = k < 1f;
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        Sprite over;
        float fill = 1f;

        public Sprite overrideSprite { get { return over != null ? over : sprite; } set { over = value; } }
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;

        public bool IsInteractable()
        {
            if (!interactable) { return false; }
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.interactable) { return false; }
                    if (g.ignoreParentGroups) { return true; }
                }
            }
            return true;
        }
    }

    public class Button : Selectable
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        ButtonClickedEvent clicked = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return clicked; } }
    }
}

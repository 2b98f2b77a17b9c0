// Stand-in for UnityEngine.UI's controls (Selectable, Button, Toggle, InputField): state and events; the host
// presses them through their pointer handlers (IPointerDownHandler selects, IPointerClickHandler clicks).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler
    {
        public bool interactable { get; set; } = true;

        /// <summary>interactable, and no CanvasGroup on this object or above it forbids interaction.</summary>
        public virtual bool IsInteractable()
        {
            if (!interactable) return false;
            // This stub keeps climbing to the root past every CanvasGroup, unlike Unity, which
            // stops climbing at a group with ignoreParentGroups set.
            for (var t = transform; t != null; t = t.parent)
                foreach (var group in t.GetComponents<CanvasGroup>()) if (group.enabled && !group.interactable) return false;
            return true;
        }

        /// <summary>
        /// eventData is ignored in this stub, unlike Unity, which selects only on a left-button
        /// press.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        bool mIsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        /// <summary>Setting a new value invokes onValueChanged.</summary>
        public bool isOn
        {
            get { return mIsOn; }
            set { if (mIsOn == value) return; mIsOn = value; onValueChanged.Invoke(value); }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }
        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        string mText = "";
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

        /// <summary>Setting a new text invokes onValueChanged.</summary>
        public string text
        {
            get { return mText; }
            set { value ??= ""; if (mText == value) return; mText = value; onValueChanged.Invoke(value); }
        }
    }
}

// Stand-in for UnityEngine.UI (Unity UI): Selectable, Button, Toggle, ToggleGroup, InputField and ScrollRect.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField]
        private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
        }

        // Only a button that is active, enabled and interactable reacts.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // The event data is ignored, so every click counts here; Unity UI reacts only to the
            // left button and also blocks clicks when a parent CanvasGroup disallows interaction.
            if (IsActive() && interactable)
            {
                m_OnClick.Invoke();
            }
        }
    }

    public class InputField : Selectable
    {
        [SerializeField]
        private Text m_TextComponent;
        [SerializeField]
        private string m_Text = "";

        // The typed text; its text component shows it.
        public string text
        {
            get { return m_Text; }
            set
            {
                // Stored as given: no character limit or content validation is applied and no
                // change event fires, unlike Unity UI's InputField.
                m_Text = value ?? "";
                if (m_TextComponent != null)
                {
                    m_TextComponent.text = m_Text;
                }
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();

        [SerializeField]
        private ToggleGroup m_Group;
        [SerializeField]
        private bool m_IsOn;

        public ToggleGroup group
        {
            get { return m_Group; }
        }

        // A new value fires onValueChanged. In an active group, turning on turns the others off,
        // and the last one on stays on unless the group allows switching off.
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                if (InActiveGroup() && (m_IsOn || !m_Group.allowSwitchOff && !m_Group.AnyTogglesOn()))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // As with Button, the pressed button and parent CanvasGroups are ignored here, unlike
            // Unity UI.
            if (IsActive() && interactable)
            {
                isOn = InActiveGroup() && !m_Group.allowSwitchOff || !m_IsOn;
            }
        }

        private bool InActiveGroup()
        {
            return m_Group != null && m_Group.isActiveAndEnabled && IsActive();
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField]
        private bool m_AllowSwitchOff;

        public bool allowSwitchOff
        {
            get { return m_AllowSwitchOff; }
        }

        // The group's toggles are the active, enabled ones in the scene that name it.
        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in FindObjectsOfType<Toggle>())
            {
                if (other != toggle && other.group == this && other.enabled)
                {
                    other.isOn = false;
                }
            }
        }

        internal bool AnyTogglesOn()
        {
            foreach (Toggle toggle in FindObjectsOfType<Toggle>())
            {
                if (toggle.group == this && toggle.enabled && toggle.isOn)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public class ScrollRect : UIBehaviour
    {
    }
}

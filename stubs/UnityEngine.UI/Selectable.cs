// Stands in for the engine's UI controls: Selectable (interactable), Button with its onClick event and Toggle with isOn
// and its onValueChanged event. Click() is the host's pointer: it acts only while the control is shown, on the screen
// (its position seen through its canvas's camera, or none for an overlay) and interactable.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        internal bool CanClick => isActiveAndEnabled && interactable && OnScreen;

        bool OnScreen
        {
            get
            {
                Vector2 p = RectTransformUtility.WorldToScreenPoint(GraphicRaycaster.CameraFor(GetComponentInParent<Canvas>()), transform.position);
                return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
            }
        }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public bool Click()
        {
            if (!CanClick) return false;
            onClick.Invoke();
            return true;
        }
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn = true;

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (value == m_IsOn) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public bool Click()
        {
            if (!CanClick) return false;
            isOn = !isOn;
            return true;
        }
    }
}

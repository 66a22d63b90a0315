// Stand-in for Unity's UI module: UnityEngine.UI.Selectable and the controls built on it (Button,
// Toggle, Slider, Scrollbar, InputField), holding their state and events with no input of their own.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent m_OnClick;

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick ?? (m_OnClick = new ButtonClickedEvent()); }
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool m_IsOn;
        private ToggleEvent m_OnValueChanged;

        public ToggleEvent onValueChanged
        {
            get { return m_OnValueChanged ?? (m_OnValueChanged = new ToggleEvent()); }
        }

        /// <summary>
        /// Setting a different value raises onValueChanged with it.
        /// </summary>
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
                onValueChanged.Invoke(value);
            }
        }

        public void SetIsOnWithoutNotify(bool value)
        {
            m_IsOn = value;
        }
    }

    public class Slider : Selectable
    {
        [SerializeField] private float m_Value;

        /// <summary>
        /// Kept within the slider's range, 0 to 1.
        /// </summary>
        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp01(value); }
        }
    }

    public class Scrollbar : Selectable
    {
        [SerializeField] private float m_Value;

        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp01(value); }
        }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [SerializeField] private string m_Text = string.Empty;
        private SubmitEvent m_OnEndEdit;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        /// <summary>
        /// Raised with the text when an edit ends; setting text from code does not raise it.
        /// </summary>
        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit ?? (m_OnEndEdit = new SubmitEvent()); }
        }
    }
}

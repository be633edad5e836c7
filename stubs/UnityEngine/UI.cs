// Stand-in for UnityEngine.Events and UnityEngine.UI: the controls hold their state and raise their
// events; there is no rendering or layout engine.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
    }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (var listener in listeners.ToArray()) listener();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke(T0 arg0)
        {
            foreach (var listener in listeners.ToArray()) listener(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : MonoBehaviour
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        public ToggleGroup group;
        private bool _isOn;

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                // A grouped toggle may be switched off here; Unity keeps the last one on unless
                // allowSwitchOff is set.
                if (_isOn == value) return;
                _isOn = value;
                if (value && group != null) group.NotifyToggleOn(this);
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        /// <summary>Turns off every other toggle of this group.</summary>
        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            // sendCallback is ignored, so every toggle turned off raises onValueChanged; Unity
            // sends no callback when it is false.
            foreach (var other in Engine.Components<Toggle>(true).Where(t => t.group == this && t != toggle)) other.isOn = false;
        }
    }

    public class InputField : MonoBehaviour
    {
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        public UnityEvent<string> onValueChanged = new UnityEvent<string>();
        public OnValidateInput onValidateInput;
        private string _text = "";

        public string text
        {
            get { return _text; }
            set
            {
                value = value ?? "";
                if (_text == value) return;
                _text = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Dropdown : MonoBehaviour
    {
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();
        private int _value;

        public int value
        {
            get { return _value; }
            set
            {
                // Any int is kept; Unity clamps value to its options' indices.
                if (_value == value) return;
                _value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.black;
    }

    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
        public bool preserveAspect;
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// Does nothing here; Unity recomputes the layout at once.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}

// Stand-in for Unity's events, UI (uGUI), event system and TextMeshPro; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Persistent calls are the scene's own wiring: RemoveAllListeners leaves them and Instantiate
    /// points them at the copy. Listeners added by code are dropped by both.
    /// </summary>
    public abstract class UnityEventBase
    {
        class PersistentCall { public Object target; public MethodInfo method; public object[] argument; }
        List<PersistentCall> persistent = new List<PersistentCall>();
        protected List<Delegate> runtime = new List<Delegate>();

        /// <summary>Host: wire a method by name, with a fixed argument or the event's own.</summary>
        public void AddPersistentListener(Object target, string methodName, params object[] argument) =>
            persistent.Add(new PersistentCall { target = target, argument = argument, method = target.GetType().GetMethods().First(m => m.Name == methodName && (m.GetParameters().Length == argument.Length || argument.Length == 0)) });

        public void RemoveAllListeners() => runtime.Clear();

        internal UnityEventBase Clone(Dictionary<Object, Object> map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType());
            copy.persistent = persistent.Select(p => new PersistentCall { target = map.TryGetValue(p.target, out Object t) ? t : p.target, method = p.method, argument = p.argument }).ToList();
            return copy;
        }

        protected void Invoke(object[] args)
        {
            foreach (PersistentCall call in persistent.ToList())
                call.method.Invoke(call.target, call.argument.Length > 0 || call.method.GetParameters().Length == 0 ? call.argument : args);
            foreach (Delegate d in runtime.ToList()) d.DynamicInvoke(args);
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => runtime.Add(call);
        public void Invoke() => Invoke(new object[0]);
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => runtime.Add(call);
        public void RemoveListener(UnityAction<T0> call) => runtime.Remove(call);
        public void Invoke(T0 arg0) => Invoke(new object[] { arg0 });
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public InputButton button;
    }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }

    public enum EventTriggerType { PointerDown, PointerUp }

    /// <summary>Runs its entries' callbacks on press and release.</summary>
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }
        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }
        public List<Entry> triggers = new List<Entry>();

        void Run(EventTriggerType id, BaseEventData data) { foreach (Entry e in triggers) if (e.eventID == id) e.callback.Invoke(data); }
        public void OnPointerDown(PointerEventData eventData) => Run(EventTriggerType.PointerDown, eventData);
        public void OnPointerUp(PointerEventData eventData) => Run(EventTriggerType.PointerUp, eventData);
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();
        /// <summary>
        /// Any pointer button clicks here, and neither activity nor interactable is checked;
        /// Unity's Button reacts only to the left button on an active, interactable control.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) => onClick.Invoke();
    }

    /// <summary>The value is clamped to min and max; a change fires onValueChanged.</summary>
    public class Slider : MonoBehaviour
    {
        [SerializeField] float m_MinValue, m_MaxValue = 1, m_Value;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        public float minValue { get => m_MinValue; set { m_MinValue = value; this.value = m_Value; } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; this.value = m_Value; } }
        public float value
        {
            get => m_Value;
            set
            {
                float clamped = Math.Clamp(value, m_MinValue, m_MaxValue);
                if (clamped == m_Value) return;
                m_Value = clamped;
                onValueChanged.Invoke(clamped);
            }
        }
    }

    /// <summary>In a group, turning one toggle on turns the others off first; a click can't turn it off.</summary>
    public class ToggleGroup : MonoBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();
    }

    public class Toggle : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] bool m_IsOn;
        ToggleGroup m_Group;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        /// <summary>
        /// Setting null throws here, and the previous group keeps this toggle in its list; Unity
        /// accepts null and unregisters the toggle from its old group.
        /// </summary>
        public ToggleGroup group { get => m_Group; set { m_Group = value; value.toggles.Add(this); } }
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (value && m_Group != null) foreach (Toggle other in m_Group.toggles) if (other != this) other.isOn = false;
                onValueChanged.Invoke(value);
            }
        }
        public void OnPointerClick(PointerEventData eventData) { if (!(m_IsOn && m_Group != null)) isOn = !isOn; }
    }
}

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}

// Stand-in for Unity's UI package UnityEngine.UI (engine absent): Graphic, Text, Image, Selectable, Button, Toggle,
// ToggleGroup, Scrollbar, Slider, ScrollRect, InputField and Outline: value holders whose events fire when their
// values change or when their pointer handlers are called; a ScrollRect also scrolls by its velocity.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;
        [SerializeField] Material m_Material;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public virtual Material material { get => m_Material; set => m_Material = value; }
        public RectTransform rectTransform => transform as RectTransform;
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
        /// <summary>Fades the rendered alpha (not color.a). The stand-in draws nothing: it hands the target alpha to the CanvasRenderer at once.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.SetAlpha(alpha);
    }
    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Sprite m_OverrideSprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        /// <summary>The sprite shown: the override if set, else sprite.</summary>
        public Sprite overrideSprite { get => m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; set => m_OverrideSprite = value; }
        public Type type { get; set; }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        /// <summary>
        /// Empty here; Unity's Selectable tracks the pointer for its transitions and, on a down,
        /// selects its object in the EventSystem.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
        /// <summary>
        /// Checks only the interactable flag; Unity's also blocks the press under a CanvasGroup
        /// that disallows interaction.
        /// </summary>
        void Press() { if (IsActive() && interactable) m_OnClick.Invoke(); }
        /// <summary>
        /// A null eventData counts as a left click here; Unity's reads eventData.button and throws
        /// on null. Toggle below does the same.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData == null || eventData.button == PointerEventData.InputButton.Left) Press(); }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;
        public Graphic graphic;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public ToggleGroup group
        {
            get => m_Group;
            set
            {
                if (m_Group != null) m_Group.UnregisterToggle(this);
                m_Group = value;
                if (m_Group != null && IsActive()) m_Group.RegisterToggle(this);
                if (value != null && m_IsOn && IsActive()) value.NotifyToggleOn(this);
            }
        }
        /// <summary>Setting it raises onValueChanged when the value changes; in a group, turning one on turns the others off.</summary>
        public bool isOn { get => m_IsOn; set => Set(value, true); }
        public void SetIsOnWithoutNotify(bool value) => Set(value, false);
        void Set(bool value, bool notify)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (m_Group != null && IsActive())
            {
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this, notify);
                }
            }
            if (graphic != null) graphic.canvasRenderer.SetAlpha(m_IsOn ? 1f : 0f);
            if (notify) onValueChanged.Invoke(m_IsOn);
        }
        void InternalToggle() { if (IsActive() && interactable) isOn = !isOn; }
        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData == null || eventData.button == PointerEventData.InputButton.Left) InternalToggle(); }
        void OnEnable() { if (m_Group != null) { m_Group.RegisterToggle(this); if (m_IsOn) m_Group.NotifyToggleOn(this, false); } }
        void OnDisable() { if (m_Group != null) m_Group.UnregisterToggle(this); }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] bool m_AllowSwitchOff;
        [NonSerialized] readonly List<Toggle> m_Toggles = new List<Toggle>();
        public bool allowSwitchOff { get => m_AllowSwitchOff; set => m_AllowSwitchOff = value; }
        public void RegisterToggle(Toggle toggle) { if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle); }
        public void UnregisterToggle(Toggle toggle) => m_Toggles.Remove(toggle);
        public void NotifyToggleOn(Toggle toggle) => NotifyToggleOn(toggle, true);
        /// <summary>
        /// A toggle not registered with the group is taken as is here; Unity's throws an
        /// ArgumentException for it.
        /// </summary>
        public void NotifyToggleOn(Toggle toggle, bool sendCallback)
        {
            foreach (var t in m_Toggles.ToArray())
            {
                if (t == toggle) continue;
                if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
            }
        }
        public bool AnyTogglesOn() => m_Toggles.Any(t => t != null && t.isOn);
        public IEnumerable<Toggle> ActiveToggles() => m_Toggles.Where(t => t != null && t.isOn).ToList();
        public void SetAllTogglesOff() => SetAllTogglesOff(true);
        public void SetAllTogglesOff(bool sendCallback)
        {
            bool old = m_AllowSwitchOff; m_AllowSwitchOff = true;
            foreach (var t in m_Toggles.ToArray()) { if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false); }
            m_AllowSwitchOff = old;
        }
    }

    public class Scrollbar : Selectable, IBeginDragHandler, IDragHandler
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        [SerializeField] float m_Value;
        [SerializeField] float m_Size = 0.2f;
        [SerializeField] int m_NumberOfSteps;
        [SerializeField] ScrollEvent m_OnValueChanged = new ScrollEvent();
        /// <summary>0..1 (rounded to steps when numberOfSteps &gt; 1); raises onValueChanged when it changes.</summary>
        public float value { get => Stepped(m_Value); set => Set(value, true); }
        public void SetValueWithoutNotify(float v) => Set(v, false);
        void Set(float v, bool notify)
        {
            float old = value;
            m_Value = Mathf.Clamp01(v);
            if (notify && value != old) m_OnValueChanged.Invoke(value);
        }
        float Stepped(float v) => m_NumberOfSteps > 1 ? Mathf.Round(v * (m_NumberOfSteps - 1)) / (m_NumberOfSteps - 1) : v;
        public float size { get => m_Size; set => m_Size = Mathf.Clamp01(value); }
        public int numberOfSteps { get => m_NumberOfSteps; set => m_NumberOfSteps = value; }
        public ScrollEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        /// <summary>
        /// Empty, so dragging never changes value here; Unity's Scrollbar and Slider set it from
        /// the pointer's position along the control.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
    }

    public class Slider : Selectable, IDragHandler
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] bool m_WholeNumbers;
        [SerializeField] protected float m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();
        public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value, true); } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value, true); } }
        public bool wholeNumbers { get => m_WholeNumbers; set { m_WholeNumbers = value; Set(m_Value, true); } }
        /// <summary>Clamped to [minValue, maxValue] (rounded if wholeNumbers); raises onValueChanged when it changes.</summary>
        public virtual float value { get => m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; set => Set(value, true); }
        public void SetValueWithoutNotify(float v) => Set(v, false);
        void Set(float v, bool notify)
        {
            float lo = Math.Min(m_MinValue, m_MaxValue), hi = Math.Max(m_MinValue, m_MaxValue);
            float nv = Mathf.Clamp(v, lo, hi);
            if (m_WholeNumbers) nv = Mathf.Round(nv);
            if (m_Value == nv) return;
            m_Value = nv;
            if (notify) m_OnValueChanged.Invoke(nv);
        }
        public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public virtual void OnDrag(PointerEventData eventData) { }
    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        [SerializeField] Vector2 m_Normalized = new Vector2(0f, 1f);
        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;
        public Scrollbar horizontalScrollbar;
        public Scrollbar verticalScrollbar;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        const float DecelerationRate = 0.135f;   // Unity's default: the velocity left after a second
        /// <summary>Pixels a second; each frame moves the content by it (normalized over the part of the content that
        /// lies outside the view), slowing by DecelerationRate and stopping at the content's edges.</summary>
        public Vector2 velocity { get; set; }
        public Vector2 normalizedPosition
        {
            get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);
            set { SetAxis(0, value.x); SetAxis(1, value.y); }
        }
        public float horizontalNormalizedPosition { get => horizontalScrollbar != null ? horizontalScrollbar.value : m_Normalized.x; set => SetAxis(0, value); }
        public float verticalNormalizedPosition { get => verticalScrollbar != null ? verticalScrollbar.value : m_Normalized.y; set => SetAxis(1, value); }
        void SetAxis(int axis, float v)
        {
            var old = m_Normalized;
            m_Normalized[axis] = v;
            var bar = axis == 0 ? horizontalScrollbar : verticalScrollbar;
            if (bar != null) bar.value = v;
            if (old != m_Normalized) onValueChanged.Invoke(m_Normalized);
        }
        /// <summary>
        /// Moves only the stored normalized position and the scrollbars, never content, and has no
        /// elastic overshoot; Unity's ScrollRect moves content and derives normalizedPosition from
        /// where it lies.
        /// </summary>
        void LateUpdate()
        {
            if (velocity == Vector2.zero || content == null) return;
            float dt = Time.unscaledDeltaTime;
            velocity *= Mathf.Pow(DecelerationRate, dt);
            if (velocity.magnitude < 1f) velocity = Vector2.zero;
            Vector2 n = normalizedPosition, v = velocity, hidden = content.rect.size - ((RectTransform)transform).rect.size;
            for (int axis = 0; axis < 2; axis++)
            {
                if (hidden[axis] <= 0f || !(axis == 0 ? horizontal : vertical)) { v[axis] = 0f; continue; }
                n[axis] -= velocity[axis] * dt / hidden[axis];   // the content moving left shows more of its right
                if (n[axis] < 0f || n[axis] > 1f) { n[axis] = Mathf.Clamp01(n[axis]); v[axis] = 0f; }
            }
            velocity = v;
            normalizedPosition = n;
        }
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }

    public class InputField : Selectable, IPointerClickHandler
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [SerializeField] protected string m_Text = "";
        [SerializeField] protected Text m_TextComponent;
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] int m_CharacterLimit;
        public Text textComponent { get => m_TextComponent; set { m_TextComponent = value; if (value != null) value.text = m_Text; } }
        public int characterLimit { get => m_CharacterLimit; set => m_CharacterLimit = value; }
        public bool isFocused { get; private set; }
        public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        /// <summary>Setting it (truncated to characterLimit) raises onValueChanged when it changes and shows it in textComponent.</summary>
        public string text { get => m_Text; set => Set(value); }
        void Set(string v)
        {
            v ??= "";
            if (m_CharacterLimit > 0 && v.Length > m_CharacterLimit) v = v.Substring(0, m_CharacterLimit);
            if (m_Text == v) return;
            m_Text = v;
            if (m_TextComponent != null) m_TextComponent.text = v;
            m_OnValueChanged.Invoke(v);
        }
        /// <summary>
        /// Focus is set at once here; Unity's InputField defers activation to its next update, so
        /// isFocused turns true later.
        /// </summary>
        public void ActivateInputField() { isFocused = true; }
        public void DeactivateInputField() { isFocused = false; }
        /// <summary>Stand-in helper: types text as a user would (replaces the text, then ends the edit).</summary>
        public void Type(string value) { isFocused = true; text = value; DeactivateInputField(); }
        /// <summary>
        /// Any button, or a null eventData, focuses the field here; Unity's ignores clicks other
        /// than the left.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) => ActivateInputField();
    }

    /// <summary>
    /// Holds only effectColor and changes no mesh, unlike Unity's Outline, which adds offset copies
    /// of the graphic's vertices around it.
    /// </summary>
    public class Outline : UIBehaviour
    {
        [SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        public Color effectColor { get => m_EffectColor; set => m_EffectColor = value; }
    }

}

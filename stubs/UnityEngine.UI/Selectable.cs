// Stand-in for Unity UI (UnityEngine.UI assembly): Selectable and the controls built on it. They keep their values,
// fire onValueChanged when a value changes, and answer the pointer events sent through ExecuteEvents. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public struct ColorBlock
	{
		public Color normalColor, highlightedColor, pressedColor, selectedColor, disabledColor;
		public float colorMultiplier, fadeDuration;
		public static ColorBlock defaultColorBlock
		{
			get
			{
				return new ColorBlock { normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f, 1f), pressedColor = new Color(0.78f, 0.78f, 0.78f, 1f),
					selectedColor = new Color(0.96f, 0.96f, 0.96f, 1f), disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f), colorMultiplier = 1f, fadeDuration = 0.1f };
			}
		}
	}

	public struct SpriteState
	{
		public Sprite highlightedSprite, pressedSprite, selectedSprite, disabledSprite;
	}

	public struct Navigation
	{
		public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }
		public Mode mode;
		public static Navigation defaultNavigation { get { return new Navigation { mode = Mode.Automatic }; } }
	}

	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		public enum Transition { None, ColorTint, SpriteSwap, Animation }
		protected enum SelectionState { Normal, Highlighted, Pressed, Selected, Disabled }

		bool m_Interactable = true;
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; Evaluate(); } }
		public Transition transition { get; set; } = Transition.ColorTint;
		public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
		public SpriteState spriteState { get; set; }
		public Navigation navigation { get; set; } = Navigation.defaultNavigation;
		public Graphic targetGraphic { get; set; }
		public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
		protected bool isPointerInside { get; set; }
		protected bool isPointerDown { get; set; }
		protected bool hasSelection { get; set; }
		protected SelectionState currentSelectionState { get; private set; }

		/// <summary>Records the state; with SpriteSwap the image shows the state's sprite (no tint is drawn).</summary>
		protected virtual void DoStateTransition(SelectionState state, bool instant)
		{
			currentSelectionState = state;
			// ColorTint and Animation stop here after recording the state, whereas Unity
			// cross-fades the target graphic's colour or sets the animator trigger for the state.
			if (transition != Transition.SpriteSwap || image == null) return;
			var s = spriteState;
			image.overrideSprite = state == SelectionState.Highlighted ? s.highlightedSprite : state == SelectionState.Pressed ? s.pressedSprite
				: state == SelectionState.Selected ? s.selectedSprite : state == SelectionState.Disabled ? s.disabledSprite : null;
		}

		void Evaluate()
		{
			DoStateTransition(!IsInteractable() ? SelectionState.Disabled : isPointerDown ? SelectionState.Pressed : hasSelection ? SelectionState.Selected
				: isPointerInside ? SelectionState.Highlighted : SelectionState.Normal, false);
		}

		/// <summary>interactable, and no CanvasGroup above it forbids interaction.</summary>
		public virtual bool IsInteractable()
		{
			if (!m_Interactable) return false;
			for (var t = transform; t != null; t = t.parent)
				foreach (var g in t.GetComponents<CanvasGroup>())
				{
					if (!g.enabled) continue;
					if (!g.interactable) return false;
					if (g.ignoreParentGroups) return true;
				}
			return true;
		}

		public virtual void Select()
		{
			if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			if (IsInteractable() && navigation.mode != Navigation.Mode.None && EventSystem.current != null)
				EventSystem.current.SetSelectedGameObject(gameObject, eventData);
			isPointerDown = true;
			Evaluate();
		}
		public virtual void OnPointerUp(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left) isPointerDown = false;
			Evaluate();
		}
		public virtual void OnPointerEnter(PointerEventData eventData) { isPointerInside = true; Evaluate(); }
		public virtual void OnPointerExit(PointerEventData eventData) { isPointerInside = false; Evaluate(); }
		public virtual void OnSelect(BaseEventData eventData) { hasSelection = true; Evaluate(); }
		public virtual void OnDeselect(BaseEventData eventData) { hasSelection = false; Evaluate(); }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		/// <summary>A left click on an active, interactable button runs the onClick listeners.</summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			if (!IsActive() || !IsInteractable()) return;
			onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }

		bool m_IsOn;
		ToggleGroup m_Group;
		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
		public Graphic graphic { get; set; }

		public bool isOn { get { return m_IsOn; } set { Set(value, true); } }
		public void SetIsOnWithoutNotify(bool value) { Set(value, false); }

		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				m_Group = value;
				if (m_Group != null && m_IsOn && IsActive()) m_Group.NotifyToggleOn(this);
			}
		}

		void Set(bool value, bool notify)
		{
			if (m_IsOn == value) return;
			m_IsOn = value;
			// In a group that may not be left empty the last toggle that is on stays on.
			if (m_Group != null && !value && !m_Group.allowSwitchOff && !m_Group.AnyTogglesOn()) m_IsOn = true;
			if (m_Group != null && m_IsOn) m_Group.NotifyToggleOn(this, notify);
			// When the group forces the toggle back on, no callback fires here, while Unity's
			// Toggle still invokes onValueChanged with true; Unity also skips the group rules
			// while the toggle or its group is inactive, which this stub does not.
			if (m_IsOn != value || !notify) return;
			onValueChanged.Invoke(m_IsOn);
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			if (!IsActive() || !IsInteractable()) return;
			isOn = !isOn;
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		public bool allowSwitchOff { get; set; }

		// The active toggles whose group is this one.
		IEnumerable<Toggle> Members() { return FindObjectsOfType<Toggle>().Where(t => t.group == this); }

		/// <summary>Switches every other toggle of the group off.</summary>
		public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
		{
			// A toggle from another group is accepted without any check, whereas Unity's
			// ToggleGroup throws an ArgumentException for it.
			foreach (var t in Members().ToArray())
			{
				if (t == toggle || !t.isOn) continue;
				if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
			}
		}
		public bool AnyTogglesOn() { return Members().Any(t => t.isOn); }
		public IEnumerable<Toggle> ActiveToggles() { return Members().Where(t => t.isOn); }
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }

		float m_Value, m_Min, m_Max = 1f;
		bool m_Whole;
		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
		public float minValue { get { return m_Min; } set { m_Min = value; Set(m_Value, true); } }
		public float maxValue { get { return m_Max; } set { m_Max = value; Set(m_Value, true); } }
		public bool wholeNumbers { get { return m_Whole; } set { m_Whole = value; Set(m_Value, true); } }
		public float value { get { return m_Value; } set { Set(value, true); } }
		public float normalizedValue
		{
			get { return Mathf.Approximately(m_Min, m_Max) ? 0f : Mathf.InverseLerp(m_Min, m_Max, m_Value); }
			set { this.value = Mathf.Lerp(m_Min, m_Max, value); }
		}
		public void SetValueWithoutNotify(float input) { Set(input, false); }

		void Set(float input, bool notify)
		{
			float v = Mathf.Clamp(input, Math.Min(m_Min, m_Max), Math.Max(m_Min, m_Max));
			if (m_Whole) v = Mathf.Round(v);
			if (m_Value == v) return;
			m_Value = v;
			if (notify) onValueChanged.Invoke(v);
		}
	}

	public class Scrollbar : Selectable
	{
		[Serializable] public class ScrollEvent : UnityEvent<float> { }

		float m_Value, m_Size = 0.2f;
		public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
		public float size { get { return m_Size; } set { m_Size = Mathf.Clamp01(value); } }
		public float value
		{
			get { return m_Value; }
			set
			{
				float v = Mathf.Clamp01(value);
				if (m_Value == v) return;
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class InputField : Selectable
	{
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		[Serializable] public class SubmitEvent : UnityEvent<string> { }

		string m_Text = "";
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		public int characterLimit { get; set; }
		public Text textComponent { get; set; }
		public Graphic placeholder { get; set; }

		/// <summary>Cut to characterLimit (when above 0); a change is shown on textComponent and fires onValueChanged.</summary>
		public string text
		{
			get { return m_Text; }
			set
			{
				// Only the length limit is enforced; Unity's InputField also strips null
				// characters, drops newlines and tabs on a single-line field, and validates
				// characters by content type.
				string v = value ?? "";
				if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
				if (m_Text == v) return;
				m_Text = v;
				if (textComponent != null) textComponent.text = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class Dropdown : Selectable
	{
		[Serializable] public class DropdownEvent : UnityEvent<int> { }

		[Serializable]
		public class OptionData
		{
			public string text { get; set; }
			public Sprite image { get; set; }
			public OptionData() { }
			public OptionData(string text) { this.text = text; }
			public OptionData(Sprite image) { this.image = image; }
			public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
		}

		int m_Value;
		public List<OptionData> options { get; set; } = new List<OptionData>();
		public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
		public Text captionText { get; set; }
		public Image captionImage { get; set; }

		/// <summary>Clamped to the options; a change shows the option's caption and fires onValueChanged.</summary>
		public int value
		{
			get { return m_Value; }
			set
			{
				// With no options the value becomes 0 here, while in play mode Unity's Dropdown
				// ignores any assignment when it has no options.
				int v = Mathf.Clamp(value, 0, Math.Max(options.Count - 1, 0));
				if (m_Value == v) return;
				m_Value = v;
				RefreshShownValue();
				onValueChanged.Invoke(v);
			}
		}

		public void RefreshShownValue()
		{
			var o = m_Value < options.Count ? options[m_Value] : null;
			if (captionText != null) captionText.text = o != null ? o.text : "";
			// Unity's Dropdown also enables captionImage only when the shown sprite is not null;
			// this stub leaves the image's enabled flag as it is.
			if (captionImage != null) captionImage.sprite = o != null ? o.image : null;
		}
		public void AddOptions(List<OptionData> options) { this.options.AddRange(options); RefreshShownValue(); }
		public void AddOptions(List<string> options) { foreach (var s in options) this.options.Add(new OptionData(s)); RefreshShownValue(); }
		public void ClearOptions() { options.Clear(); m_Value = 0; RefreshShownValue(); }

		/// <summary>Closes the option list; the stand-in never opens one, so there is nothing to close.</summary>
		public void Hide() { }
	}
}

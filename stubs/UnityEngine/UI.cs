// Stand-in for Unity's UI components (UnityEngine.UI): they hold state only; nothing is drawn.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
		public virtual bool raycastTarget { get; set; } = true;
		public virtual void SetNativeSize() { }
	}

	public class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
		public override void SetNativeSize()
		{
			if (sprite != null) ((RectTransform)transform).sizeDelta = sprite.size;
		}
	}

	public class Text : MaskableGraphic
	{
		public virtual string text { get; set; } = "";
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		float current;
		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
		public virtual float value {
			get { return current; }
			set {
				// No clamping here; Unity's Slider clamps to minValue and maxValue, 0 to 1 by
				// default, before it stores and notifies.
				if (current == value) return;
				current = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class Toggle : Selectable
	{
		/// <summary>
		/// Unity's Toggle fires onValueChanged when isOn changes; this stub has no event.
		/// </summary>
		public bool isOn { get; set; }
	}

	public class InputField : Selectable
	{
		public class OnChangeEvent : UnityEvent<string> { }
		public class SubmitEvent : UnityEvent<string> { }
		string current = "";
		public Text textComponent { get; set; }
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		public string text {
			get { return current; }
			set {
				if (current == (value ?? "")) return;
				current = value ?? "";
				if (textComponent != null) textComponent.text = current;
				onValueChanged.Invoke(current);
			}
		}

		// What a player's typing does: the text changes, then editing ends.
		public void Type(string s)
		{
			text = s;
			onEndEdit.Invoke(text);
		}
	}

	public class ScrollRect : UIBehaviour
	{
		public RectTransform content { get; set; }
	}

	public class LayoutElement : UIBehaviour
	{
		public virtual float preferredHeight { get; set; } = -1f;
	}

	public class HorizontalOrVerticalLayoutGroup : UIBehaviour
	{
		public float spacing { get; set; }
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

	public class CanvasScaler : UIBehaviour
	{
		public Vector2 referenceResolution { get; set; } = new Vector2(720f, 1280f);
		public float matchWidthOrHeight { get; set; }
	}
}

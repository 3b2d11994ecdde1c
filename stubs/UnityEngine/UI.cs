// Stand-in for UnityEngine.UI, UnityEngine.EventSystems and UnityEngine.Events: the widgets hold their
// state and call their listeners; the start program presses them as a pointer would.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
	}

	[Serializable]
	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) => listeners.Add(call);
		public void Invoke(T0 arg0) { foreach (var l in listeners.ToArray()) l(arg0); }
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

	public class PointerEventData
	{
		public Vector2 position;
	}

	public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		/// <summary>
		/// Both handlers are empty in this stub, while Unity's EventTrigger runs the entries
		/// registered for each event type and implements many more handler interfaces.
		/// </summary>
		public virtual void OnPointerDown(PointerEventData eventData) { }
		public virtual void OnPointerUp(PointerEventData eventData) { }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		/// <summary>
		/// Null unless assigned in this stub, while Unity's Graphic.material returns the default UI
		/// material when none is set.
		/// </summary>
		public Material material;
	}
	public class Text : Graphic { public string text = string.Empty; }
	public class Image : Graphic
	{
		[SerializeField] private float fill = 1;
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	}
	public class RawImage : Graphic { }

	public struct ColorBlock
	{
		public Color normalColor, highlightedColor, pressedColor, disabledColor;
		/// <summary>
		/// Unity's default block uses light greys and a half-transparent disabled color, plus a
		/// color multiplier and fade duration that this stub lacks.
		/// </summary>
		public static ColorBlock defaultColorBlock => new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.gray, disabledColor = Color.gray };
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
		public ColorBlock colors = ColorBlock.defaultColorBlock;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		/// <summary>A click as a pointer gives it: only an interactable, active and enabled button answers, and none
		/// under a CanvasGroup that turns interaction or raycasts off (a faded panel).</summary>
		public bool Press()
		{
			if (!interactable || !isActiveAndEnabled) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				var group = t.GetComponent<CanvasGroup>();
				if (group != null && (!group.interactable || !group.blocksRaycasts)) return false;
			}
			onClick.Invoke();
			return true;
		}
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		private bool value;
		public bool isOn
		{
			get { return value; }
			set { if (this.value == value) return; this.value = value; onValueChanged.Invoke(value); }
		}
	}

	public class InputField : Selectable
	{
		public class SubmitEvent : UnityEvent<string> { }
		public SubmitEvent onEndEdit = new SubmitEvent();
		public string text = string.Empty;
	}

	public class ScrollRect : Behaviour
	{
		public Vector2 velocity;
		public void StopMovement() => velocity = Vector2.zero;
	}

	public class GridLayoutGroup : Behaviour
	{
		/// <summary>Lays the children out in a row: here it only counts them.</summary>
		public int laidOut;
		public void SetLayoutHorizontal() => laidOut = transform.childCount;
	}
}

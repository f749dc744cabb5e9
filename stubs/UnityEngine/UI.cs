// Stand-in for the Unity engine's UI: RectTransform, UnityEngine.UI (Text, Image, Button, Toggle,
// ScrollRect, CanvasGroup, GraphicRaycaster), UnityEngine.EventSystems (UIBehaviour, drag handlers) and
// UnityEngine.Events. Nothing is drawn; the host clicks buttons and drags scroll views by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A UI transform: a rectangle of sizeDelta around its anchored position, in canvas pixels.
	/// </summary>
	public class RectTransform : Transform
	{
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta = new Vector2(100f, 100f);

		public Vector2 anchoredPosition
		{
			get => localPosition;
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}

		public Vector2 offsetMin
		{
			get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
			set
			{
				Vector2 max = offsetMax;
				sizeDelta = max - value;
				anchoredPosition = value + Vector2.Scale(sizeDelta, pivot);
			}
		}

		public Vector2 offsetMax
		{
			get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
			set
			{
				Vector2 min = offsetMin;
				sizeDelta = value - min;
				anchoredPosition = min + Vector2.Scale(sizeDelta, pivot);
			}
		}

		public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
	}

	public partial struct Vector2
	{
		public static Vector2 one => new Vector2(1f, 1f);
		public static Vector2 Scale(Vector2 a, Vector2 b) => new Vector2(a.x * b.x, a.y * b.y);
	}

	public class Canvas : Behaviour
	{
	}

	/// <summary>
	/// A group's alpha and whether it takes input.
	/// </summary>
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>
	/// Listeners called in the order they were added.
	/// </summary>
	public class UnityEvent
	{
		private readonly List<UnityAction> _listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) => _listeners.Add(call);
		public void RemoveListener(UnityAction call) => _listeners.Remove(call);

		public void Invoke()
		{
			foreach (UnityAction listener in _listeners.ToArray())
				listener();
		}
	}

	public class UnityEvent<T0>
	{
		private readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) => _listeners.Add(call);
		public void RemoveListener(UnityAction<T0> call) => _listeners.Remove(call);

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> listener in _listeners.ToArray())
				listener(arg0);
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake()
		{
		}

		protected virtual void OnEnable()
		{
		}

		protected virtual void Start()
		{
		}

		protected virtual void OnDisable()
		{
		}
	}

	public class BaseEventData
	{
	}

	/// <summary>
	/// A touch as the UI receives it.
	/// </summary>
	public class PointerEventData : BaseEventData
	{
		public Vector2 delta { get; set; }
	}

	public interface IEventSystemHandler
	{
	}

	public interface IBeginDragHandler : IEventSystemHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}

	public interface IDragHandler : IEventSystemHandler
	{
		void OnDrag(PointerEventData eventData);
	}

	public interface IEndDragHandler : IEventSystemHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	/// <summary>
	/// Something drawn on the canvas with a colour.
	/// </summary>
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
	}

	public class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
	}

	/// <summary>
	/// A control that can be switched off for input.
	/// </summary>
	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
	}

	/// <summary>
	/// Calls its listeners when clicked while active and interactable.
	/// </summary>
	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	/// <summary>
	/// On or off; switching it on switches off the others of its group.
	/// </summary>
	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		public ToggleGroup group;
		private bool _isOn;

		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

		public bool isOn
		{
			get => _isOn;
			set
			{
				if (_isOn == value)
					return;
				_isOn = value;
				if (value && group != null)
					foreach (Toggle other in group.GetComponentsInChildren<Toggle>(true))
						if (other != this && other.group == group)
							other.isOn = false;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class ToggleGroup : UIBehaviour
	{
	}

	/// <summary>
	/// A view over content dragged by touches: the normalized position runs from 0 at the left to 1 at the right.
	/// </summary>
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public RectTransform content;
		public bool horizontal = true;
		public bool vertical = true;
		public Vector2 velocity;
		public float decelerationRate = 0.135f;

		private float ScrollWidth
		{
			get
			{
				RectTransform view = transform as RectTransform;
				return content == null ? 0f : Math.Max(0f, content.sizeDelta.x - (view != null ? view.sizeDelta.x : 0f));
			}
		}

		public float horizontalNormalizedPosition
		{
			get => ScrollWidth > 0f ? -content.anchoredPosition.x / ScrollWidth : 0f;
			set
			{
				if (content != null)
					content.anchoredPosition = new Vector2(-value * ScrollWidth, content.anchoredPosition.y);
			}
		}

		public void OnBeginDrag(PointerEventData eventData) => velocity = Vector2.zero;

		public void OnDrag(PointerEventData eventData)
		{
			if (content != null && horizontal)
				content.anchoredPosition = new Vector2(content.anchoredPosition.x + eventData.delta.x, content.anchoredPosition.y);
		}

		public void OnEndDrag(PointerEventData eventData) =>
			velocity = new Vector2(eventData.delta.x / Math.Max(Time.unscaledDeltaTime, 1e-3f), 0f);

		private void LateUpdate()
		{
			if (content == null || velocity.sqrMagnitude < 1f)
				return;
			content.anchoredPosition = new Vector2(content.anchoredPosition.x + velocity.x * Time.unscaledDeltaTime, content.anchoredPosition.y);
			velocity *= (float)Math.Pow(decelerationRate, Time.unscaledDeltaTime);
		}
	}

	public class GraphicRaycaster : UIBehaviour
	{
	}
}

// Stand-in for Unity's UI (UnityEngine.UI, .Events, .EventSystems drag handlers, RectTransformUtility): state only, nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
	public static class RectTransformUtility
	{
		// A canvas unit is a screen pixel and the screen centre is world (0,0).
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			// The camera argument is ignored and the result is always true in this stub, unlike
			// Unity, which projects the point through the camera and returns false when the ray
			// misses the rectangle's plane.
			localPoint = screenPoint - new Vector2(Screen.width / 2f, Screen.height / 2f) - (Vector2)rect.position;
			return true;
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public RectTransform rectTransform => (RectTransform)transform;
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }

		public void SetNativeSize()
		{
			var t = sprite ? sprite.texture : null;
			if (t) rectTransform.sizeDelta = new Vector2(t.width, t.height);
		}
	}

	public class RawImage : Graphic { public Texture texture { get; set; } }
	public class Text : Graphic { public string text { get; set; } = ""; }

	public class Button : Behaviour
	{
		public UnityEvent onClick { get; set; } = new();
		public bool interactable { get; set; } = true;
	}

	public class Slider : Behaviour
	{
		float v;
		public UnityEvent<float> onValueChanged { get; set; } = new();

		public float value
		{
			get => v;
			set
			{
				value = Mathf.Clamp01(value);
				if (v == value) return;
				v = value;
				onValueChanged.Invoke(v);
			}
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> calls = new();
		public void RemoveAllListeners() => calls.Clear();
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => calls.Add(call);
		public void RemoveListener(UnityAction call) => calls.Remove(call);

		public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) => calls.Add(call);
		public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);

		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in calls.ToArray()) a(arg0); }
	}
}

namespace UnityEngine.EventSystems
{
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
	public class PointerEventData { public Vector2 position { get; set; } }
}

// Stand-in for Unity's UI, events, event system and scene manager (Unity is not on these
// machines): the widgets keep their state and fire their events as Unity's do; nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase { }

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveListener(UnityAction call) { calls.Remove(call); }
		public void Invoke() { foreach (var call in calls.ToList()) call(); }
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void Invoke(T0 arg0) { foreach (var call in calls.ToList()) call(arg0); }
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public class BaseEventData { }
	public class UIBehaviour : MonoBehaviour { }

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			// Every component of type T is called, even a disabled one or one on an inactive
			// object. Unity's ExecuteEvents skips handlers that are not active and enabled.
			var handlers = target.components.OfType<T>().ToList();
			foreach (var handler in handlers) functor(handler, eventData);
			return handlers.Count > 0;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary> Carried out at the end of the frame. </summary>
		public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
	}
}

namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);

		/// <summary>
		/// This reads and writes localPosition directly and ignores anchors and pivot. In Unity,
		/// anchoredPosition is measured from the anchor reference point.
		/// </summary>
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class VertexHelper
	{
		public void Clear() { }
	}

	public class Graphic : UIBehaviour
	{
		protected virtual void OnPopulateMesh(VertexHelper vh) { }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public bool preserveAspect;
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on;

		/// <summary> Fires onValueChanged when the value changes. </summary>
		public bool isOn
		{
			get { return on; }
			set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
		}
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue, maxValue = 1f;
		float current;

		public float value
		{
			get { return current; }
			set { value = Mathf.Clamp(value, minValue, maxValue); if (current == value) return; current = value; onValueChanged.Invoke(value); }
		}
	}

	public class ScrollRect : UIBehaviour
	{
		public RectTransform content;

		float Hidden { get { return content.sizeDelta.y - ((RectTransform)transform).sizeDelta.y; } }

		/// <summary> 1 is the top; 0 puts the content's bottom at the view's bottom. </summary>
		public float verticalNormalizedPosition
		{
			get { return Hidden <= 0 ? 1f : 1f - content.anchoredPosition.y / Hidden; }
			set { var p = content.anchoredPosition; p.y = Hidden <= 0 ? 0 : (1f - value) * Hidden; content.anchoredPosition = p; }
		}
	}
}

// Stand-in for the engine's UI: UnityEvents, the UI components, canvases and the event system. Nothing is drawn;
// components keep what the game sets, sliders and toggles raise their events, a click selects and presses.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		// The listeners added by code: not serialized, so a copy made by Instantiate starts with none.
		sealed class Listeners
		{
			internal UnityEventBase owner;
			internal readonly List<Delegate> calls = new List<Delegate>();
		}

		Listeners listeners;

		List<Delegate> Calls
		{
			get
			{
				if (listeners == null || listeners.owner != this)
					listeners = new Listeners { owner = this };
				return listeners.calls;
			}
		}

		protected void Add(Delegate call)
		{
			if (call != null)
				Calls.Add(call);
		}

		protected Delegate[] Current()
		{
			return Calls.ToArray();
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			Add(call);
		}

		public void Invoke()
		{
			foreach (Delegate call in Current())
				((UnityAction)call)();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void Invoke(T0 arg0)
		{
			foreach (Delegate call in Current())
				((UnityAction<T0>)call)(arg0);
		}
	}
}

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake()
		{
		}

		protected virtual void OnEnable()
		{
		}

		protected virtual void OnDisable()
		{
		}

		public virtual bool IsActive()
		{
			return isActiveAndEnabled;
		}

		// The part at a path under this object, made (with a RectTransform and a T) where the editor's menu would have made it.
		internal T Part<T>(string path) where T : Component
		{
			Transform at = transform;
			foreach (string name in path.Split('/'))
			{
				Transform next = at.Find(name);
				if (next == null)
				{
					GameObject go = new GameObject(name);
					go.AddComponent<RectTransform>();
					go.transform.SetParent(at, false);
					next = go.transform;
				}
				at = next;
			}
			return at.GetComponent<T>() ?? at.gameObject.AddComponent<T>();
		}
	}

	public interface IEventSystemHandler
	{
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem)
		{
		}
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left, Right, Middle }

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		public Vector2 position;
		public InputButton button;
	}

	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> systems = new List<EventSystem>();
		GameObject selected;

		public static EventSystem current { get { return systems.Count > 0 ? systems[0] : null; } }

		public GameObject currentSelectedGameObject { get { return selected; } }

		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer = null)
		{
			this.selected = selected;
		}

		protected override void OnEnable()
		{
			systems.Add(this);
		}

		protected override void OnDisable()
		{
			systems.Remove(this);
		}
	}

	// Sends a pointer event to an object's active and enabled handlers, as the input module does for a touch.
	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static EventFunction<IPointerDownHandler> pointerDownHandler { get { return (h, e) => h.OnPointerDown((PointerEventData)e); } }
		public static EventFunction<IPointerUpHandler> pointerUpHandler { get { return (h, e) => h.OnPointerUp((PointerEventData)e); } }
		public static EventFunction<IPointerClickHandler> pointerClickHandler { get { return (h, e) => h.OnPointerClick((PointerEventData)e); } }

		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			if (target == null)
				return false;
			T[] handlers = target.GetComponents<T>().Where(h => !(h is Behaviour) || ((Behaviour)(object)h).isActiveAndEnabled).ToArray();
			foreach (T handler in handlers)
			{
				try
				{
					functor(handler, eventData);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			return handlers.Length > 0;
		}
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		string content = "";

		public string text
		{
			get { return content; }
			set { content = value ?? ""; }
		}
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }

		float fill = 1f;

		public Sprite sprite;
		// The fill shows only on a filled image, so an image the game fills is one.
		public Type type;

		public float fillAmount
		{
			get { return fill; }
			set
			{
				fill = Mathf.Clamp01(value);
				type = Type.Filled;
			}
		}
	}

	public class RawImage : MaskableGraphic
	{
	}

	public class Selectable : UIBehaviour, IPointerDownHandler
	{
		public bool interactable = true;

		// Interactable unless a CanvasGroup above says otherwise (up to one that ignores its parents).
		public virtual bool IsInteractable()
		{
			if (!interactable)
				return false;
			for (Transform t = transform; t != null; t = t.parent)
				foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
				{
					if (g.enabled && !g.interactable)
						return false;
					if (g.enabled && g.ignoreParentGroups)
						return true;
				}
			return true;
		}

		public virtual void Select()
		{
			if (EventSystem.current != null)
				EventSystem.current.SetSelectedGameObject(gameObject);
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left && IsInteractable())
				Select();
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable())
				onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		bool on = true;

		public ToggleGroup group;
		public ToggleEvent onValueChanged = new ToggleEvent();

		ToggleGroup ActiveGroup { get { return group != null && group.isActiveAndEnabled && isActiveAndEnabled ? group : null; } }

		// Raises onValueChanged only on a change; the last toggle on in a group that allows no switching off stays on.
		public bool isOn
		{
			get { return on; }
			set
			{
				ToggleGroup g = ActiveGroup;
				if (!value && g != null && !g.allowSwitchOff && on && !g.ActiveToggles().Any(t => t != this))
					return;
				if (on == value)
					return;
				on = value;
				if (on && g != null)
					g.NotifyToggleOn(this);
				onValueChanged.Invoke(on);
			}
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable())
				isOn = !isOn;
		}
	}

	// The toggles of a group are the active and enabled ones that name it.
	public class ToggleGroup : UIBehaviour
	{
		public bool allowSwitchOff;

		public IEnumerable<Toggle> ActiveToggles()
		{
			return Object.FindObjectsOfType<Toggle>().Where(t => t.group == this && t.isActiveAndEnabled && t.isOn).ToArray();
		}

		public void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle t in ActiveToggles())
				if (t != toggle)
					t.isOn = false;
		}
	}

	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float>
		{
		}

		float min;
		float max = 1f;
		float current;
		RectTransform fill;

		public SliderEvent onValueChanged = new SliderEvent();

		public float minValue { get { return min; } set { min = value; Set(current); } }
		public float maxValue { get { return max; } set { max = value; Set(current); } }

		// Clamped to minValue..maxValue; onValueChanged only on a change.
		public float value
		{
			get { return current; }
			set { Set(value); }
		}

		// A slider made in the editor has its fill image; one made here gets it when first needed.
		public RectTransform fillRect
		{
			get
			{
				if (fill == null)
					fill = (RectTransform)Part<Image>("Fill Area/Fill").transform;
				return fill;
			}
			set { fill = value; }
		}

		protected override void Awake()
		{
			if (fill == null)
				fill = fillRect;
		}

		void Set(float input)
		{
			float v = Mathf.Clamp(input, min, max);
			if (v == current)
				return;
			current = v;
			onValueChanged.Invoke(v);
		}
	}

	public class Scrollbar : Selectable
	{
		[Serializable]
		public class ScrollEvent : UnityEvent<float>
		{
		}

		float current;

		public ScrollEvent onValueChanged = new ScrollEvent();

		public float value
		{
			get { return current; }
			set
			{
				float v = Mathf.Clamp01(value);
				if (v == current)
					return;
				current = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class ScrollRect : UIBehaviour
	{
		// Where the view stands over its content, (0, 0) bottom left to (1, 1) top right; it starts at the top.
		public Vector2 normalizedPosition = new Vector2(0f, 1f);
	}

	public class Dropdown : Selectable
	{
		[Serializable]
		public class OptionData
		{
			public string text;

			public OptionData()
			{
			}

			public OptionData(string text)
			{
				this.text = text;
			}
		}

		[Serializable]
		public class DropdownEvent : UnityEvent<int>
		{
		}

		List<OptionData> list = new List<OptionData>();
		int current;
		Text caption;

		public DropdownEvent onValueChanged = new DropdownEvent();

		public List<OptionData> options
		{
			get { return list; }
			set { list = value; RefreshShownValue(); }
		}

		// The index of the chosen option, kept within the options; onValueChanged only on a change.
		public int value
		{
			get { return current; }
			set
			{
				if (list.Count == 0)
					return;
				int v = Mathf.Clamp(value, 0, list.Count - 1);
				if (v == current)
					return;
				current = v;
				RefreshShownValue();
				onValueChanged.Invoke(v);
			}
		}

		// The label showing the chosen option; a dropdown made here gets one when first needed.
		public Text captionText
		{
			get
			{
				if (caption == null)
					caption = Part<Text>("Label");
				return caption;
			}
			set { caption = value; }
		}

		protected override void Awake()
		{
			RefreshShownValue();
		}

		public void RefreshShownValue()
		{
			captionText.text = current >= 0 && current < list.Count ? list[current].text : "";
		}
	}

	public class InputField : Selectable
	{
		[Serializable]
		public class OnChangeEvent : UnityEvent<string>
		{
		}

		string content = "";
		Text shown;

		public int characterLimit;
		public OnChangeEvent onValueChanged = new OnChangeEvent();

		// Never null, cut to characterLimit; onValueChanged only on a change. The text child shows it.
		public string text
		{
			get { return content; }
			set
			{
				string v = value ?? "";
				if (characterLimit > 0 && v.Length > characterLimit)
					v = v.Substring(0, characterLimit);
				if (v == content)
					return;
				content = v;
				textComponent.text = v;
				onValueChanged.Invoke(v);
			}
		}

		public Text textComponent
		{
			get
			{
				if (shown == null)
					shown = Part<Text>("Text");
				return shown;
			}
			set { shown = value; }
		}

		protected override void Awake()
		{
			textComponent.text = content;
		}
	}

	public abstract class LayoutGroup : UIBehaviour
	{
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing;
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}

	public class GridLayoutGroup : LayoutGroup
	{
		public int constraintCount = 2;
	}
}

namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		public Camera worldCamera;
	}

	public sealed class CanvasGroup : Behaviour
	{
		float opacity = 1f;

		public bool interactable = true;
		public bool ignoreParentGroups;

		public float alpha
		{
			get { return opacity; }
			set { opacity = Mathf.Clamp01(value); }
		}
	}

	public static class RectTransformUtility
	{
		// The UI lies in screen pixels here, so the camera plays no part.
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			Vector3 p = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
			localPoint = new Vector2(p.x, p.y);
			return true;
		}
	}
}

// Stands in for Unity's UI and event system: graphics hold their values, and the pointer finds the UI rectangles under it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta = new Vector2(100, 100);

		/// <summary>The screen rectangle: anchoredPosition is the centre, measured from the screen's lower left corner.</summary>
		internal bool ScreenContains(Vector2 point)
		{
			Vector2 half = sizeDelta / 2;
			return point.x >= anchoredPosition.x - half.x && point.x <= anchoredPosition.x + half.x
				&& point.y >= anchoredPosition.y - half.y && point.y <= anchoredPosition.y + half.y;
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		/// <summary>The alpha the last CrossFadeAlpha faded to.</summary>
		public float crossFadeAlpha = 1;
		public RectTransform rectTransform { get { return transform as RectTransform; } }

		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			crossFadeAlpha = alpha;
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public Sprite overrideSprite;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public struct ColorBlock
	{
		public Color normalColor;
	}

	public class Selectable : Behaviour
	{
		public ColorBlock colors;
		public Graphic targetGraphic;
		public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
	}

	public class Button : Selectable { }

	public class Slider : Selectable
	{
		public class SliderEvent
		{
			readonly List<UnityAction<float>> listeners = new List<UnityAction<float>>();
			public void AddListener(UnityAction<float> call) { listeners.Add(call); }
			public void Invoke(float value) { foreach (UnityAction<float> call in listeners.ToArray()) call(value); }
		}

		public float minValue, maxValue = 1;
		public SliderEvent onValueChanged = new SliderEvent();
		float valueField;

		/// <summary>Clamped to the slider's range; a new value calls the listeners, as moving the slider does.</summary>
		public float value
		{
			get { return valueField; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (v == valueField)
					return;
				valueField = v;
				onValueChanged.Invoke(v);
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour
	{
		public static EventSystem current { get { return Object.FindObjectsOfType<EventSystem>().FirstOrDefault(e => e.enabled); } }

		/// <summary>Lists the active, enabled images and texts whose screen rectangle holds the pointer.</summary>
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			foreach (Graphic g in Object.FindObjectsOfType<Graphic>())
				if (g.enabled && g.raycastTarget && (g is Image || g is Text) && g.rectTransform != null && g.rectTransform.ScreenContains(eventData.position))
					raycastResults.Add(new RaycastResult { gameObject = g.gameObject });
		}
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position;
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
	}
}

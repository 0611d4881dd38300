// Stand-in for UnityEngine.UI and Canvas: the components' state (text, sprite, colour, value,
// interactable) and the events the host fires; nothing is drawn and no layout is computed.
using UnityEngine.Events;

namespace UnityEngine {
	public class Canvas : Behaviour { }
}

namespace UnityEngine.UI {
	public abstract class Graphic : MonoBehaviour {
		public Color color = Color.white;
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Image : Graphic {
		public Sprite sprite;
	}

	public class Selectable : MonoBehaviour {
		public bool interactable = true;
	}

	// The host presses a button with onClick.Invoke(), as a tap on an interactable button does.
	public class Button : Selectable {
		[System.Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Slider : Selectable {
		[System.Serializable]
		public class SliderEvent : UnityEvent<float> { }

		[SerializeField] float m_MinValue;
		[SerializeField] float m_MaxValue = 1f;
		[SerializeField] float m_Value;
		public SliderEvent onValueChanged = new SliderEvent();

		public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); } }
		public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }

		// Clamped to the range; a change fires onValueChanged, as Unity does.
		public float value { get { return m_Value; } set { Set(value); } }

		void Set(float v) {
			v = v < m_MinValue ? m_MinValue : v > m_MaxValue ? m_MaxValue : v;
			if (m_Value == v) { return; }
			m_Value = v;
			onValueChanged.Invoke(v);
		}
	}

	public class ScrollRect : MonoBehaviour {
		public float verticalNormalizedPosition;
	}

	public class ContentSizeFitter : MonoBehaviour {
		public void SetLayoutVertical() { }
	}

	public class CanvasScaler : MonoBehaviour {
		public float matchWidthOrHeight;
	}
}

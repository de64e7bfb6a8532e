// Stand-in for Unity UI (UnityEngine.UI) and TextMesh Pro (TMPro): components that hold the state the
// scripts set (enabled, colour, scroll position, text). Nothing is drawn; Button and InputField take
// the input a host hands them.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Image : Behaviour { }

	public class Canvas : Behaviour { }

	public class ScrollRect : Behaviour
	{
		public float verticalNormalizedPosition;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
		public UnityEvent onClick = new UnityEvent();
	}

	public class InputField : Behaviour
	{
		public string text = string.Empty;
		public UnityEvent<string> onValueChanged = new UnityEvent<string>();
		public UnityEvent<string> onEndEdit = new UnityEvent<string>();
	}
}

namespace TMPro
{
	public class TextMeshProUGUI : UnityEngine.Behaviour { }
}

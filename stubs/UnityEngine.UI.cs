// Stand-in for Unity's UI (UnityEngine.UI): what the screens show, with only the members that the scripts call.
namespace UnityEngine.UI
{
	public class Graphic : Component { public Color color = Color.white; }

	public class Text : Graphic { public string text = ""; }

	public class Image : Graphic { public Sprite sprite; }

	public class Selectable : Component
	{
		public bool interactable = true;

		public Image image => GetComponent<Image>();
	}

	public class Button : Selectable { }

	public class InputField : Selectable { public string text = ""; }

	public class Slider : Selectable { public float value, minValue, maxValue = 1; }
}

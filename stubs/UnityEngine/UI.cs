// Stand-in for Unity's UI components (not Unity): each keeps what it shows; nothing is drawn.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text { get; set; } = "";
	}

	public class Image : Behaviour
	{
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1f;
	}

	public struct SpriteState
	{
		public Sprite highlightedSprite { get; set; }
		public Sprite disabledSprite { get; set; }
	}

	public class Button : Behaviour
	{
		public bool interactable { get; set; } = true;
		public SpriteState spriteState { get; set; }
	}

	public class InputField : Behaviour
	{
		public string text { get; set; } = "";
	}

	public class Toggle : Behaviour
	{
		public bool isOn { get; set; }
	}
}

// Stand-in for UnityEngine.UI: the Text, Toggle and Button components hold their values; nothing is drawn.
namespace UnityEngine.UI
{
	public class Text : Behaviour {
		public string text = "";
	}

	public class Toggle : Behaviour {
		public bool isOn = true;
	}

	public class Button : Behaviour { }
}

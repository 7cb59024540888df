// Stand-in for Unity's UI components (UnityEngine.UI): they keep what the game sets; the start
// prints the active texts.
namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
		Sprite shown;
		public Color color = Color.white;

		public Sprite sprite {
			get => shown;
			set => shown = Sprite.Swap(this, shown, value);
		}
	}

	public class ScrollRect : Behaviour {
		public Vector2 normalizedPosition;
	}

	public class Button : Behaviour {
	}
}

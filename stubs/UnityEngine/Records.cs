// Stand-in for the Unity engine's rendering, animation and audio components. Nothing is drawn or
// heard: each keeps what the game sets and reports what a player would notice in PlayerLoop.log.
using System.Collections.Generic;

namespace UnityEngine {

	public class Animator : Behaviour {
		/// <summary>
		/// string.GetHashCode is randomized per process on .NET Core, so ids can differ between
		/// runs. Unity's StringToHash gives a fixed id for each name.
		/// </summary>
		public static int StringToHash(string name) => name.GetHashCode();

		public void SetTrigger(string trigger) {
			Debug.Log(name + " plays " + trigger);
		}

		/// <summary>
		/// Neither cross-fade changes anything here; in Unity both blend the animator to the given
		/// state.
		/// </summary>
		public void CrossFade(int stateHash, float transitionDuration) {
		}

		public void CrossFadeInFixedTime(int stateHash, float transitionDuration) {
		}
	}

	public class AudioSource : Behaviour {
		public float volume = 1f;

		public void Play() {
			Debug.Log(name + " plays at volume " + volume);
		}
	}

	public class ParticleSystem : Component {
		public void Play() {
			Debug.Log(name + " bursts at " + transform.position);
		}
	}

	public class Sprite : Object {
		// What a sprite setter keeps, reporting a swap.
		internal static Sprite Swap(Component owner, Sprite shown, Sprite value) {
			if (shown != value) {
				Debug.Log(owner.name + " shows sprite " + value);
			}
			return value;
		}
	}

	public class Texture : Object {
		public int width, height;
	}

	public enum TextureFormat { RGB24 }

	public class Texture2D : Texture {
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) {
			this.width = width;
			this.height = height;
		}

		public bool Resize(int width, int height) {
			this.width = width;
			this.height = height;
			return true;
		}

		// The screen is blank: the pixels read are not kept.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) {
		}

		public void Apply() {
		}
	}

	public class Material : Object {
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Texture GetTexture(string name) => textures.TryGetValue(name, out var texture) ? texture : null;

		public void SetTexture(string name, Texture texture) {
			if (GetTexture(name) != texture) {
				Debug.Log(this.name + " shows " + texture);
			}
			textures[name] = texture;
		}

		public void SetTextureOffset(string name, Vector2 offset) {
		}
	}

	public class SpriteRenderer : Component {
		Sprite shown;
		public Color color = Color.white;

		public Sprite sprite {
			get => shown;
			set => shown = Sprite.Swap(this, shown, value);
		}
	}

	public class LineRenderer : Component {
		readonly Vector3[] points = new Vector3[5];
		public Vector3 GetPosition(int index) => points[index];
		public void SetPosition(int index, Vector3 position) { points[index] = position; }
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5f;
	}
}

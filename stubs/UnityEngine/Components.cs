// Stand-in for Unity's built-in components and assets. Nothing is drawn or heard: each holds
// what is set on it, and sounds and particles count their plays.
using System.Collections;

namespace UnityEngine {
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Sprite : Object { }
	public class Font : Object { }
	public class AudioClip : Object { }

	public class Shader : Object {
		public static Shader Find (string name) { return new Shader { name = name }; }
	}

	public class Material : Object {
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Shader shader;
		public Material () { }
		public Material (Material source) {
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			shader = source.shader;
		}
		public void SetTextureOffset (string propertyName, Vector2 offset) {
			if (propertyName == "_MainTex") mainTextureOffset = offset;
		}
	}

	public class Renderer : Component {
		public bool enabled = true, castShadows = true;
		internal bool seen;
		public Material[] materials = { new Material() };
		public Material material { get { return materials[0]; } set { materials[0] = value; } }
	}
	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { }
	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component {
		public string text = "";
		public Color color = Color.white;
	}

	public enum TextAnchor { UpperLeft, UpperCenter, MiddleCenter, LowerRight }

	public class GUIElement : Behaviour { }
	public class GUIText : GUIElement {
		public string text = "";
		public int fontSize;
		public Color color = Color.white;
		public Material material = new Material();
		public Font font;
		public TextAnchor anchor;
		public Vector2 pixelOffset;
	}
	public class GUITexture : GUIElement {
		public Color color = Color.white;
		public Texture texture;
	}

	public class Camera : Behaviour {
		public Color backgroundColor;
		public float fieldOfView = 60;
		public static Camera main {
			get {
				foreach (Camera c in Engine.Components<Camera>()) if (c.enabled && c.tag == "MainCamera") return c;
				return null;
			}
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public int plays;
		public void Play () { plays++; }
	}

	public class ParticleSystem : Component {
		public float startSize = 1;
		public int plays;
		public void Play () { plays++; }
	}

	public class AnimationState {
		public float speed = 1;
	}
	public class Animation : Behaviour, IEnumerable {
		public AnimationState[] states = { };
		public IEnumerator GetEnumerator () { return states.GetEnumerator(); }
	}
}

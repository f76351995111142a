// Plain stand-in for Unity (UnityEngine): time, log, screen, levels, resources, GUI, rendering and sound.
// Nothing is drawn or heard: each part keeps what it is told, so a run can read it. Not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Time {
		public static float time;
		/// <summary>
		/// This value is fixed here; in Unity, deltaTime changes from frame to frame.
		/// </summary>
		public static float deltaTime = 0.02f;
	}

	public static class Debug {
		public static void Log(object message) {
			Host.log.Add(message.ToString());
			Console.WriteLine("{0,7:0.00}  {1}", Time.time, message);
		}
		public static void LogWarning(object message) { Log(message); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) {}
	}

	public static class Gizmos {
		public static void DrawWireSphere(Vector3 center, float radius) {}
	}

	public static class Screen {
		public static int width = 1280, height = 720;
	}

	public static class PlayerPrefs {
		/// <summary>
		/// The body is empty here, whereas Unity deletes every stored key.
		/// </summary>
		public static void DeleteAll() {}
	}

	public static class Application {
		public static int loadedLevel;
		// The level is built at the start of the next frame
		public static void LoadLevel(int index) { Host.nivelPendente = index; }
	}

	public class WaitForSeconds {
		internal float segundos;
		public WaitForSeconds(float seconds) { segundos = seconds; }
	}

	public static class Resources {
		public static Object Load(string path, Type systemTypeInstance) {
			Object o;
			return Host.recursos.TryGetValue(path, out o) && systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}
	}

	public class GUISkin : Object {}

	public static class GUI {
		// True once after the host clicks the button
		public static bool Button(Rect position, string text) {
			Host.screen.Add("[" + text + "]");
			return Host.cliques.Remove(text);
		}
	}

	public static class GUILayout {
		public static void Label(string text) { Host.screen.Add(text); }
	}

	public class Renderer : Component {
		public Material[] materials = new Material[0];
		public bool castShadows, receiveShadows;
		public int sortingOrder;
		public Material sharedMaterial {
			get { return materials.Length > 0 ? materials[0] : null; }
			set { materials = new Material[] { value }; }
		}
	}
	public class MeshRenderer : Renderer {}
	public class SpriteRenderer : Renderer {}

	public class MeshFilter : Component {
		public Mesh sharedMesh;
	}

	public class Mesh : Object {
		public Vector3[] vertices, normals;
		public Vector2[] uv;
		public int[] triangles;
		public Vector4[] tangents;
	}

	public class Shader : Object {
		/// <summary>
		/// Any name gives a new Shader here, whereas Unity returns null for a shader it cannot
		/// find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object {
		public Shader shader;
		public Color color;
		Dictionary<string, Texture> texturas = new Dictionary<string, Texture>();
		public Material(Shader shader) { this.shader = shader; }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetTexture(string propertyName, Texture texture) { texturas[propertyName] = texture; }
		public Texture GetTexture(string propertyName) {
			Texture t;
			return texturas.TryGetValue(propertyName, out t) ? t : null;
		}
	}

	public enum TextureFormat { ARGB32, RGBA32 }
	public enum FilterMode { Point, Bilinear }

	public class Texture : Object {
		public int width, height;
		public FilterMode filterMode;
	}

	// Pixels bottom row first
	public class Texture2D : Texture {
		Color[] pixels;
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
		public void SetPixels32(Color32[] colors) { pixels = Array.ConvertAll(colors, c => (Color)c); }
		public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) {}
	}

	public class TextMesh : Component {
		public string text;
	}

	public class Animator : Behaviour {
		Dictionary<string, int> inteiros = new Dictionary<string, int>();
		public void SetInteger(string name, int value) { inteiros[name] = value; }
		public int GetInteger(string name) {
			int v;
			return inteiros.TryGetValue(name, out v) ? v : 0;
		}
	}

	public class AudioClip : Object {}

	// Counts what it plays
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public int playCount;
		public AudioClip lastPlayed;
		public void Play() { PlayOneShot(clip); }
		public void PlayOneShot(AudioClip clip) { playCount++; lastPlayed = clip; }
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;
		// A plain perspective projection, in pixels; z is the depth in front of the camera
		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float f = Screen.height / 2f / (float)Math.Tan(fieldOfView * Math.PI / 360);
			return new Vector3(Screen.width / 2f + f * p.x / p.z, Screen.height / 2f + f * p.y / p.z, p.z);
		}
	}
}

// Stand-in for the Unity engine: time, logging, application, resources, audio, rendering, text and
// physics. Not Unity's code: written from what the project's scripts call. Nothing is drawn or
// heard; each component keeps the state that the scripts set and read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = 0.02f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		/// <summary>
		/// Draws nothing in this stub, unlike Unity, which draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public enum SystemLanguage
	{
		Chinese, English, French, Greek, Italian, Polish, Portuguese, Romanian, Russian, Spanish, Ukrainian, Unknown,
	}

	public static class Application
	{
		// The phone's language: the machine's current UI culture.
		public static SystemLanguage systemLanguage {
			get {
				string language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
				SystemLanguage found;
				// A language with no member in this enum, German for one, gives Unknown here,
				// though Unity's SystemLanguage has members for such languages.
				return language != "iv" && Enum.TryParse(CultureInfo.GetCultureInfo(language).EnglishName, out found) ? found : SystemLanguage.Unknown;
			}
		}

		// The browser is the host's: the address is printed.
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; private set; }
	}

	public static class Resources
	{
		// Resources/<path>.txt beside the program.
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = path } : null;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class ExecuteInEditMode : Attribute { }

	public class HideInInspector : Attribute { }

	public struct Keyframe
	{
		public float time, value;

		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve() : this(new Keyframe[0]) { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		// Linear between keys, held flat before the first and after the last.
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++) {
				if (time <= keys[i].time) {
					Keyframe a = keys[i - 1], b = keys[i];
					return Mathf.Lerp(a.value, b.value, (time - a.time) / (b.time - a.time));
				}
			}
			return keys[keys.Length - 1].value;
		}
	}

	public class AudioClip : Object
	{
		public int frequency { get; private set; }
		public int samples { get; private set; }
		public float length { get { return (float)samples / frequency; } }

		// A silent clip of lengthSamples samples.
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
		}
	}

	// Plays nothing: its playback position moves with game time, backwards for a negative pitch.
	// Setting the clip stops it.
	public class AudioSource : Behaviour
	{
		private AudioClip _clip;
		public AudioClip clip { get { return _clip; } set { _clip = value; isPlaying = false; } }
		public float pitch { get; set; } = 1f;
		public float time { get; set; }
		public int timeSamples { get { return clip ? (int)(time * clip.frequency) : 0; } }
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = clip; }

		internal override void Tick()
		{
			if (!isPlaying) return;
			time += Time.deltaTime * pitch;
			if (time < 0f || time > clip.length) {
				isPlaying = false;
				time = 0f;
			}
		}
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		private readonly Color[] pixels;

		// A blank (white) texture.
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
			Array.Fill(pixels, Color.white);
		}

		public Color GetPixel(int x, int y)
		{
			return pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
		}

		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; } = new Material();
	}

	public class LineRenderer : Renderer
	{
		private readonly Vector3[] positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class Mesh : Object
	{
		private Vector2[] _uv = new Vector2[0];

		public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = (Vector2[])value.Clone(); } }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; } = new Mesh();
	}

	public class RectTransform : Component
	{
		public Vector2 sizeDelta { get; set; }
	}

	public class TextMesh : Component
	{
		public string text { get; set; }
	}

	public class GUIText : Behaviour
	{
		public string text { get; set; }
	}

	// Every collider is taken as Unity's sphere primitive: radius 0.5 times its scale.
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Transform transform;
		public Vector2 textureCoord;
	}

	public static class LayerMask
	{
		private static readonly Dictionary<string, int> layers = new Dictionary<string, int>();

		// Each name gets its own layer, from 8 on as Unity's user layers.
		public static int NameToLayer(string layerName)
		{
			int layer;
			// An unknown name gets a new layer in this stub, unlike Unity, which returns -1 for a
			// name not set up in the project.
			if (!layers.TryGetValue(layerName, out layer)) layers[layerName] = layer = 8 + layers.Count;
			return layer;
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (Collider collider in PlayerLoop.All<Collider>()) {
				Transform t = collider.transform;
				if (!collider.enabled || (layerMask & (1 << collider.gameObject.layer)) == 0) continue;
				Vector3 scale = t.lossyScale, centre = t.position;
				float radius = 0.5f * MathF.Max(MathF.Abs(scale.x), MathF.Max(MathF.Abs(scale.y), MathF.Abs(scale.z)));
				Vector3 toCentre = centre - ray.origin;
				float along = Vector3.Dot(toCentre, ray.direction);
				float inside = radius * radius - (Vector3.Dot(toCentre, toCentre) - along * along);
				if (inside < 0) continue;
				float distance = along - MathF.Sqrt(inside);
				// A ray that starts inside a sphere hits its far side here, unlike Unity, which
				// reports no hit on a collider the ray starts in.
				if (distance < 0) distance = along + MathF.Sqrt(inside);
				if (distance < 0 || distance > maxDistance || distance >= nearest) continue;
				nearest = distance;
				Vector3 point = ray.origin + ray.direction * distance;
				Vector3 normal = (Quaternion.Inverse(t.rotation) * (point - centre)).normalized;
				hitInfo.point = point;
				hitInfo.transform = t;
				// Unity fills textureCoord only for a MeshCollider; here every hit gets a
				// longitude-latitude coordinate taken from the hit direction in the collider's own
				// rotation.
				hitInfo.textureCoord = new Vector2(0.5f + MathF.Atan2(normal.z, normal.x) / (2f * MathF.PI), 0.5f + MathF.Asin(Mathf.Clamp(normal.y, -1f, 1f)) / MathF.PI);
			}
			return nearest < float.MaxValue;
		}
	}
}

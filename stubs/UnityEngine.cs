// Stand-in for the Unity engine (UnityEngine): only the members that the game's scripts call.
// The host's loop (load a scene, Awake, Start, frames) is in Host.cs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using static System.FormattableString;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool destroyed;

		public virtual string name { get => _name; set => _name = value; }

		// A destroyed object equals null, as in Unity
		public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);

		public static bool operator !=(Object a, Object b) => !(a == b);

		public override bool Equals(object other) => base.Equals(other);

		public override int GetHashCode() => base.GetHashCode();

		public static T Instantiate<T>(T original) where T : Object => Host.Instantiate(original);

		/// <summary>
		/// Only a GameObject passes the cast here. Unity's Destroy also takes a component or an
		/// asset.
		/// </summary>
		public static void Destroy(Object obj) => Host.Remove((GameObject)obj);

		internal Object Copy() => (Object)MemberwiseClone();

		public override string ToString() => name;
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			// Every object gets a RectTransform here, while Unity gives a new GameObject a plain
			// Transform.
			transform = AddComponent<RectTransform>();
			Host.objects.Add(this);
		}

		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Only sets the flag; Unity also runs OnEnable or OnDisable on the object's scripts.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			// Only creates and attaches the component; Unity's AddComponent runs Awake at once on
			// an active object.
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform => gameObject.transform;

		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void StartCoroutine(string methodName, object value = null) => Host.StartCoroutine(this, methodName, value);

		public void StopCoroutine(string methodName) => Host.coroutines.RemoveAll(r => r.owner == this && r.name == methodName);

		public void Invoke(string methodName, float time) => Host.invokes.Add(new Host.Timer { owner = this, name = methodName, time = Time.time + time });

		public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(t => t.owner == this && t.name == methodName);
	}

	public class Transform : Component
	{
		Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;

		public Transform parent
		{
			get => _parent;
			set
			{
				// localPosition is kept, so the world position moves with the new parent. Unity's
				// parent setter keeps the world position instead.
				_parent?.children.Remove(this);
				_parent = value;
				_parent?.children.Add(this);
			}
		}

		public Vector3 position
		{
			// Adds only the parent's position, with no rotation or scale, unlike Unity.
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchorMin, anchorMax, anchoredPosition;
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 one => new Vector2(1, 1);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public override string ToString() => Invariant($"({x:F1}, {y:F1})");
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => Invariant($"({x:F1}, {y:F1}, {z:F1})");
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white => new Color(1, 1, 1);
		public static Color operator *(Color c, float d) => new Color(c.r * d, c.g * d, c.b * d, c.a * d);
		public override string ToString() => Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})");
	}

	public static class ColorUtility
	{
		static int Byte(float v) => (int)Math.Round(Math.Clamp(v, 0, 1) * 255);

		public static string ToHtmlStringRGB(Color c) => $"{Byte(c.r):X2}{Byte(c.g):X2}{Byte(c.b):X2}";

		// "#RGB", "#RGBA", "#RRGGBB" or "#RRGGBBAA"
		public static bool TryParseHtmlString(string htmlString, out Color color)
		{
			color = default;
			// Only hex text after '#' parses here, while Unity also takes color names such as
			// "red".
			string hex = htmlString?.StartsWith('#') == true ? htmlString.Substring(1) : "";
			if (hex.Length == 3 || hex.Length == 4)
			{
				hex = string.Concat(hex.Select(c => $"{c}{c}"));
			}
			if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.AllowHexSpecifier, null, out uint v))
			{
				return false;
			}
			v = hex.Length == 6 ? v << 8 | 0xFF : v;
			color = new Color((v >> 24) / 255f, (v >> 16 & 0xFF) / 255f, (v >> 8 & 0xFF) / 255f, (v & 0xFF) / 255f);
			return true;
		}
	}

	public static class Mathf
	{
		public const float PI = MathF.PI;
		public const float Deg2Rad = MathF.PI / 180;

		public static float Min(float a, float b) => Math.Min(a, b);
		public static float Sin(float f) => MathF.Sin(f);
		public static float Tan(float f) => MathF.Tan(f);
	}

	// A simple perspective camera looking along +z from its position
	public class Camera : Component
	{
		public static Camera main;
		public float fieldOfView = 60, farClipPlane = 1000;
		public int pixelWidth = 1080, pixelHeight = 1920;

		/// <summary>
		/// Each new camera becomes main here; in Unity, main is the first enabled camera tagged
		/// MainCamera.
		/// </summary>
		public Camera() { main = this; }

		public float aspect => (float)pixelWidth / pixelHeight;

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			float f = pixelHeight * 0.5f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) / d.z;
			return new Vector3(pixelWidth * 0.5f + d.x * f, pixelHeight * 0.5f + d.y * f, d.z);
		}
	}

	public class Canvas : Component { public float scaleFactor = 1; }

	// Script execution order: lower runs first
	public class DefaultExecutionOrder : Attribute
	{
		public int order;

		public DefaultExecutionOrder(int order) => this.order = order;
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}

	public class Renderer : Component
	{
		/// <summary>
		/// A plain shared field here, while Unity's material getter gives each renderer its own
		/// copy.
		/// </summary>
		public Material material = new Material();
		MaterialPropertyBlock block;

		public void SetPropertyBlock(MaterialPropertyBlock properties) => block = properties;

		public override string ToString() => name + " " + block + " " + material.color;
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object
	{
		public Color color = Color.white;

		public Material() { }

		public Material(Material source) { name = source.name; color = source.color; }
	}

	public class MaterialPropertyBlock
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public void SetColor(string name, Color value) => colors[name] = value;

		public override string ToString() => string.Join(" ", colors.Select(c => c.Key + " " + c.Value));
	}

	public class Sprite : Object { }

	public class Texture2D : Object { }

	public class TextAsset : Object { public string text; }

	public static class Resources
	{
		// Loads a file of the build's Resources folder
		public static T Load<T>(string path) where T : Object
		{
			string file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
			// Only a TextAsset loads here, and any other type gives null; Unity loads any asset
			// type.
			return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) } as T;
		}
	}

	public class ParticleSystem : Component
	{
		public void Play() => Console.WriteLine("[Unity] ParticleSystem " + name + " Play");
	}

	public class AudioSource : Component
	{
		public void Play() => Console.WriteLine("[Unity] AudioSource " + name + " Play");

		public void Stop() => Console.WriteLine("[Unity] AudioSource " + name + " Stop");
	}

	// Kept in PlayerPrefs.json under Application.persistentDataPath
	public static class PlayerPrefs
	{
		static string path;
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (file != path)
				{
					path = file;
					prefs = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
				}
				return prefs;
			}
		}

		static string Get(string key, object defaultValue) => Prefs.TryGetValue(key, out string v) ? v : Convert.ToString(defaultValue, CultureInfo.InvariantCulture);

		static void Set(string key, object value)
		{
			Prefs[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
			// Writes the file on every set, while Unity writes prefs on Save or on quit.
			File.WriteAllText(path, JsonSerializer.Serialize(prefs));
		}

		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static int GetInt(string key, int defaultValue = 0) => int.Parse(Get(key, defaultValue));
		public static void SetInt(string key, int value) => Set(key, value);
		public static float GetFloat(string key, float defaultValue = 0) => float.Parse(Get(key, defaultValue), CultureInfo.InvariantCulture);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
		public static void SetString(string key, string value) => Set(key, value);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English, French, German, Italian, Japanese, Korean, Portuguese, Russian, Spanish, Swedish, Unknown }

	public static class Application
	{
		public const string productName = "Dig it";
		public const string version = "1.0";
		public const bool isEditor = false;

		// The folder that DIGIT_DATA names, else DigIt in the temporary folder
		public static string persistentDataPath => Directory.CreateDirectory(Environment.GetEnvironmentVariable("DIGIT_DATA") ?? Path.Combine(Path.GetTempPath(), "DigIt")).FullName;

		// The language of the current UI culture ("German (Germany)" -> German); Chinese by its script, as devices
		// report it ("zh-CN" -> "Chinese (Simplified)" -> ChineseSimplified)
		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo culture = CultureInfo.CurrentUICulture;
				string name = culture.Name.StartsWith("zh-") ? (culture.Parent.Name == "zh" ? culture : culture.Parent).EnglishName.Replace(" (", "").TrimEnd(')') : culture.EnglishName.Split(' ')[0];
				return Enum.TryParse(name, out SystemLanguage language) ? language : SystemLanguage.Unknown;
			}
		}

		public static void OpenURL(string url) => Console.WriteLine("[Unity] OpenURL " + url);
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime = 0.05f;
	}

	public class YieldInstruction { }

	public class WaitForEndOfFrame : YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForSecondsRealtime : WaitForSeconds
	{
		public WaitForSecondsRealtime(float time) : base(time) { }
	}

	public class HideInInspector : Attribute { }

	// Handed to System.Text.Json, public fields included as Unity's serializer does
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);

		/// <summary>
		/// Public properties are written too, which Unity's JsonUtility leaves out.
		/// </summary>
		public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
	}
}

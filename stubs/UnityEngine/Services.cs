// Stand-in for Unity's services (Unity is not on these machines): PlayerPrefs kept in a JSON file,
// Resources read next to the program, JsonUtility, Application, Debug, Input, Time, Screen,
// Handheld and the attributes the game's code carries.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	/// <summary>
	/// Both bounds are thrown away, unlike Unity's RangeAttribute, which keeps them as min and max.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { }

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		internal static void Open(string path)
		{
			file = path;
			values = File.Exists(path)
				? JObject.Parse(File.ReadAllText(path)).Properties().ToDictionary(p => p.Name, p => p.Value.Type == JTokenType.Integer ? (object)(int)p.Value : (string)p.Value)
				: new Dictionary<string, object>();
		}

		/// <summary>
		/// Every SetInt, SetString and DeleteAll calls this, so the file is rewritten at each
		/// change. Unity writes prefs to disk only on quit or on PlayerPrefs.Save. With no file,
		/// nothing is written.
		/// </summary>
		static void Save() { if (file != null) File.WriteAllText(file, JsonConvert.SerializeObject(values, Formatting.Indented)); }

		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; Save(); }
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; Save(); }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); Save(); }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Sprite : Object { }

	public static class Resources
	{
		/// <summary>
		/// Only a .json file (returned as a TextAsset) or a .png file (returned as a named Sprite
		/// with no image) is looked for, in a Resources folder beside the program. Unity reads from
		/// built assets instead.
		/// </summary>
		public static Object Load(string path)
		{
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (File.Exists(file + ".json")) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ".json") };
			if (File.Exists(file + ".png")) return new Sprite { name = Path.GetFileName(path) };
			return null;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}

	public static class JsonUtility
	{
		/// <summary> Unity's rules: public and [SerializeField] fields only, private parameterless constructors allowed. </summary>
		class FieldsOnly : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type type)
			{
				var fields = new List<MemberInfo>();
				for (var t = type; t != null && t != typeof(object); t = t.BaseType)
					fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))));
				return fields;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				var property = base.CreateProperty(member, memberSerialization);
				// Every chosen field is made readable and writable, readonly ones included, unlike
				// Unity, which does not serialize readonly fields.
				property.Writable = property.Readable = true;
				return property;
			}
		}

		static readonly JsonSerializerSettings settings = new JsonSerializerSettings {
			ContractResolver = new FieldsOnly(),
			ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
		};

		public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }
	}

	public static class Application
	{
		public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }

		/// <summary>
		/// This prints and sets Host.QuitRequested instead of closing the program as Unity does.
		/// </summary>
		public static void Quit()
		{
			Console.WriteLine("quit");
			Host.QuitRequested = true;
		}

		public static string temporaryCachePath
		{
			get { return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "mirror-cache")).FullName; }
		}
	}

	public static class Debug
	{
		public static bool isDebugBuild { get; internal set; }
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("error: " + message); }
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		internal static bool escapeUp;
		/// <summary>
		/// The key argument is ignored: this returns the flag Host.Back sets, whatever key is asked
		/// about.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) { return escapeUp; }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 640;
		public static int height { get; internal set; } = 1136;
		public static float dpi { get; internal set; } = 320;
		public static bool fullScreen { get; set; } = true;
	}

	public enum AndroidActivityIndicatorStyle { Small }

	/// <summary> The phone's activity indicator; nothing to show here. </summary>
	public static class Handheld
	{
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
		public static void StartActivityIndicator() { }
		public static void StopActivityIndicator() { }
	}
}

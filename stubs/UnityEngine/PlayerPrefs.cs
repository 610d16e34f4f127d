// Plain stand-in for the Unity engine: PlayerPrefs, kept in a file (Host.PlayerPrefsPath) that is
// written on every change, so saves outlive a run.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's PlayerPrefs, this stub has no Save, DeleteKey or DeleteAll, and its getters
	/// take no default value.
	/// </summary>
	public static class PlayerPrefs
	{
		// key -> [type, value]; type is "int", "float" or "string".
		static Dictionary<string, string[]> values;
		static readonly JsonSerializerOptions indented = new JsonSerializerOptions { WriteIndented = true };

		internal static void Reload() { values = null; }

		static Dictionary<string, string[]> Values
		{
			get
			{
				if (values == null)
				{
					string path = Host.PlayerPrefsPath;
					values = File.Exists(path)
						? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path))
						: new Dictionary<string, string[]>();
				}
				return values;
			}
		}

		static void Set(string key, string type, string value)
		{
			Values[key] = new[] { type, value };
			File.WriteAllText(Host.PlayerPrefsPath, JsonSerializer.Serialize(values, indented));
		}

		static string Get(string key, string type)
		{
			return Values.TryGetValue(key, out string[] v) && v[0] == type ? v[1] : null;
		}

		public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
		public static int GetInt(string key) { string v = Get(key, "int"); return v == null ? 0 : int.Parse(v, CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture)); }
		public static float GetFloat(string key) { string v = Get(key, "float"); return v == null ? 0 : float.Parse(v, CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Set(key, "string", value ?? ""); }
		public static string GetString(string key) { return Get(key, "string") ?? ""; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
	}
}

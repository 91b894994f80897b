// Stands in for the Unity engine: PlayerPrefs, a real int/float/string store kept in one text file
// (path: PlayerPrefs.FilePath, else $UNITY_PLAYERPREFS, else ./playerprefs.txt).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static string s_FilePath;
		private static string s_LoadedPath;
		private static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

		/// <summary>The store's file; setting it makes the next access load that file.</summary>
		public static string FilePath
		{
			get
			{
				if (s_FilePath != null) return s_FilePath;
				string env = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
				return string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.txt") : env;
			}
			set { s_FilePath = value; }
		}

		private static Dictionary<string, object> Values
		{
			get
			{
				string path = FilePath;
				if (s_LoadedPath == path) return s_Values;
				s_LoadedPath = path;
				s_Values.Clear();
				if (!File.Exists(path)) return s_Values;
				foreach (string line in File.ReadAllLines(path))
				{
					string[] parts = line.Split('\t');
					if (parts.Length != 3) continue;
					string key = Unescape(parts[1]), raw = Unescape(parts[2]);
					switch (parts[0])
					{
						case "i": s_Values[key] = int.Parse(raw, CultureInfo.InvariantCulture); break;
						case "f": s_Values[key] = float.Parse(raw, CultureInfo.InvariantCulture); break;
						case "s": s_Values[key] = raw; break;
					}
				}
				return s_Values;
			}
		}

		/// <summary>
		/// Only this call writes the file, and this stub has no quit hook, whereas Unity's
		/// PlayerPrefs also writes to disk when the application quits.
		/// </summary>
		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string raw = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(raw)).Append('\n');
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(s_LoadedPath));
			Directory.CreateDirectory(dir);
			File.WriteAllText(s_LoadedPath, sb.ToString());
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }

		private static string Escape(string _s)
		{
			return _s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string Unescape(string _s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < _s.Length; i++)
			{
				if (_s[i] != '\\' || i + 1 == _s.Length) { sb.Append(_s[i]); continue; }
				char c = _s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}
}

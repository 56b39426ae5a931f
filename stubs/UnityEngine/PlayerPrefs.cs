// Stands in for UnityEngine.PlayerPrefs: typed key-value store kept in PlayerPrefs.txt in Engine.DataPath, written on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_dictPrefs;

		static string FilePath { get { return Path.Combine(Engine.DataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (s_dictPrefs != null)
					return s_dictPrefs;
				s_dictPrefs = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (string strLine in File.ReadAllLines(FilePath))
					{
						string[] arr = strLine.Split('\t');
						if (arr.Length != 3)
							continue;
						string strValue = Unescape(arr[2]);
						if (arr[0] == "f")
							s_dictPrefs[Unescape(arr[1])] = float.Parse(strValue, CultureInfo.InvariantCulture);
						else
							s_dictPrefs[Unescape(arr[1])] = strValue;
					}
				return s_dictPrefs;
			}
		}

		internal static void Reload()
		{
			s_dictPrefs = null;
		}

		/// <summary>
		/// Called by every Set and by DeleteAll, so each change rewrites the whole file at once;
		/// Unity keeps changes in memory until PlayerPrefs.Save or quitting.
		/// </summary>
		static void Write()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Prefs)
			{
				bool bFloat = kv.Value is float;
				string strValue = bFloat ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : (string)kv.Value;
				sb.Append(bFloat ? "f" : "s").Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(strValue)).Append('\n');
			}
			Directory.CreateDirectory(Engine.DataPath);
			File.WriteAllText(FilePath, sb.ToString());
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 'n' ? '\n' : c == 'r' ? '\r' : c == 't' ? '\t' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}

		public static bool HasKey(string key)
		{
			return Prefs.ContainsKey(key);
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			object o;
			return Prefs.TryGetValue(key, out o) && o is float ? (float)o : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object o;
			return Prefs.TryGetValue(key, out o) && o is string ? (string)o : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Prefs[key] = value;
			Write();
		}

		public static void SetString(string key, string value)
		{
			Prefs[key] = value ?? "";
			Write();
		}

		public static void DeleteAll()
		{
			Prefs.Clear();
			Write();
		}
	}
}

// Stand-in for Prime31's P31Prefs: a second key-value store, kept in the file P31Prefs.txt in persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class P31Prefs
{
	static string filePath { get { return Path.Combine(Application.persistentDataPath, "P31Prefs.txt"); } }

	/// <summary>
	/// Unlike Prime31's P31Prefs, which also stores values, this stub only reads, so values come
	/// only from what the host wrote to the file.
	/// </summary>
	public static float getFloat(string key)
	{
		string strValue;
		float fValue;
		if (read().TryGetValue(key, out strValue) && float.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out fValue)) return fValue;
		return 0f;
	}

	static Dictionary<string, string> read()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		if (!File.Exists(filePath)) return dict;
		foreach (string strLine in File.ReadAllLines(filePath))
		{
			int iTab = strLine.IndexOf('\t');
			if (iTab > 0) dict[strLine.Substring(0, iTab)] = strLine.Substring(iTab + 1);
		}
		return dict;
	}
}

using UnityEngine;
using System.Collections.Generic;
using System.IO;

// a log for release builds: lines are collected and written together to Release.log in persistentDataPath
public static class Release
{
	private static List<string> s_listLines = new List<string>();

	public static void LogNoWrite(string _strLine)
	{
		s_listLines.Add(_strLine);
	}

	public static void Write()
	{
		File.AppendAllText(Path.Combine(Application.persistentDataPath, "Release.log"), string.Join("\n", s_listLines.ToArray()) + "\n");
		s_listLines.Clear();
	}
}

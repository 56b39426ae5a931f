// Stands in for UnityEngine.Application: level loading (done by Engine at the end of the frame), paths, language, OpenURL.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }

		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(Engine.DataPath);
				return Engine.DataPath;
			}
		}

		// the game's assets: env BRABETIA_ASSETS, else the program's folder
		public static string dataPath
		{
			get { return (Engine.Env("BRABETIA_ASSETS") ?? AppContext.BaseDirectory).TrimEnd('/', '\\'); }
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				SystemLanguage language;
				return Enum.TryParse(Engine.Env("BRABETIA_LANGUAGE"), true, out language) ? language : SystemLanguage.English;
			}
		}

		public static void LoadLevel(string name)
		{
			Engine.QueueLoad(name, false);
		}

		public static void LoadLevelAdditive(string name)
		{
			Engine.QueueLoad(name, true);
		}

		public static void OpenURL(string url)
		{
			Engine.OpenedUrls.Add(url);
			Debug.Log("OpenURL " + url);
		}
	}
}

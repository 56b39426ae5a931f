// Stands in for UnityEngine.Resources and TextAsset: assets read from the "Resources" folders under Application.dataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> s_dictAdded = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object> s_dictFiles = new Dictionary<string, Object>();
		static readonly string[] s_arrTextExt = { ".txt", ".xml", ".bytes", ".json" };
		static string s_strRoot;
		static string[] s_arrFolders;

		internal static void Clear()
		{
			s_dictAdded.Clear();
			s_dictFiles.Clear();
			s_strRoot = null;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		/// <summary>
		/// Of Unity's folder-based lookups, only text and images are covered: they are read
		/// straight from disk under Application.dataPath.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object obj;
			if (s_dictAdded.TryGetValue(path, out obj))
			{
				if (obj is GameObject && typeof(Component).IsAssignableFrom(systemTypeInstance))
					return ((GameObject)obj).GetComponent(systemTypeInstance);
				return systemTypeInstance.IsInstanceOfType(obj) ? obj : null;
			}
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				foreach (string strExt in s_arrTextExt)
					if ((obj = FromFile(path, strExt, false)) != null)
						return obj;
			if (systemTypeInstance.IsAssignableFrom(typeof(Texture2D)))
				return FromFile(path, ".png", true);
			return null;
		}

		static Object FromFile(string path, string strExt, bool bImage)
		{
			string strRoot = Application.dataPath;
			if (s_strRoot != strRoot)
			{
				s_strRoot = strRoot;
				EnumerationOptions options = new EnumerationOptions { RecurseSubdirectories = true, IgnoreInaccessible = true };
				s_arrFolders = Directory.Exists(strRoot) ? Directory.GetDirectories(strRoot, "Resources", options) : new string[0];
				Array.Sort(s_arrFolders, StringComparer.Ordinal);
			}
			foreach (string strFolder in s_arrFolders)
			{
				string strFile = Path.Combine(strFolder, path + strExt);
				if (!File.Exists(strFile))
					continue;
				Object obj;
				if (s_dictFiles.TryGetValue(strFile, out obj))
					return obj;
				byte[] arrBytes = File.ReadAllBytes(strFile);
				if (bImage)
				{
					Texture2D tex = new Texture2D(2, 2);
					tex.LoadImage(arrBytes);
					obj = tex;
				}
				else
				{
					TextAsset text = new TextAsset();
					text.text = new StreamReader(new MemoryStream(arrBytes), Encoding.UTF8, true).ReadToEnd();
					obj = text;
				}
				obj.name = Path.GetFileName(path);
				s_dictFiles[strFile] = obj;
				return obj;
			}
			return null;
		}

		/// <summary>
		/// This stub unloads nothing and returns void, while Unity frees unreferenced assets and
		/// returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets()
		{
		}
	}

	/// <summary>
	/// This TextAsset has only text, while Unity's TextAsset also exposes the raw bytes.
	/// </summary>
	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}
}

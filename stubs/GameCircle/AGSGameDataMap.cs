// Stand-in for Amazon GameCircle's AGSGameDataMap: the developer strings of Whispersync, each with a local and a cloud value, read from and written to the file on every use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class AGSGameDataMap
{
	public AGSSyncableDeveloperString getDeveloperString(string name)
	{
		return new AGSSyncableDeveloperString(name);
	}

	public HashSet<string> getDeveloperStringKeys()
	{
		Store store = Store.Read();
		HashSet<string> setKeys = new HashSet<string>(store.local.Keys);
		setKeys.UnionWith(store.cloud.Keys);
		return setKeys;
	}

	// the file: one line per key: key, local value, cloud value (base64, "-" when unset)
	internal class Store
	{
		public Dictionary<string, string> local = new Dictionary<string, string>();
		public Dictionary<string, string> cloud = new Dictionary<string, string>();

		static string filePath { get { return Path.Combine(Application.persistentDataPath, "GameCircle", "whispersync.txt"); } }

		public static Store Read()
		{
			Store store = new Store();
			if (!File.Exists(filePath)) return store;
			foreach (string strLine in File.ReadAllLines(filePath))
			{
				string[] arParts = strLine.Split('\t');
				if (arParts.Length != 3) continue;
				if (arParts[1] != "-") store.local[arParts[0]] = decode(arParts[1]);
				if (arParts[2] != "-") store.cloud[arParts[0]] = decode(arParts[2]);
			}
			return store;
		}

		public void Write()
		{
			HashSet<string> setKeys = new HashSet<string>(local.Keys);
			setKeys.UnionWith(cloud.Keys);
			List<string> listLines = new List<string>();
			foreach (string strKey in setKeys)
			{
				string strLocal, strCloud;
				local.TryGetValue(strKey, out strLocal);
				cloud.TryGetValue(strKey, out strCloud);
				listLines.Add(strKey + "\t" + encode(strLocal) + "\t" + encode(strCloud));
			}
			Directory.CreateDirectory(Path.GetDirectoryName(filePath));
			File.WriteAllLines(filePath, listLines);
		}

		static string encode(string str)
		{
			return str == null ? "-" : Convert.ToBase64String(Encoding.UTF8.GetBytes(str));
		}

		static string decode(string str)
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(str));
		}
	}
}

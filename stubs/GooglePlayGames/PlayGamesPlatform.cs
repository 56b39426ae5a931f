// Stand-in for Google Play Games for Unity's PlayGamesPlatform: signs a local user in and keeps each cloud slot's bytes in a file under persistentDataPath.
using System.Collections.Generic;
using System.IO;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		static PlayGamesPlatform s_instance;
		public static bool DebugLogEnabled = false;

		// the bytes this instance last loaded or wrote, per slot file
		Dictionary<string, byte[]> m_dictKnown = new Dictionary<string, byte[]>();

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (s_instance == null) s_instance = new PlayGamesPlatform();
				return s_instance;
			}
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			log("activated");
			return Instance;
		}

		// where the "cloud" keeps a slot; a host may write there to play another device
		public static string SlotPath(int slot)
		{
			return Path.Combine(Application.persistentDataPath, "GooglePlayGames", "slot" + slot + ".bin");
		}

		// an empty slot loads unsuccessfully, so that the caller falls back to its local data; the answer comes on the next frame
		public void LoadState(int slot, OnStateLoadedListener listener)
		{
			DeviceAnswer.onNextFrame("LoadState", () => load(slot, listener));
		}

		void load(int slot, OnStateLoadedListener listener)
		{
			string strPath = SlotPath(slot);
			byte[] data = File.Exists(strPath) ? File.ReadAllBytes(strPath) : null;
			m_dictKnown[strPath] = data;
			log("LoadState " + slot + ": " + (data == null ? "no data" : data.Length + " bytes"));
			listener.OnStateLoaded(data != null, slot, data);
		}

		// bytes in the slot that this instance neither loaded nor wrote are a conflict the listener resolves; the answer comes on the next frame
		public void UpdateState(int slot, byte[] data, OnStateLoadedListener listener)
		{
			DeviceAnswer.onNextFrame("UpdateState", () => update(slot, data, listener));
		}

		void update(int slot, byte[] data, OnStateLoadedListener listener)
		{
			string strPath = SlotPath(slot);
			byte[] dataServer = File.Exists(strPath) ? File.ReadAllBytes(strPath) : null;
			byte[] dataKnown;
			m_dictKnown.TryGetValue(strPath, out dataKnown);
			byte[] dataResolved = data;
			if (dataServer != null && !same(dataServer, dataKnown) && !same(dataServer, data))
			{
				log("UpdateState " + slot + ": conflict");
				dataResolved = listener.OnStateConflict(slot, data, dataServer);
				if (dataResolved == null) dataResolved = data;
			}
			Directory.CreateDirectory(Path.GetDirectoryName(strPath));
			File.WriteAllBytes(strPath, dataResolved);
			m_dictKnown[strPath] = dataResolved;
			log("UpdateState " + slot + ": saved " + dataResolved.Length + " bytes");
			listener.OnStateSaved(true, slot);
		}

		static bool same(byte[] a, byte[] b)
		{
			if (a == null || b == null) return a == b;
			if (a.Length != b.Length) return false;
			for (int i = 0; i < a.Length; ++i)
			{
				if (a[i] != b[i]) return false;
			}
			return true;
		}

		static void log(string strMessage)
		{
			if (DebugLogEnabled) Debug.Log("[Play Games Plugin] " + strMessage);
		}
	}
}

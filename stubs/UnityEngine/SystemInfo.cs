// Stands in for UnityEngine.SystemInfo: a stable device id (env BRABETIA_DEVICE_ID, else kept in DeviceId.txt in Engine.DataPath).
using System;
using System.IO;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				string strId = Engine.Env("BRABETIA_DEVICE_ID");
				if (strId != null)
					return strId;
				string strFile = Path.Combine(Application.persistentDataPath, "DeviceId.txt");
				if (File.Exists(strFile))
					return File.ReadAllText(strFile).Trim();
				strId = Guid.NewGuid().ToString("N");
				File.WriteAllText(strFile, strId);
				return strId;
			}
		}
	}
}

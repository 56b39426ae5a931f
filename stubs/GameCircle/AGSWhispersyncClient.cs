// Stand-in for Amazon GameCircle's AGSWhispersyncClient: Whispersync's game data kept in GameCircle/whispersync.txt under persistentDataPath; the host plays the cloud.
using System;

public static class AGSWhispersyncClient
{
	public static string failReason;
	/// <summary>
	/// Only OnNewCloudDataEvent is ever raised in this stub; GameCircle also raises the other
	/// events on sync results.
	/// </summary>
	public static event Action OnSyncFailedEvent;
	public static event Action OnDataUploadedToCloudEvent;
	public static event Action OnNewCloudDataEvent;
	public static event Action OnFirstSynchronizeEvent;

	public static AGSGameDataMap GetGameData()
	{
		return new AGSGameDataMap();
	}

	// host: another device put this value into the cloud; a string set here too is now in conflict, an unset one takes it
	public static void SimulateCloudValue(string key, string value)
	{
		AGSGameDataMap.Store store = AGSGameDataMap.Store.Read();
		store.cloud[key] = value;
		if (!store.local.ContainsKey(key)) store.local[key] = value;
		store.Write();
		if (OnNewCloudDataEvent != null) OnNewCloudDataEvent();
	}
}

// Stand-in for Amazon GameCircle's AGSSyncableDeveloperString: one Whispersync string with its local and cloud value.
using System;

public class AGSSyncableDeveloperString : IDisposable
{
	string m_strKey;

	public AGSSyncableDeveloperString(string key)
	{
		m_strKey = key;
	}

	public bool isSet()
	{
		AGSGameDataMap.Store store = AGSGameDataMap.Store.Read();
		return store.local.ContainsKey(m_strKey) || store.cloud.ContainsKey(m_strKey);
	}

	public bool inConflict()
	{
		return inConflict(AGSGameDataMap.Store.Read());
	}

	public string getValue()
	{
		string strValue;
		AGSGameDataMap.Store.Read().local.TryGetValue(m_strKey, out strValue);
		return strValue;
	}

	public string getCloudValue()
	{
		string strValue;
		AGSGameDataMap.Store.Read().cloud.TryGetValue(m_strKey, out strValue);
		return strValue;
	}

	// stores the local value; it is uploaded unless the string is in conflict
	public void setValue(string value)
	{
		AGSGameDataMap.Store store = AGSGameDataMap.Store.Read();
		bool bConflict = inConflict(store);
		store.local[m_strKey] = value;
		if (!bConflict) store.cloud[m_strKey] = value;
		store.Write();
	}

	// the local value wins: it goes to the cloud
	public void markAsResolved()
	{
		AGSGameDataMap.Store store = AGSGameDataMap.Store.Read();
		string strLocal;
		if (store.local.TryGetValue(m_strKey, out strLocal)) store.cloud[m_strKey] = strLocal;
		else store.cloud.Remove(m_strKey);
		store.Write();
	}

	public void Dispose()
	{
	}

	bool inConflict(AGSGameDataMap.Store store)
	{
		string strLocal, strCloud;
		bool bLocal = store.local.TryGetValue(m_strKey, out strLocal);
		bool bCloud = store.cloud.TryGetValue(m_strKey, out strCloud);
		return bLocal && bCloud && strLocal != strCloud;
	}
}

/*
 * Stores serializable objects as XML strings under named keys in a synced cloud game-data map, and
 * falls back to local SaveLoad files when the service is not ready or the cloud value is missing.
 * The map handle is fetched lazily and subscribes the event handlers on first success; new or
 * first-synced cloud data for the PlayerProfile key is conflict-resolved and passed to
 * PlayerProfile.pasteData. Save writes to the cloud, Load reads a value and hands it to a
 * callback, and MergeAndSave chains Load into a merge that writes locally and, when needed, back
 * to the cloud. Keys saved with override skip their next merge and keep the local value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;
public static class GameCircleSaveLoad {
 
    /// <summary>
    /// Cached map handle; it stays null until the service returns one, so the getter retries on
    /// each access until then.
    /// </summary>
    private static AGSGameDataMap s_gameData = null;
    //merge or not to merge
    private static List<string> m_liStrOverride = new List<string>() {
        
    };
    /**
     * Create References to AGSGameDataMap
     **/
    private static AGSGameDataMap gameData
    {
        get
        {
            if (s_gameData == null)
            {
                s_gameData = AGSWhispersyncClient.GetGameData();
                // Handlers are subscribed only once a map is obtained, and because s_gameData is
                // cached from then on, this block runs once.
                if (s_gameData != null) {
                    AGSWhispersyncClient.OnSyncFailedEvent += new System.Action(synchFailCallback);
                    AGSWhispersyncClient.OnDataUploadedToCloudEvent += new System.Action(uploadedToCloud);
                    AGSWhispersyncClient.OnNewCloudDataEvent += new System.Action(onNewCloudData);
                    AGSWhispersyncClient.OnFirstSynchronizeEvent += new System.Action(synchronizeSession);
                }
            }
            return s_gameData;
        }
    }

    //synch fail
    private static void synchFailCallback()
    {
        Debug.Log("===== Sync Failed! Error: " + AGSWhispersyncClient.failReason + "=====");
    }
    //upload to cloud
    private static void uploadedToCloud()
    {
        Debug.Log("===== Uploaded Data To Cloud! =====");
    }
    //get new data
    private static void onNewCloudData()
    {
        // Only the PlayerProfile key is reconciled when new cloud data arrives.
        mergeLocalAndCloud<SaveDataPlayer>("PlayerProfile", PlayerProfile.pasteData);
    }
    //first synchronization
    private static void synchronizeSession()
    {
        mergeLocalAndCloud<SaveDataPlayer>("PlayerProfile", PlayerProfile.pasteData);
    }
    

    //--
    /**
     * serializes data and uploads to cloud
     **/
	public static void Save<T>(T _saveData, string _strFileName, bool _bOverride = false)
	{
        // Without a ready service, nothing is written and the call only logs.
        if (AGSClient.IsServiceReady())
        {
            AGSSyncableDeveloperString sharedString = gameData.getDeveloperString(_strFileName); //local saved data
            string strSerOut = serializeToString<T>(_saveData);//serialize data

            Debug.Log("===== Set Cloud Value =====");
            Debug.Log(strSerOut);

            sharedString.setValue(strSerOut); //set values to upload to cloud
            if (_bOverride)
            {
                // Marking the key resolved and recording it makes mergeLocalAndCloud keep this
                // value on its next conflict instead of merging; saving the same key twice with
                // override records it twice.
                sharedString.markAsResolved();
                m_liStrOverride.Add(_strFileName);
            }
            // The handle is disposed right after writing, so each Save fetches a fresh one.
            sharedString.Dispose();
        }
        else
        {
            Debug.Log("===== Trying To Save To Cloud, But Service Is Not Ready =====");
        }
	}

    //READING STUFF
    /**
     * load from cloud, or from local if cloud data is missing
     **/
	public static void Load<T>(string _strFileName, DelegatePostLoad<T> _delPostLoad)
	{
        // Every path assigns val, so the callback always runs, synchronously, before Load returns.
        T val;

        
        if (AGSClient.IsServiceReady()){
            // The key listing is used only for the log.
            string[] strs = new string[gameData.getDeveloperStringKeys().Count];
            gameData.getDeveloperStringKeys().CopyTo(strs);
            string str = "===== Cloud Contains Keys: ";
            for (int i = 0; i < strs.Length; i++)
            {
                str += strs[i] + ",";
            }
            Debug.Log(str + " =====");
            using (AGSSyncableDeveloperString developerString = gameData.getDeveloperString(_strFileName))
            {
                // A key that was never written to the cloud loads from the local file of the same
                // name.
                if (!developerString.isSet())
                {
                    Debug.Log("===== Cloud Data not set! Loading from Local =====");
                    val = SaveLoad.Load<T>(_strFileName);
                }
                else
                {
                    string strSerIn = developerString.getCloudValue();
                    // An empty string and the literal text Null both count as missing cloud data.
                    if (string.IsNullOrEmpty(strSerIn) || strSerIn == "Null")
                    {
                        Debug.Log("===== Cloud Data is empty! Loading from Local =====");
                        Debug.Log("===== Cloud Data Content: \"" + strSerIn + "\"=====");
                        val = SaveLoad.Load<T>(_strFileName);
                    }
                    else
                    {
                        Debug.Log(strSerIn);
                        StringReader reader = new StringReader(strSerIn);
                        XmlSerializer serializer = new XmlSerializer(typeof(T));
                        val = deserializeFromString<T>(strSerIn);
                    }
                }
            }
        } else {
            Debug.Log("===== Service Not Ready! Loading From Local =====");
            val = SaveLoad.Load<T>(_strFileName);
        }
        _delPostLoad(val);
	}

    /// <summary>
    /// Does any work only while the key is both set and in conflict; otherwise it just disposes the
    /// handle.
    /// </summary>
    private static void mergeLocalAndCloud<T>(string _strName, DelAfterMerge<T> _delAfterMerge) where T : class
    {
        bool bDontMerge = m_liStrOverride.Contains(_strName);
        AGSSyncableDeveloperString sharedString = gameData.getDeveloperString(_strName);
        if ((sharedString.isSet()) && (sharedString.inConflict()))
        {
            T localProfile = deserializeFromString<T>(sharedString.getValue());
            T cloudProfile = deserializeFromString<T>(sharedString.getCloudValue());

            // Local wins by default: if the key was saved with override, or the local object is
            // not IMergeable, the local value is written back unchanged.
            T mergedProfile = localProfile;
            if (bDontMerge)
            {
                m_liStrOverride.Remove(_strName);
            }
            else
            {
                IMergeable<T> mergedataOnBack = localProfile as IMergeable<T>;
                if (mergedataOnBack != null)
                {
                    bool bDoesNothing = false;
                    // The flag that mergeData returns is ignored here, because the result is
                    // always written back.
                    mergedProfile = mergedataOnBack.mergeData(cloudProfile, ref bDoesNothing);
                }
                
            }
            // The merged value is written, the conflict is cleared, and the value is then handed
            // to the callback, which for PlayerProfile pastes it into the live profile.
            sharedString.setValue(serializeToString<T>(mergedProfile));
            sharedString.markAsResolved();
            _delAfterMerge(mergedProfile);
            
        }
        sharedString.Dispose();
    }

    static private T deserializeFromString<T>(string _strData)
    {
        StringReader reader = new StringReader(_strData);
        XmlSerializer deserializer = new XmlSerializer(typeof(T));
        XmlReaderSettings settings = new XmlReaderSettings();
        // A document containing a DTD throws instead of being parsed, and no external resources
        // are resolved.
        settings.ProhibitDtd = true;
        settings.XmlResolver = null;
        using (XmlReader xmlReader = XmlReader.Create(reader, settings))
        {
            return (T)deserializer.Deserialize(xmlReader);
        }
    }

    //SERIALIZATION HACKS
    static private string serializeToString<T>(T data)
    {
        // Produces a full XML document string for T, which deserializeFromString reads back.
        StringWriter stringWriter = new StringWriter();
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        serializer.Serialize(stringWriter, data);
        
        return stringWriter.ToString();
    }

    //merges local data with cloud data and saves the result
	public static void MergeAndSave<T>(T _localData, string _strFileName, DelAfterMerge<T> _delAfterMerge = null, bool _bForceSync = false)
	{
        // The helper does all of its work inside its constructor, because Load calls back
        // synchronously, so the instance does not need to be kept.
        new MergeHelper<T>(_localData, _strFileName, _bForceSync, _delAfterMerge);
	}

    public delegate void DelegatePostLoad<T>(T _loadedData);
    public delegate void DelAfterMerge<T>(T _mergedData);


    //this one is used to surely put a file in cloud and overriding it in the local file
    public class MergeHelper<T>
    {
        private T m_localData;
        private string m_strName;
        private bool m_bForceSync;
        private DelAfterMerge<T> m_delAfterMerge;

        public MergeHelper(T _localData, string _strName, bool _bForceSync, DelAfterMerge<T> _delAfterMerge)
        {
            m_strName = _strName;
            m_bForceSync = _bForceSync;
            m_delAfterMerge = _delAfterMerge;
            m_localData = _localData;
            // Load supplies the cloud value, or the local file when the cloud is unavailable or
            // empty, as _cloudData.
            Load<T>(_strName, mergeAndSave);
        }
        
        private void mergeAndSave(T _cloudData)
        {
            T mergedData;
            IMergeable<T> mergedataOnBack = (m_localData as IMergeable<T>);
            bool bDoReload = false;

            if(mergedataOnBack != null){
                // When mergeData sets bDoReload to true, the merged result is pushed back to the
                // cloud below.
                mergedData = mergedataOnBack.mergeData(_cloudData, ref bDoReload);
            }
            else
            {
                Debug.Log("???????????LOCAL DATA IS NULL???????????");
                // Without a mergeable local object, a fresh T supplies default data as the result,
                // and the loaded value is discarded.
                mergedataOnBack = (Activator.CreateInstance<T>() as IMergeable<T>);
                mergedData = mergedataOnBack.getDefaultData();
                //RESTORE DEFAULT PLAYER PROFILE
            }

            if ((bDoReload) || (m_bForceSync))
            {
                // The cloud copy is written without override, so a later conflict on this key is
                // merged normally.
                Save<T>(mergedData, m_strName, false);
            }

            Debug.Log("=====Save the File Localy=====");
            // The local file is always overwritten with the result, whether or not the cloud was
            // updated.
            SaveLoad.Save<T>(mergedData, m_strName, true);

            if (m_delAfterMerge != null)
            {
                m_delAfterMerge(mergedData);
            }
        }
    }

    public static void SaveCloudToLocalFile<T>(string _strSaveName, string _strFileName)
    {
        new CloudToLocalHelper<T>(_strSaveName, _strFileName);
    }

    /// <summary>
    /// Copies whatever Load returns for one key into a local file under a different name.
    /// </summary>
    private class CloudToLocalHelper<T>
    {
        private string m_strFileName;

        public CloudToLocalHelper(string _strName, string _strFileName)
        {
            m_strFileName = _strFileName;

            Debug.Log("=====Copy Cloud Data to Local File=====");
            Load<T>(_strName, saveToFile);
        }

        private void saveToFile(T _cloudData)
        {
            SaveLoad.Save<T>(_cloudData, m_strFileName, true);
        }
    }

    /// <summary>
    /// Overwrites the key with the given data and marks it to win the next conflict; nothing is
    /// actually removed.
    /// </summary>
    public static void Delete<T>(T _newData, string _strFileName)
    {
        Save<T>(_newData, _strFileName, true);
    }
}

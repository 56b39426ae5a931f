/*
 * Saves and loads XML-serialized data in Google Play Games cloud slots, turning a file name into a
 * slot index through GPGSSaveSlots. Load and Save each create a StateListener that registers
 * itself with GPGSAcitvityManager when constructed and unregisters when the cloud answers, so
 * bActive stays true while a request is pending. A failed load falls back to the local file, and
 * every save also writes locally. A slot conflict is resolved by merging SaveDataPlayer data
 * through MergeHelper. MergeSave chains a cloud load into a merge with the in-memory profile and
 * an optional re-save.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;
using System.Xml.Serialization;

public static class GPGSSaveLoad {
	public delegate void LoadCallback<T>( T _loadedData );
	public static void Load<T>( string _strName, LoadCallback<T> _loadCallback ) where T : class {
		// An unknown name logs an error and yields -1.
		int iSlot = iSlotFromName( _strName );
		
		StateListener<T> stateListener = new StateListener<T>( _strName,  _loadCallback );
		
		((GooglePlayGames.PlayGamesPlatform)Social.Active).LoadState( iSlot, stateListener );
	}
	
	/// <summary>
	/// With _bNoMerge true, a slot conflict keeps the local bytes unchanged.
	/// </summary>
	public static void Save<T>( T savedData, string _strName, bool _bNoMerge = false ) where T : class {
		StateListener<T> stateListener = new StateListener<T>( _strName, _bNoMerge );
		byte[] arByteSavedData = StateListener<T>.toArByte( savedData );
		int iSlot = iSlotFromName( _strName );
		
		((GooglePlayGames.PlayGamesPlatform)Social.Active).UpdateState( iSlot, arByteSavedData, stateListener );
		
		SaveLoad.Save<T>( savedData, _strName, true ); //also save to local file
	}
	
	public static void MergeAndSave<T>( T _localData, string _strName, bool _bUpdate) where T : class {
		new MergeSave<T>( _localData, _strName, _bUpdate );
	}
	
	public static void Delete<T>( T _localData, string _strName ) where T : class {
	//set to default data. In other words, for SaveDataPlayer Overwrite all stars and everything else
		Save<T>( _localData, _strName, true );
	}
	
	private static int iSlotFromName( string _strName ) {
		// Returns the first slot whose file name matches exactly.
		for( int i = 0; i < GPGSSaveSlots.s_arSaveSlots.Length; ++i ) {
			if( _strName == GPGSSaveSlots.s_arSaveSlots[i].m_strFileName ) {
				return i;
			}
		}
		
		Debug.LogError( "GPGSSaveSlots.cs does not contain " + _strName + "! You need to add it via /SaveGame/GPGS Slots to use it with GPGS saving" );
		return -1;
	}
	
	/// <summary>
	/// Used both as the load and the save callback.
	/// </summary>
	private class StateListener<T> : GooglePlayGames.BasicApi.OnStateLoadedListener, IGPGSActivity where T : class {

		public StateListener( string _strFilename, bool _bNoMerge = false ) {
			m_strFilename = _strFilename;
			m_bNoMerge = _bNoMerge;
			
			// Registration happens on construction; OnStateLoaded or OnStateSaved removes it
			// again, and until one arrives bActive stays true.
			this.start();
		}
		
		public StateListener( string _strFilename, LoadCallback<T> _loadCallback ) 
		: this( _strFilename, false ) {
			m_loadCallback = _loadCallback;
		}
		
		private LoadCallback<T> m_loadCallback;
		
		string m_strFilename;
		bool m_bNoMerge;

		#region implemented abstract members of OnStateLoadedListener
		public void OnStateLoaded( bool _bSuccess, int _iSlot, byte[] _arByteLoaded ) {
			T loadedInstance;
			if( _bSuccess ) {
				loadedInstance = fromArByte( _arByteLoaded );
			}
			else {
				// On failure the callback still gets data, read from the local file of the same
				// name.
				loadedInstance = SaveLoad.Load<T>( m_strFilename );
			}
			
			// The callback runs before finish, so bActive still reports true inside it.
			m_loadCallback( loadedInstance );
			this.finish();
		}
		
		/// <summary>
		/// The returned bytes become the resolved slot contents.
		/// </summary>
		public byte[] OnStateConflict( int _iSlot, byte[] _arByteLocal, byte[] _arByteServer ) {
			if( m_bNoMerge ) { //simply overwrite cloud save
				return _arByteLocal;
			}
			
			// Local bytes are the default, kept when nothing differed or when T is not
			// SaveDataPlayer.
			byte[] arByteTmp = _arByteLocal;
			//insert Type check here for different merge of ISaveData
			//	then convert to specific SaveData type, merge and convert back to T
			if( typeof( T ) == typeof( SaveDataPlayer ) ) {
				SaveDataPlayer saveDataPlayerLocal = fromArByte( _arByteLocal ) as SaveDataPlayer;
				SaveDataPlayer saveDataPlayerCloud = fromArByte( _arByteServer ) as SaveDataPlayer;
				bool bMerged = false;
				SaveDataPlayer saveDataPlayerMerged = MergeHelper.getMergedSaveDataPlayer( saveDataPlayerLocal, 
												    saveDataPlayerCloud, ref bMerged );
				if( bMerged ) {
					// A differing merge also replaces the in-memory profile and the local
					// "PlayerProfile" file, whatever m_strFilename is.
					PlayerProfile.pasteData( saveDataPlayerMerged );
					SaveLoad.Save<SaveDataPlayer>( saveDataPlayerMerged, "PlayerProfile", true );
				}
				
				//save to cloud only if merged store is different
				if( bMerged ) {
					arByteTmp = toArByte( saveDataPlayerMerged as T );
				}
			}
			else {
				Debug.LogWarning( "StateConflict! NOT IMPLEMENTED!" );
			}
			
			return arByteTmp;
		}
		#endregion
		
		private static T fromArByte( byte[] _arByte ) {
			T loadedData = null;
			MemoryStream memoryStreamLoadedProfile = new MemoryStream( _arByte );
			XmlSerializer serializerLoadedProfile = new XmlSerializer( typeof(T) );
			XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
			// A null resolver stops the reader from fetching external resources such as DTDs.
			xmlReaderSettings.XmlResolver = null;
			XmlReader xmlReaderLoadedProfile = XmlReader.Create( memoryStreamLoadedProfile, xmlReaderSettings );
			loadedData = (T)serializerLoadedProfile.Deserialize( xmlReaderLoadedProfile );
			
			return loadedData;
        }
		
		/// <summary>
		/// Produces the bytes that Save uploads and that fromArByte reads back.
		/// </summary>
		public static byte[] toArByte( T _data ) {
			byte[] sData = null;
			MemoryStream memoryStream = new MemoryStream();
			XmlSerializer serializer = new XmlSerializer( typeof( T ) );
			serializer.Serialize( memoryStream, _data );
			
			sData = memoryStream.ToArray();
			Debug.Log("Converted to Byte Array of Length:"+sData.Length);
			return sData;
		}

		#region implemented abstract members of OnStateSavedListener
		/// <summary>
		/// Success is not checked; the listener only unregisters.
		/// </summary>
		public void OnStateSaved (bool _bSuccess, int _iSlot) {
			this.finish();
		}
		#endregion

	}

	/// <summary>
	/// Merges the cloud data with specified data local and calls SaveGame with specified _bUpdate if specified.
	/// </summary>
	private class MergeSave<T> : IGPGSActivity where T : class {

		public MergeSave( T _localData, string _strName, bool _bUpdate ) {
			// Registered before the load starts, so bActive is already true when Load runs.
			this.start();
			
			m_strName = _strName;
			m_bUpdate = _bUpdate;
			
			GPGSSaveLoad.Load<T>( _strName, mergeAndSave );
		}
		
		string m_strName;
		bool m_bUpdate;
				
		/// <summary>
		/// Merges the cloud data with specified data local and calls SaveGame with specified _bUpdate if specified.
		/// </summary>
		/// <param name='_saveDataCloud'>
		/// The loaded cloud data.
		/// </param>
		void mergeAndSave( T _saveDataCloud ) {
			// Merges against a fresh copy of the in-memory profile taken when the cloud answer
			// arrives.
			SaveDataPlayer saveDataCurrentLocal = PlayerProfile.copyData();
			bool bMerged = false;
			// When T is not SaveDataPlayer the cast yields null, and MergeHelper returns the local
			// copy unchanged.
			SaveDataPlayer mergedSaveDataPlayer = MergeHelper.getMergedSaveDataPlayer( saveDataCurrentLocal, _saveDataCloud as SaveDataPlayer, ref bMerged );
			
			PlayerProfile.pasteData( mergedSaveDataPlayer );
			
			// Uploads only if the data differed or an update was requested; e.g. identical data
			// with _bUpdate false sends nothing.
			if( bMerged || m_bUpdate ) {
				GPGSSaveLoad.Save<SaveDataPlayer>( mergedSaveDataPlayer, m_strName, false );
			}
			
			this.finish();
		}
		
	}
}

/// <summary>
/// Pairs a data type with a file name; its position in s_arSaveSlots is its cloud slot number.
/// </summary>
[Serializable]
public class GPGSSaveSlot {
	public Type m_dataType = typeof(ISaveData);
	public string m_strFileName = "SaveData";
	
	public GPGSSaveSlot() { }
	public GPGSSaveSlot( Type _dataType, string _strFileName) { m_dataType = _dataType; m_strFileName = _strFileName; }
}

public static class GPGSSaveSlots {
	/// <summary>
	/// Order defines slot numbers: "PlayerProfile" is slot 0, and reordering changes which cloud
	/// slot a name uses.
	/// </summary>
	public static GPGSSaveSlot[] s_arSaveSlots = new GPGSSaveSlot[] {
		new GPGSSaveSlot( typeof( SaveDataPlayer ), //data type
				  "PlayerProfile" //file name
				  )
	};
}

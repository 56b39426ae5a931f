/*
 * Writes and reads save files as XML under Application.persistentDataPath, each named by a key
 * plus the .sav extension. Save serializes into a temporary file and only then replaces the target
 * file. Load returns the type's default value when no file exists. VersionDeserializationBinder
 * resolves serialized type names against the running assembly.
 */
using UnityEngine;

using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;



public static class SaveLoad
{
	
	public const string c_strFileExtension = ".sav";
	
	/// <summary>
	/// With no arguments or null, deletes every .sav file; otherwise makes one pass per extension,
	/// so DeleteAll(".sav", ".tmp") also removes temp files left by an interrupted Save. Only the
	/// top level of persistentDataPath is searched.
	/// </summary>
	public static void DeleteAll(params string[] strExtensions)
	{
		if(strExtensions == null || strExtensions.Length == 0)
			strExtensions = new string[]{c_strFileExtension};
		
		for (int i = 0; i < strExtensions.Length; i++) 
		{
			string[] filePaths = Directory.GetFiles(Application.persistentDataPath, "*" + strExtensions[i]);
			foreach(var item in filePaths)
			   File.Delete(item);
		}
	}
	
	/// <summary>
	/// Example: "player" gives persistentDataPath + "/player.sav"; the extension is appended here,
	/// so callers pass the bare name.
	/// </summary>
	public static string strPathForFile(string _strFile)
	{
		return Application.persistentDataPath + "/" + _strFile + c_strFileExtension;
	}
	
	
	public static void SaveCloud<Type>(Type saveData, string fileName)
	{
	}

	public static void Save<Type>(Type savedData, string fileName, bool _bSaveCloud = true) 
	{
		Stream stream = null;
		
		try
		{
			string strPath = strPathForFile(fileName);
			// written beside the old file first, so that a failed save keeps the old one
			string strTempPath = strPath + ".tmp";
			
			stream = new FileStream(strTempPath, FileMode.Create, FileAccess.Write);
			
			if(stream != null)
			{
				XmlSerializer serializer = new XmlSerializer(typeof(Type));
				serializer.Serialize(stream, savedData);
				Debug.Log(fileName + " saved");
			}
			// Closed before the move so the finished file is flushed and its handle released.
			stream.Close();
			
			// File.Move fails if the destination exists, so the old file is deleted first; a
			// failure between delete and move leaves only the .tmp file.
			if(File.Exists(strPath))
				File.Delete(strPath);
			File.Move(strTempPath, strPath);
		}
		catch(System.Exception)
		{
			// The temp stream is closed before rethrowing; the old .sav stays as it was unless the
			// delete had already run.
			if(stream != null)
				stream.Close();
			
		    throw;
		}
	
		// Runs only after the local file has been put in place.
		if(_bSaveCloud)
			SaveCloud<Type>(savedData, fileName);
	}
	
	/// <summary>
	/// Extension method whose receiver is the destination: dest.CopyStream(src) copies src into
	/// dest in 32 KB chunks until Read returns 0. Neither stream is closed or rewound.
	/// </summary>
	public static void CopyStream(this Stream output,Stream input)
	{
	    byte [] buffer = new byte [32768];
	    int read;
	    while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
	    {
	        output.Write(buffer, 0, read);
	    }
	}
	
	public static Type LoadCloud<Type>(string fileName) 
	{
		return default(Type); // no data saved yet, give you a blank save game
	}
	
	
	public static Type LoadPreferCloud<Type>(string fileName) 
	{
			return Load<Type>(fileName);
	}
	
	/// <summary>
	/// Returns default(Type), null for reference types, when the file is missing; a deserialization
	/// error closes the stream and rethrows instead of returning a blank save.
	/// </summary>
	public static Type Load<Type>(string fileName) 
	{

		string strPath = strPathForFile(fileName);
		
		Stream stream = null;
		if(File.Exists(strPath))
		{
			Debug.Log(strPath);
			Debug.Log("Open");
			stream = File.OpenRead(strPath);
			Debug.Log("File opened");
			if(stream != null && stream.CanRead)
			{
				Type savedData = default(Type);
				XmlSerializer deserializer = new XmlSerializer(typeof(Type));
				Debug.Log("Deserialize");
				try
				{
					savedData= (Type)deserializer.Deserialize(stream);
				}
				catch
				{
					stream.Close();
					throw;
				}
				Debug.Log("Close");
				stream.Close();
				Debug.Log("Finished");
				return savedData;
				
				
			}
		}	
		return default(Type); // no data saved yet, give you a blank save game
	}
	
	
}

/// <summary>
/// Set as a formatter's Binder so that type names recorded in a stream resolve against the
/// currently running assembly, whatever assembly name was stored.
/// </summary>
public sealed class VersionDeserializationBinder : SerializationBinder 
{
	public VersionDeserializationBinder() 
	{
	}
	
	public override System.Type BindToType( string assemblyName, string typeName )
	{
		// Returns null if either name is empty; Type.GetType also gives null when the type is not
		// found in this assembly.
		if ( !string.IsNullOrEmpty( assemblyName ) && !string.IsNullOrEmpty( typeName ) ) 
		{
			System.Type typeToDeserialize = null;
			
			assemblyName = System.Reflection.Assembly.GetExecutingAssembly().FullName;
			
			typeToDeserialize = System.Type.GetType( string.Format( "{0}, {1}", typeName, assemblyName ) );
			
			return typeToDeserialize;
		}
		return null;
	}	
}

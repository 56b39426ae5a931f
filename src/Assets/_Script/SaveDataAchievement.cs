// System
using System;
using System.Runtime.Serialization;

[Serializable()]
public class SaveDataAchievement : ISerializable
{
	/// <summary>
	/// Both fields are written and read with their field names as keys.
	/// </summary>
	public bool				m_bAchieved;
	public DateTime         m_dateTime;

	/// <summary>
	/// Deserialization constructor. Its key strings must match those in GetObjectData, and a
	/// missing key makes GetValue throw.
	/// </summary>
	public SaveDataAchievement(SerializationInfo _info, StreamingContext _context)
	{
		m_dateTime = (DateTime)_info.GetValue("m_dateTime", typeof(DateTime));
		m_bAchieved = (bool)_info.GetValue("m_bAchieved", typeof(bool));
	}

	// normal constructor
	public SaveDataAchievement()
	{
	}
	
	/// <summary>
	/// Copy constructor. A null argument throws, which is why Clone returns null before calling it.
	/// </summary>
	public SaveDataAchievement(SaveDataAchievement _saveDataAchievement)
	{
		m_bAchieved = _saveDataAchievement.m_bAchieved;
		m_dateTime = _saveDataAchievement.m_dateTime;
	}
	
	public void GetObjectData (SerializationInfo _info, StreamingContext _context)
	{
		_info.AddValue ("m_dateTime", m_dateTime);
		_info.AddValue ("m_bAchieved", m_bAchieved);
	}

	public static SaveDataAchievement Clone(SaveDataAchievement _saveDataAchievement)
	{
		if (_saveDataAchievement == null)
			return null;
		return new SaveDataAchievement(_saveDataAchievement);
	}


    /// <summary>
    /// Two entries are equal when both the flag and the time match. A null or anything that is not
    /// a SaveDataAchievement compares unequal.
    /// </summary>
    public override bool Equals(object _object)
    {
        if (_object == null)
        {
            return false;
        }

        SaveDataAchievement saveDataAchievement = _object as SaveDataAchievement;
        if ((object)saveDataAchievement == null)
        {
            return false;
        }

        return (m_dateTime == saveDataAchievement.m_dateTime &&
                m_bAchieved == saveDataAchievement.m_bAchieved);
    }

    public bool Equals(SaveDataAchievement _saveDataAchievement)
    {
        if ((object)_saveDataAchievement == null)
        {
            return false;
        }

        return (m_dateTime == _saveDataAchievement.m_dateTime &&
                m_bAchieved == _saveDataAchievement.m_bAchieved);
    }
}

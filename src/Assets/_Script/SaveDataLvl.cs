// System
using System;
using System.Runtime.Serialization;

[Serializable()]
public class SaveDataLvl : ISerializable
{
	public int m_iHighscore;
    /// <summary>
    /// PlayerProfile treats zero as unlocked. Any other value is the star count that
    /// bCanUnlockLevel compares against the player's stars.
    /// </summary>
    public int m_iUnlockValue;
    /// <summary>
    /// Read by PlayerProfile as the collectables star and also by bFinishedLevel.
    /// </summary>
    public bool m_bStarBonus;
    public bool m_bStarTime;
    public bool m_bStarDamage;


    /// <summary>
    /// Reads all five values using the keys GetObjectData writes. The key strings on both sides
    /// must stay identical, because GetValue throws when a name is missing from the stored data.
    /// </summary>
    public SaveDataLvl(SerializationInfo _info, StreamingContext _context)
	{
		m_iHighscore	= (int)_info.GetValue("m_iHighscore"	, typeof(int));
        m_iUnlockValue  = (int)_info.GetValue("m_iUnlockValue", typeof(int));
        m_bStarBonus    = (bool)_info.GetValue("m_bStarBonus"   , typeof(bool));
        m_bStarTime     = (bool)_info.GetValue("m_bStarTime"    , typeof(bool));
        m_bStarDamage   = (bool)_info.GetValue("m_bStarDamage"  , typeof(bool));
	}
	
	// normal constructor
	public SaveDataLvl()
	{
		// A fresh record counts as unlocked, with an unlock value of 0, no highscore and no stars.
		m_iHighscore    = 0;
        m_iUnlockValue  = 0;
        m_bStarBonus    = false;
        m_bStarTime     = false;
        m_bStarDamage   = false;
    }
	
	/// <summary>
	/// Copies all five fields. A null argument throws, so Clone checks for null first.
	/// </summary>
	public SaveDataLvl(SaveDataLvl _saveDataLvl)
	{
		m_iHighscore   = _saveDataLvl.m_iHighscore;
        m_iUnlockValue = _saveDataLvl.m_iUnlockValue;
        m_bStarBonus   = _saveDataLvl.m_bStarBonus;
        m_bStarTime    = _saveDataLvl.m_bStarTime;
        m_bStarDamage  = _saveDataLvl.m_bStarDamage;
    }
	
	public void GetObjectData (SerializationInfo _info, StreamingContext _context)
	{
		_info.AddValue ("m_iHighscore", m_iHighscore);
        _info.AddValue ("m_iUnlockValue", m_iUnlockValue);
        _info.AddValue ("m_bStarBonus", m_bStarBonus);
        _info.AddValue ("m_bStarTime", m_bStarTime);
        _info.AddValue ("m_bStarDamage", m_bStarDamage);
    }

	public static SaveDataLvl Clone(SaveDataLvl _saveDataLvl)
	{
		if (_saveDataLvl == null)
			return null;
		return new SaveDataLvl(_saveDataLvl);
	}


    /// <summary>
    /// Equality compares all five fields. A null or anything that is not a SaveDataLvl gives false.
    /// </summary>
    public override bool Equals(object _object)
    {
        if (_object == null)
        {
            return false;
        }

        SaveDataLvl saveDataLvl = _object as SaveDataLvl;
        if ((object)saveDataLvl == null)
        {
            return false;
        }
		
		return (m_iHighscore == saveDataLvl.m_iHighscore &&
		        m_iUnlockValue == saveDataLvl.m_iUnlockValue &&
		        m_bStarBonus == saveDataLvl.m_bStarBonus &&
		        m_bStarTime == saveDataLvl.m_bStarTime &&
		        m_bStarDamage == saveDataLvl.m_bStarDamage);
    }

    /// <summary>
    /// Typed overload with the same five-field comparison and no cast.
    /// </summary>
    public bool Equals(SaveDataLvl _saveDataLvl)
    {
        if ((object)_saveDataLvl == null)
        {
            return false;
        }

        return (m_iHighscore == _saveDataLvl.m_iHighscore &&
		        m_iUnlockValue == _saveDataLvl.m_iUnlockValue &&
		        m_bStarBonus == _saveDataLvl.m_bStarBonus &&
		        m_bStarTime == _saveDataLvl.m_bStarTime &&
		        m_bStarDamage == _saveDataLvl.m_bStarDamage);
    }
}

/*
 * Holds one player's progress and statistics as a serializable record: level progress, stars,
 * unlock prices, totals, per-level and achievement records, language and version. It is filled
 * either by the parameterless constructor or by the SerializationInfo constructor. That
 * constructor reads back the same names GetObjectData writes, guarding the later fields by member
 * count. ReleaseLog dumps every field to the Release log, and merging and default data are handed
 * to MergeHelper and PlayerProfile.
 */
using UnityEngine;
using System.Runtime.Serialization;

[System.Serializable]
public class SaveDataPlayer : IMergeable<SaveDataPlayer>, ISerializable  
{

	public string m_strLastLevelBonusMap = "level_01_46";
	/// <summary>
	/// Defaults to the running build's version string; the serialization constructor may replace it
	/// with the stored one.
	/// </summary>
	public string m_strVersion = MenuStrings.strVersion;
	public string m_strLanguage = "None";
	public int m_iLevelProgress;
	public int [] m_arrayIntLevelProgress;
	public string m_strLastLevelWorldMap;
	public int m_iLastLevel;
	public int m_iSkinsUnlocked;
	public int m_iStars;
	public int m_iTotalStars;
	public int[] m_arrayIntPrice;
	public float m_fTotalDistance;
	public int m_iTotalWind;
	public int m_iTotalTornados;
	public float m_fTotalPlayTime;
	public int m_iTotalDeaths;
	
	public SaveDataLvl[] m_arraySaveDataLevel;
	public SaveDataAchievement[] m_arraySaveDataAchievements;
	
	/// <summary>
	/// Reads fields by the names GetObjectData writes. GetValue throws when a name is absent, so
	/// the fourteen reads before the first MemberCount check must be present in every stream; only
	/// the later fields are guarded by the member count.
	/// </summary>
	public SaveDataPlayer( SerializationInfo _info, StreamingContext _context ) 
	{
		m_iLevelProgress=(int)_info.GetValue("m_iLevelProgress",typeof(int));
		m_iLastLevel=(int)_info.GetValue("m_iLastLevel",typeof(int));
		m_iSkinsUnlocked=(int)_info.GetValue("m_iSkinsUnlocked",typeof(int));
		m_iStars=(int)_info.GetValue("m_iStars",typeof(int));
		m_iTotalStars=(int)_info.GetValue("m_iTotalStars",typeof(int));
		m_arrayIntPrice=(int[])_info.GetValue("m_arrayIntPrice",typeof(int[]));
		m_fTotalDistance=(float)_info.GetValue("m_fTotalDistance",typeof(float));
		m_iTotalWind=(int)_info.GetValue("m_iTotalWind",typeof(int));
		m_iTotalTornados=(int)_info.GetValue("m_iTotalTornados",typeof(int));
		m_fTotalPlayTime=(float)_info.GetValue("m_fTotalPlayTime",typeof(float));
		m_iTotalDeaths=(int)_info.GetValue("m_iTotalDeaths",typeof(int));
		m_arraySaveDataLevel=(SaveDataLvl[])_info.GetValue("m_arraySaveDataLevel",typeof(SaveDataLvl[]));
		m_arraySaveDataAchievements=(SaveDataAchievement[])_info.GetValue("m_arraySaveDataAchievements",typeof(SaveDataAchievement[]));
		m_strLanguage=(string)_info.GetValue("m_strLanguage",typeof(string));
		// GetObjectData writes 18 values, and the counts choose what is kept. With 17 or fewer
		// members the else branch below ends with the current build version, whatever was read
		// here. With 18, the stored version, the level-progress array and both last-level map
		// names are all read and kept.
		if(_info.MemberCount > 15)
			m_strVersion = (string)_info.GetValue("m_strVersion",typeof(string));
		else
			m_strVersion = "old";
		if(_info.MemberCount > 17)
		{
			Debug.Log("m_arrayIntLevelProgress loaded");
			m_arrayIntLevelProgress = (int[])_info.GetValue("m_arrayIntLevelProgress",typeof(int[]));
			m_strLastLevelWorldMap = (string)_info.GetValue("m_strLastLevelWorldMap",typeof(string));
			m_strLastLevelBonusMap = (string)_info.GetValue("m_strLastLevelBonusMap",typeof(string));
		}
		else
		{
			// Without the newer fields, m_strLastLevelWorldMap stays null, m_strLastLevelBonusMap
			// keeps its field initializer and the level-progress array is null, so readers of that
			// array must handle null.
			Debug.Log("m_arrayIntLevelProgress not saved yet");
			m_strVersion=MenuStrings.strVersion;
			m_arrayIntLevelProgress = null;
		}
			Debug.Log("Version: " + m_strVersion);
	}
	
	/// <summary>
	/// A new record gets empty level and achievement arrays instead of null, while m_arrayIntPrice
	/// and m_arrayIntLevelProgress stay null. XmlSerializer, as SaveLoad uses it, needs this
	/// parameterless constructor and goes through the public fields rather than ISerializable.
	/// </summary>
	public SaveDataPlayer()
	{
		m_arraySaveDataLevel 		= new SaveDataLvl[0];
		m_arraySaveDataAchievements	= new SaveDataAchievement[0];
	}

	/// <summary>
	/// Writes 18 named values; the names and their count must stay in step with the constructor
	/// above, whose MemberCount checks depend on this count.
	/// </summary>
	public void GetObjectData( SerializationInfo _info, StreamingContext _context ) 
	{	
		_info.AddValue("m_iLevelProgress",m_iLevelProgress);
		_info.AddValue("m_arrayIntLevelProgress",m_arrayIntLevelProgress);
		_info.AddValue("m_strLastLevelWorldMap",m_strLastLevelWorldMap);
		_info.AddValue("m_strLastLevelBonusMap",m_strLastLevelBonusMap);
		_info.AddValue("m_iLastLevel",m_iLastLevel);
		_info.AddValue("m_iSkinsUnlocked",m_iSkinsUnlocked);
		_info.AddValue("m_iStars",m_iStars);
		_info.AddValue("m_iTotalStars",m_iTotalStars);
		_info.AddValue("m_arrayIntPrice",m_arrayIntPrice);
		_info.AddValue("m_fTotalDistance",m_fTotalDistance);
		_info.AddValue("m_iTotalWind",m_iTotalWind);
		_info.AddValue("m_iTotalTornados",m_iTotalTornados);
		_info.AddValue("m_fTotalPlayTime",m_fTotalPlayTime);
		_info.AddValue("m_iTotalDeaths",m_iTotalDeaths);
		_info.AddValue("m_arraySaveDataLevel",m_arraySaveDataLevel);
		_info.AddValue("m_arraySaveDataAchievements",m_arraySaveDataAchievements);
		_info.AddValue("m_strVersion",m_strVersion);
		_info.AddValue("m_strLanguage",m_strLanguage);
	}
	
	/// <summary>
	/// Queues each field with Release.LogNoWrite and calls Release.Write once at the end; null
	/// arrays and null entries are logged as the text null, so the dump does not throw on missing
	/// data.
	/// </summary>
	public void ReleaseLog()
	{	Release.LogNoWrite("m_arrayIntLevelProgress:");
		if(m_arrayIntLevelProgress!=null){
		foreach(int i in m_arrayIntLevelProgress)
		{
			Release.LogNoWrite(""+ i);
		}} else {
		Release.LogNoWrite("null");
		}
		Release.LogNoWrite("m_arrayIntPrice:");
		if(m_arrayIntPrice!=null){
		foreach(int i in m_arrayIntPrice)
		{
			Release.LogNoWrite(""+ i);
		}} else {
		Release.LogNoWrite("null");
		}
		Release.LogNoWrite("m_arraySaveDataAchievements:");
		if(m_arraySaveDataAchievements!=null){
		foreach(SaveDataAchievement i in m_arraySaveDataAchievements)
		{	if(i!=null){
			Release.LogNoWrite(""+ i.m_bAchieved);
			Release.LogNoWrite(""+ i.m_dateTime);
		}
		else {
			Release.LogNoWrite("null");
			}
		}}else {
			Release.LogNoWrite("null");
		}
		Release.LogNoWrite("m_arraySaveDataLevel:");
		if(m_arraySaveDataLevel!=null){
		foreach(SaveDataLvl i in m_arraySaveDataLevel)
		{	if(i!=null){
			Release.LogNoWrite(""+ i.m_bStarBonus);
			Release.LogNoWrite(""+ i.m_bStarDamage);
			Release.LogNoWrite(""+ i.m_bStarTime);
			Release.LogNoWrite(""+ i.m_iHighscore);
			Release.LogNoWrite(""+ i.m_iUnlockValue);
		}
		else {
			Release.LogNoWrite("null");
			}
		}}else {
			Release.LogNoWrite("null");
		}
		Release.LogNoWrite("m_fTotalDistance:"+m_fTotalDistance);
		Release.LogNoWrite("m_fTotalPlayTime:"+m_fTotalPlayTime);
		Release.LogNoWrite("m_iLastLevel:"+m_iLastLevel);
		Release.LogNoWrite("m_iLevelProgress:"+m_iLevelProgress);
		Release.LogNoWrite("m_iSkinsUnlocked:"+m_iSkinsUnlocked);
		Release.LogNoWrite("m_iStars:"+m_iStars);
		Release.LogNoWrite("m_iTotalDeaths:"+m_iTotalDeaths);
		Release.LogNoWrite("m_iTotalStars:"+m_iTotalStars);
		Release.LogNoWrite("m_iTotalTornados:"+m_iTotalTornados);
		Release.LogNoWrite("m_iTotalWind:"+m_iTotalWind);
		Release.LogNoWrite("m_strLanguage:"+m_strLanguage);
		Release.LogNoWrite("m_strLastLevelBonusMap:"+m_strLastLevelBonusMap);
		Release.LogNoWrite("m_strLastLevelWorldMap:"+m_strLastLevelWorldMap);
		Release.LogNoWrite("m_strVersion:"+m_strVersion);
		Release.Write();
	}
	//Merging now in MergeHelper Script
	public SaveDataPlayer mergeData(SaveDataPlayer _otherData, ref bool _bMerged)
	{
		// Passes this record as the first argument; _bMerged is handed through by reference for
		// the helper to set.
		return MergeHelper.getMergedSaveDataPlayer(this, _otherData, ref _bMerged);
	}
	public SaveDataPlayer getDefaultData()
	{
		// Returns whatever PlayerProfile.copyData gives; this instance's own values are not used.
		return PlayerProfile.copyData();
	}
	
}

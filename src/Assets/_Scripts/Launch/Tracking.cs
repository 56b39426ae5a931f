/*
 * Builds one query-string URL from the device's unique identifier, the current language, the
 * stored "opt" preference, the saved play time, progress in the first two worlds and the version,
 * and sends it as a web request each time track is called. Awake must run before track, because
 * prepareWWW appends the id, language and opt values to their field prefixes only once.
 */
using UnityEngine;
using System.Collections;

public class Tracking : MonoBehaviour {

	private WWW m_wwwRequester;
	public string m_strBaseURL = "http://connect.example/";
	private string m_strID = "?id=";
	private string m_strLang = "&lang=";
	private string m_strClick = "&click=";
	private string m_strCrack = "&opt=";
	private string m_strTime = "&time=";
	private string m_strLevel = "&level=";
	private string m_strLevel2 = "&level2=";
	private string m_strVersion = "&version=" + MenuStrings.strVersion;

	private void Awake ()
	{
		prepareWWW();
	}

	public void track()
	{
		StartCoroutine(loadData());
	}

	private void prepareWWW()
	{
		m_strID += SystemInfo.deviceUniqueIdentifier;
		m_strLang +=  MenuStrings.strCurrentLanguage;

		string strOption = PlayerPrefs.GetString("opt");
		// Any stored value other than exactly "true", including a missing key, reports "no".
		if(strOption != null && strOption == "true")
		{
			m_strCrack += "yes";
		}
		else
		{
			m_strCrack += "no";
		}
	}

	private string strURL(string _strClick)
	{
		// Play time and level progress are read when the URL is built, so each request carries the
		// current values.
		return (m_strBaseURL + m_strID +
		        m_strLang + m_strClick + _strClick +
		        m_strCrack + m_strTime + PlayerPrefs.GetFloat("playTime") + m_strLevel + PlayerProfile.m_arrayIntLevelProgress[0] +
		        m_strLevel2 + PlayerProfile.m_arrayIntLevelProgress[1] + m_strVersion);
	}

	private IEnumerator loadData()
	{
		m_wwwRequester = new WWW(strURL("none"));
		yield return m_wwwRequester;
	}
}

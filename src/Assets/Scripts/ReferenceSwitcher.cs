/*
 * Picks platform-specific NGUI atlas and font resource paths at startup. ReferenceSwitcher's Awake
 * first takes the base path of the first BasePathSwitch whose condition holds, or else keeps the
 * inspector value. For each ReferenceSwitch it writes base path plus switch path plus the chosen
 * relative path into the UIAtlasResource and the optional UIFontResource, then registers them with
 * an AtlasPreserve. Conditions are read through bIsTrue, which PlatformCondition sets in its
 * Awake, so they must have woken before this component.
 */
using UnityEngine;

[System.Serializable]
public class Replacement
{
	public string							name;

	public PlatformCondition[]				m_arConditions;

	public string							m_strReplacementAtlasPath;		// path to replacement atlas
	public string							m_strReplacementFontPath;
}


[System.Serializable]
public class ReferenceSwitch
{
	public string							name;

	public UIAtlasResource					m_atlasResource;
	public UIFontResource					m_uiFontResource;

	public string							m_strBasePath;

	public string							m_strAtlasDefaultPath;			// path to atlas if no condition was true
	public string							m_strFontDefaultPath;

	public Replacement[]					m_arReplaceWith;				// replacement possibilities

	/// <summary>
	/// The first Replacement in array order with any true condition wins, and later ones are not
	/// examined. Example: base "UI/", m_strBasePath "Menu/" and replacement atlas "HD" give
	/// "UI/Menu/HD". Returns false when the default paths were used.
	/// </summary>
	public bool bSwitchReference(string _strBasePath)
	{
		// loop through replacement possibilities
		for(int i=0; i<m_arReplaceWith.Length; ++i)
		{
			Replacement replacement = m_arReplaceWith[i];

			for(int j=0; j<replacement.m_arConditions.Length; ++j)
			{
				if(replacement.m_arConditions[j].bIsTrue)
				{
					m_atlasResource.m_strPath = _strBasePath + m_strBasePath + replacement.m_strReplacementAtlasPath;
					if(m_uiFontResource)
					{
						m_uiFontResource.m_strPath = _strBasePath + m_strBasePath + replacement.m_strReplacementFontPath;
					}
					return true;
				}
			}
		}

		m_atlasResource.m_strPath = _strBasePath + m_strBasePath + m_strAtlasDefaultPath;
		if(m_uiFontResource)
		{
			m_uiFontResource.m_strPath = _strBasePath + m_strBasePath + m_strFontDefaultPath;
		}
		return false;
	}
}


[System.Serializable]
public class BasePathSwitch
{
	public PlatformCondition				m_condition;

	public string							m_strPath;
}


public class ReferenceSwitcher : MonoBehaviour
{
	// paths
	public string							m_strBasePath;
	public BasePathSwitch[]					m_arBasePath;

	// atlas switches
	public ReferenceSwitch[]				m_arSwitches;

	// atlas preserver
	public AtlasPreserve					m_atlasPreserve;


	private void Awake()
	{
		// get the correct base path
		m_strBasePath = strBasePath(m_strBasePath);

		// switch the atlases
		switchAtlases();

		PlayerProfile.m_loadingHandler.loadInstant("Music");
	}

	private void switchAtlases()
	{
		for(int i=0; i<m_arSwitches.Length; ++i)
		{
			m_arSwitches[i].bSwitchReference(m_strBasePath);

			// Adds switch i only while the list holds fewer than i+1 entries, so a pre-filled list
			// is not duplicated. Fonts are added only when present, so font list positions need
			// not match switch indices.
			if(m_atlasPreserve.m_liAtlasResources.Count <= i)
			{
				m_atlasPreserve.m_liAtlasResources.Add(m_arSwitches[i].m_atlasResource);

				if(m_arSwitches[i].m_uiFontResource != null)
				{
					m_atlasPreserve.m_liFontResources.Add(m_arSwitches[i].m_uiFontResource);
				}
			}
		}
	}

	private string strBasePath(string _strBase)
	{
		for(int i=0; i<m_arBasePath.Length; ++i)
		{
			if(m_arBasePath[i].m_condition.bIsTrue)
			{
				return m_arBasePath[i].m_strPath;
			}
		}
		return _strBase;
	}
}

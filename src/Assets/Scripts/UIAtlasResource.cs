/*
 * Loads a UIAtlas from the Resources folder path held in m_strPath.
 */
using UnityEngine;


public class UIAtlasResource : MonoBehaviour
{
	public string							m_strPath;

	public UIAtlas atlasLoad()
	{
		return Resources.Load(m_strPath, typeof(UIAtlas)) as UIAtlas;
	}
}

/*
 * Loads a UIFont from the Resources folder path held in m_strPath.
 */
using UnityEngine;


public class UIFontResource : MonoBehaviour
{
	public string							m_strPath;

	public UIFont loadFont()
	{
		return Resources.Load(m_strPath, typeof(UIFont)) as UIFont;
	}
}

/*
 * A serializable UIAtlas subclass that carries a path and a replacement atlas.
 */
using UnityEngine;

[System.Serializable]
public class ResourceAtlas : UIAtlas
{
	public string path;
	public UIAtlas m_replacement;
}

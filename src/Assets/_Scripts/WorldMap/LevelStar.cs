/*
 * Switches this sprite to the earned-star sprite when the level's recorded stars reach this star's
 * threshold m_iStars. The check runs once in Start and changes nothing when there is no UISprite.
 */
using UnityEngine;

public class LevelStar : MonoBehaviour {

	public enum LevelStarType { Collectables, Damage, Time };
	public MapButtonNGUI m_mapButton;
	public string m_strSpriteGotStar;
	private UISprite m_uiSprite;
	public int m_iStars; // 1, 2 or 3

	private void Awake()
	{
		m_uiSprite = GetComponent<UISprite>();
	}

	public void Start()
	{
		string strLevel = m_mapButton.strLevelName;
		if(PlayerProfile.iLevelStars(strLevel) >= m_iStars && m_uiSprite)
		{
			m_uiSprite.spriteName = m_strSpriteGotStar;
		}
	}
}

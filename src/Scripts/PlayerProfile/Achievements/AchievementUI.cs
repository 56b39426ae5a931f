/*
 * Fills one achievement row's icon, title, description and points, and greys the icon when the
 * achievement is not yet reached.
 */
using UnityEngine;

public class AchievementUI : MonoBehaviour {

    public UISprite m_uispriteIcon;
    public UILabel m_uilabelTitle;
    public UILabel m_uilabelDescription;
    public UILabel m_uilabelPoints;

    public void UpdateUI(AchievementBrabeTia achievement)
    {
        name = achievement.name;

        m_uispriteIcon.atlas = achievement.m_uiatlas;
        m_uispriteIcon.spriteName = achievement.m_strIcon;
        m_uispriteIcon.MakePixelPerfect();

        m_uilabelTitle.text = MenuStrings.enumAchieveToString(achievement.m_enumStringTitle);
        // With m_bShowStatus set, progress 3 and condition 6, the description gains the suffix 3/6
        // after a space.
        m_uilabelDescription.text = MenuStrings.enumAchieveToString(achievement.m_enumStringDesc) + 
            (achievement.m_bShowStatus ? " " + achievement.iProgress + "/" + achievement.m_iCondition : string.Empty);

        m_uilabelPoints.text = achievement.m_iPoints.ToString() + " " + MenuStrings.strPoints;

        // Icons of unachieved entries are tinted half grey at half opacity.
        if (!achievement.bAchieved)
        {
            Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            m_uispriteIcon.color = color;
        }
    }
}

/*
 * Base achievement component that holds display data (atlas, icon, title and description keys,
 * points), a goal count, and runtime achieved and progress state. updateData restores only the
 * achieved flag and the date from save data and leaves progress untouched, while reset clears both
 * the flag and the progress. strID maps the title key to the platform achievement ID.
 */
using System;
using UnityEngine;

public class AchievementBrabeTia : MonoBehaviour {

    public UIAtlas m_uiatlas;
    [HideInInspector]
    public string m_strIcon;
    public MenuStrings.enumAchieve m_enumStringTitle;
    public MenuStrings.enumAchieve m_enumStringDesc;
    public DateTime m_dateTime;
    public bool m_bShowStatus = false;
    public int m_iPoints = 20;
    public int m_iCondition = 6;
    private bool m_bAchieved = false;
    private int m_iProgress = 0;

    public bool bAchieved
    {
        get
        {
            return m_bAchieved;
        }
        set
        {
            m_bAchieved = value;
        }
    }

    public int iProgress
    {
        get
        {
            return m_iProgress;
        }
        set
        {
            m_iProgress = value;
        }
    }

    public void updateData(SaveDataAchievement _SaveDataAchievement)
    {
        bAchieved = _SaveDataAchievement.m_bAchieved;
        m_dateTime = _SaveDataAchievement.m_dateTime;
    }

    public void reset()
    {
        m_bAchieved = false;
        m_iProgress = 0;
    }

    public string strID(){
        return MenuStrings.strAchieveToAndroidID(m_enumStringTitle);
    }
}

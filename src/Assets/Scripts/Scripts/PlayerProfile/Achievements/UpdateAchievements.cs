/*
 * Periodically folds session counters into the persistent player profile and re-checks
 * achievements, and shows achievement popups one at a time. Awake registers the instance on
 * PlayerProfile so that ShowAchievement can be reached from elsewhere. Every m_fUpdateTime
 * seconds, Update moves the InGameStats totals into PlayerProfile, zeroes them, updates every
 * achievement, and saves only if one of them changed. Each frame it also steps a popup state
 * machine: it dequeues an entry, fills the labels and icon, fires the show reaction, waits, fires
 * the hide reaction, and waits again before taking the next entry.
 */
using UnityEngine;
using System.Collections.Generic;


public class UpdateAchievements : MonoBehaviour
{
    public Reaction m_reactionShowAchievement;
    public Reaction m_reactionHideAchievement;

    public UISprite m_uiSpriteAchievementIcon;
    public UILabel m_uiLabelAchievementTitle;
    public UILabel m_uiLabelAchievementDescription;

    public float m_fUpdateTime = 60f;
    public float m_fWaitInTime = 3f;
    public float m_fWaitOutTime = 3f;

    private Queue<AchievementBrabeTia> m_queueAchievements = new Queue<AchievementBrabeTia>();
    private State m_eState = State.None;
    private float m_fTimer = 0f;
    private float m_fCurrentWaitTime = 0f;

    enum State
    {
        In,
        WaitIn,
        Out,
        WaitOut,
        None
    }

	//--

    private void Awake()
    {
        PlayerProfile.m_updateAchievements = this;
    }
	private void Update()
	{
		m_fTimer += Time.deltaTime;
        if (m_fTimer >= m_fUpdateTime)
        {
            // Subtracting the period instead of zeroing the timer keeps the overshoot: with a 60 s
            // period and the timer at 60.02, the extra 0.02 carries into the next period.
            m_fTimer -= m_fUpdateTime;

            PlayerProfile.m_fTotalDistance += InGameStats.m_fTotalDistance;
            PlayerProfile.m_iTotalTornados += InGameStats.m_iTotalTornados;
            PlayerProfile.m_iTotalWind += InGameStats.m_iTotalWind;

            // Zeroed right after being added, so the same session amounts are never counted twice.
            InGameStats.m_fTotalDistance = 0f;
            InGameStats.m_iTotalTornados = 0;
            InGameStats.m_iTotalWind = 0;

            // The stored star total can only grow, never shrink.
            PlayerProfile.m_iTotalStars = Mathf.Max(PlayerProfile.m_iTotalStars, PlayerProfile.m_iStars);

            bool bHasChanges = false;

            // The loop continues after a change, so every achievement is updated in the same pass.
            for (int i = 0; i < PlayerProfile.m_arrayAchievements.Length; ++i)
            {
                if (PlayerProfile.updateAchievement(i))
                {
                    bHasChanges = true;
                }
            }

            if (bHasChanges)
            {
                PlayerProfile.saveToDisc();
            }
        }

        switch (m_eState)
        {
            case State.In:
                m_reactionShowAchievement.react();
                m_eState = State.WaitIn;
                m_fCurrentWaitTime = 0f;
                break;
            case State.WaitIn:
                m_fCurrentWaitTime += Time.deltaTime;
                // With the 3 s defaults, an achievement stays shown for about 3 s, and the next
                // one can appear about 3 s after hiding starts.
                if (m_fCurrentWaitTime >= m_fWaitInTime)
                {
                    m_eState = State.Out;
                }
                break;
            case State.Out:
                m_reactionHideAchievement.react();
                m_eState = State.WaitOut;
                m_fCurrentWaitTime = 0f;
                break;
            case State.WaitOut:
                m_fCurrentWaitTime += Time.deltaTime;
                if (m_fCurrentWaitTime >= m_fWaitOutTime)
                {
                    m_eState = State.None;
                }
                break;
            case State.None:
                if (m_queueAchievements.Count != 0)
                {
                    AchievementBrabeTia achievement = m_queueAchievements.Dequeue();
                    m_uiLabelAchievementTitle.text = MenuStrings.enumAchieveToString(achievement.m_enumStringTitle);
                    m_uiLabelAchievementDescription.text = MenuStrings.enumAchieveToString(achievement.m_enumStringDesc);
                    m_uiSpriteAchievementIcon.spriteName = achievement.m_strIcon;
                    m_uiSpriteAchievementIcon.MakePixelPerfect();

                    m_eState = State.In;
                }
                break;
        }
	}

    public void ShowAchievement(AchievementBrabeTia _achievement)
    {
        m_queueAchievements.Enqueue(_achievement);
    }
}

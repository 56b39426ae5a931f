/*
 * One star on the stats screen: activate enables or disables its UIButton and plays or stops both
 * particle systems together, and touches the particles only when both are assigned. The button is
 * fetched on first use, so activate works when called from StatsMenuManager's Awake.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class LevelStatsStar : MonoBehaviour
{

    public ParticleSystem m_psActivate;
    public ParticleSystem m_psIdle;
    private UIButton m_uiButton;
    public UIButton UiButton
    {
        get
        {
            if (!m_uiButton)
            {
                m_uiButton = GetComponent<UIButton>();
            }
            return m_uiButton;
        }
        set { m_uiButton = value; }
    }

    public void activate(bool _state)
    {
        UiButton.isEnabled = _state;

        if (m_psActivate && m_psIdle)
        {
            if (_state)
            {
                m_psActivate.Play();
                m_psIdle.Play();
            }
            else
            {
                m_psActivate.Stop();
                m_psIdle.Stop();
            }
        }
    }
}

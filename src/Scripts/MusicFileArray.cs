/*
 * A weighted category of music files. It uses the same grow-on-skip weighting as MusicFile and
 * lists the categories that may not directly follow it. m_bForbidden marks the category as
 * excluded from selection.
 */
using UnityEngine;

public class MusicFileArray : MonoBehaviour
{

    public MusicFile[]      m_arrayMusicFiles;
    private float           m_fCurrentChance = 0;
    public float            m_fChance = 0.5f;
    public float            m_fIncreaseChance = 0.01f;
    public bool m_bAllowTwice = true;
    /// <summary>
    /// Categories left out of the round right after this one is picked.
    /// </summary>
    public MusicFileArray[] m_arrayMusicFilesDontAllow;
    /// <summary>
    /// Set by PreserveMusic when excluded; cleared only in the default branch of increaseChance.
    /// </summary>
    public bool             m_bForbidden = false;

    public float fCurrentChance
    {
        get
        {
            return m_fCurrentChance;
        }
        set
        {
            m_fCurrentChance = value;
        }
    }

    private enum enumPlayed
    {
        Played, Checked, Reset
    }
    private enumPlayed m_enumPlayed = enumPlayed.Reset;

    /// <summary>
    /// Same state steps as MusicFile.increaseChance, but the default branch clears m_bForbidden
    /// instead of counting skips.
    /// </summary>
    public float increaseChance()
    {

        switch ( m_enumPlayed )
        {
            case enumPlayed.Played:
                m_enumPlayed = enumPlayed.Checked;
                m_fCurrentChance = 0;
                break;

            case enumPlayed.Checked:
                m_enumPlayed = enumPlayed.Reset;
                m_fCurrentChance = m_fChance - m_fIncreaseChance;
                break;

            default:
                m_bForbidden = false;
                m_fCurrentChance += m_fIncreaseChance;
                m_fCurrentChance = Mathf.Min( m_fCurrentChance, 1.0f );
                break;
        }

        return m_fCurrentChance;
    }

    public void resetChance()
    {
        m_fCurrentChance = m_fChance - m_fIncreaseChance;
        if ( !m_bAllowTwice )
            m_enumPlayed = enumPlayed.Played;
    }

    public void initChance( int _iPos )
    {
        m_fCurrentChance = m_fChance;
    }
}

/*
 * One music clip with a selection weight that grows each round it is passed over, plus an optional
 * random silence after it. A three-step state lets a clip that may not repeat sit out the next
 * round at weight zero before returning near its base weight.
 */
using UnityEngine;

public class MusicFile : MonoBehaviour {

    public AudioClip        m_audioClip;
    /// <summary>
    /// Counts rounds spent in the default state since the clip was last picked; PreserveMusic
    /// forces a pick once this reaches its limit.
    /// </summary>
    public int              m_iNotChosen        = 0;
    private float           m_fCurrentChance    = 0;
    public float            m_fChance           = 0.5f;
    public float            m_fIncreaseChance   = 0.01f;
    public bool             m_bAllowTwice = true;
    private enumPlayed m_enumPlayed = enumPlayed.Reset;
    public float fChanceForSilence = 0.5f;
    public Vector2 fMinMaxSilence = new Vector2( 1.0f, 6.0f );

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

    /// <summary>
    /// Called once per selection round. Example with chance 0.5 and step 0.01, picked with repeats
    /// disallowed: the next rounds return 0, 0.49, then 0.5, 0.51 and so on, capped at 1.
    /// </summary>
    public float increaseChance()
    {

        switch ( m_enumPlayed )
        {
            case enumPlayed.Played:
                m_enumPlayed    = enumPlayed.Checked;
                m_fCurrentChance = 0;
                break;

            case enumPlayed.Checked:
                m_enumPlayed    = enumPlayed.Reset;
                m_fCurrentChance = m_fChance - m_fIncreaseChance;
                break;

            default:
                m_iNotChosen++;
                m_fCurrentChance += m_fIncreaseChance;
                m_fCurrentChance = Mathf.Min( m_fCurrentChance, 1.0f );
                break;
        }

        return m_fCurrentChance;
    }

    public void resetChance()
    {
        // Starting one step below the base means the next default-state increase brings the weight
        // back to exactly m_fChance.
        m_iNotChosen = 0;
        m_fCurrentChance = m_fChance - m_fIncreaseChance;
        if ( !m_bAllowTwice )
            m_enumPlayed = enumPlayed.Played;
    }

    public void initChance()
    {
        m_fCurrentChance = m_fChance;
    }

    public float randomPause()
    {
        float fValue = Random.value;

        // take a break
        if ( fValue <= fChanceForSilence )
        {
            // With the defaults, half the calls return a pause between 1 and 6 seconds and the
            // rest return 0.
            return Random.Range( fMinMaxSilence.x, fMinMaxSilence.y );
        }

        return 0.0f;
    }
}

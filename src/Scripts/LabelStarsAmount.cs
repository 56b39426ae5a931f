/*
 * Shows the player's star count in a UILabel. When the count drops, it counts the label down one
 * star at a time, with a purchase sound per step every 0.1 seconds.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UILabel))]
public class LabelStarsAmount : MonoBehaviour
{
    UILabel m_label;
    private int m_iStarBuffer = 0;
    public AudioClip m_audioClipBuy;

    void Awake()
    {
        m_label = GetComponent<UILabel>();
        m_iStarBuffer = PlayerProfile.m_iStars;
        m_label.text = m_iStarBuffer.ToString();
    }

    void Update()
    {
        // changeStars updates the buffer before its first yield, so one change starts one
        // coroutine; an increase just shows the new total.
        if ( m_iStarBuffer != PlayerProfile.m_iStars )
            StartCoroutine( changeStars() );
    }

    IEnumerator changeStars()
    {
        int iCountBuffer = m_iStarBuffer;
        m_iStarBuffer    = PlayerProfile.m_iStars;

        float fCurrentWait = 0.1f;
        // Example: 10 to 7 shows 9, 8, 7 with three sounds; a further drop mid-count starts a
        // second countdown from 7.
        while ( iCountBuffer > m_iStarBuffer )
        {
            PlayerProfile.m_buttonClickSound.playOneShot( m_audioClipBuy );
            iCountBuffer--;
            m_label.text = iCountBuffer.ToString();

            yield return new WaitForSeconds( fCurrentWait );
        }
        m_label.text = m_iStarBuffer.ToString();
    }

}

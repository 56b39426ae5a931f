/*
 * Turns external click() calls into a condition that reads true for exactly one check after each
 * click.
 */
using UnityEngine;

public class ReactOnClick : ReactOn
{
    private bool m_bClicked;

    public void click()
    {
        m_bClicked = true;
    }

    protected override bool check()
    {
        if (m_bEnableCol)
        {
            bool bClicked = m_bClicked;
            m_bClicked = false;
            return bClicked;
        }
        else
        {
            // With m_bEnableCol off the click is discarded instead of being kept for later.
            m_bClicked = false;
            return false;
        }
    }
}

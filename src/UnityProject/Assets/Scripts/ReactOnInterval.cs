/*
 * One-shot timer. While m_bRun is set, check() accumulates frame time and returns true once the
 * interval is reached, then clears m_bRun until something sets it again.
 */
using UnityEngine;

public class ReactOnInterval : ReactOn
{
    public bool m_bRun;
    public float m_fInterval = 1;
    private float m_fPassedTime;

    protected override bool check()
    {
        if (m_bRun)
        {
            m_fPassedTime += Time.deltaTime;
            if (m_fPassedTime >= m_fInterval)
            {
                // Overshoot is dropped: with interval 1 and 0.3 s frames it fires at 1.2 s and
                // restarts from zero.
                m_fPassedTime = 0f;
                m_bRun = false;
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }
}

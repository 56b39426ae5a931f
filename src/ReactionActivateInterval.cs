/*
 * Sets m_bRun on the linked ReactOnInterval when triggered; Awake only logs an error if that link
 * is missing.
 */
using UnityEngine;

public class ReactionActivateInterval : Reaction
{
    public ReactOnInterval m_reactOnInterval;

    public override void Awake()
    {
        base.Awake();
        if (m_reactOnInterval == null)
        {
            Debug.LogError("ReactOnInterval (Script) is missing!");
        }
    }

    public override void react()
    {
        m_reactOnInterval.m_bRun = true;
    }
}

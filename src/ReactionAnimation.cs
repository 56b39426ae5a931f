/*
 * Plays, queues, blends, cross-fades or stops a legacy Animation component when triggered, as
 * chosen by m_enumPlayMode. Without a clip name, the Queue, Blend and CrossFade modes do nothing,
 * while Once and OverWrite fall back to the default clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReactionAnimation : Reaction
{
    public enum enumPlayMode
    {
        Once,
        Queue,
        Blend,
        OverWrite,
        Stop,
        CrossFade
    }

    public Animation m_animPlay;
    public string m_strAnimName;
    public enumPlayMode m_enumPlayMode;
    private bool m_bAnimString = true;
    public float m_fFadeTime = 0.3f;

    public override void Awake()
    {
        base.Awake();
        if (m_animPlay == null)
        {
            Debug.LogError("Animation is missing!");
        }
        // Only an exactly empty string clears the flag; a null name leaves it true.
        if (m_strAnimName == string.Empty)
        {
            m_bAnimString = false;
        }
    }

    public override void react()
    {
        switch (m_enumPlayMode)
        {
            case enumPlayMode.Once:
                // Once ignores a trigger while any clip is still playing, so repeated triggers
                // don't restart it.
                if (!m_animPlay.isPlaying)
                {
                    if (m_bAnimString)
                    {
                        m_animPlay.Play(m_strAnimName);
                    }
                    else
                    {
                        m_animPlay.Play();
                    }
                }
                break;
            case enumPlayMode.Queue:
                if (m_bAnimString)
                {
                    m_animPlay.PlayQueued(m_strAnimName);
                }
                break;
            case enumPlayMode.Blend:
                if (m_bAnimString)
                {
                    m_animPlay.Blend(m_strAnimName);
                }
                break;
            case enumPlayMode.CrossFade:
                if (m_bAnimString)
                {
                    // Fades the named clip in over m_fFadeTime seconds (0.3 by default) while the
                    // other clips fade out.
                    m_animPlay.CrossFade(m_strAnimName, m_fFadeTime);
                }
                break;
            case enumPlayMode.OverWrite:
                // Stops every playing clip before playing, so unlike Once this mode never waits
                // for a running clip.
                if (m_bAnimString)
                {
                    m_animPlay.Stop();
                    m_animPlay.Play(m_strAnimName);
                }
                else
                {
                    m_animPlay.Stop();
                    m_animPlay.Play();
                }
                break;
            case enumPlayMode.Stop:
                m_animPlay.Stop();
                break;
        }
    }
}

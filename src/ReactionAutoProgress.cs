/*
 * Drives a progress value from 0 to 1 over m_fIncreaseTime, holds it for m_fDecreaseDelay, then
 * runs it back to 0 over m_fDecreaseTime. Every Update writes the value into one ReactionData
 * shared with the DataReaction entries of m_arrayReactions and calls react on all of them. The
 * OnTrue reactions run once when 1 is reached, and the OnFalse reactions once when 0 is reached.
 * react restarts the climb or turns it back toward 1, switchDirection flips the direction, and
 * stop snaps the value to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReactionAutoProgress : Reaction
{
    public Reaction[] m_arrayReactions;
    public Reaction[] m_arrayReactionsOnTrue = new Reaction[0];
    public Reaction[] m_arrayReactionsOnFalse = new Reaction[0];
    public float m_fIncreaseTime = 1f;
    public float m_fDecreaseDelay = 1f;
    public float m_fDecreaseTime = 1f;
    private float m_fCurrentTime;
    private float m_fProgress;
    private bool m_bIncrease = true;
    private bool m_bIsValue;
    public AudioSource m_audioSource;
    private MiAudioSource m_miAudioSource;
    /// <summary>
    /// A single instance shared by reference, so later writes to m_fValue reach every DataReaction
    /// without reassigning it.
    /// </summary>
    private ReactionData m_reactionDataPass = new ReactionData();
    /// <summary>
    /// True while the hold before decreasing is pending; react cancels that hold when it sees this
    /// flag.
    /// </summary>
    public bool m_bWaitForDelay;

    public override void Awake()
    {
        base.Awake();
        m_miAudioSource = MiAudioSource.miAudioSource(gameObject , m_audioSource);
        m_reactionDataPass.m_fValue = m_fProgress;
        setReactionValues(m_reactionDataPass);
        enabled = false;
        // Non-positive durations become tiny ones so the divisions in Update stay finite.
        if (m_fIncreaseTime <= 0f)
            m_fIncreaseTime = 0.0001f;
        if (m_fDecreaseTime <= 0f)
            m_fDecreaseTime = 0.0001f;
        m_bIncrease = false;
        m_fCurrentTime = m_fIncreaseTime;
    }

    public void setReactionValues(ReactionData _reactionData)
    {
        for (int i = 0; i < m_arrayReactions.Length; i++)
        {
            if (m_arrayReactions[i] is DataReaction)
            {
                ((DataReaction)m_arrayReactions[i]).m_reactionData = _reactionData;
            }
        }
    }

    public override void react()
    {
        // When idle, the clock restarts at 0. If the value is idle at 1 after a hold, the next
        // Update ends at once without rerunning OnTrue, and the hold starts again.
        if (!enabled)
        {
            enabled = true;
            m_fCurrentTime = 0f;
        }
        else if (!m_bIncrease)
        {
            // During a decrease, converts the elapsed time so progress carries on from the same
            // value. With decrease time 2 and 0.5 s elapsed the value is 0.75; with increase time
            // 1 the clock becomes 0.75, which gives 0.75 again.
            m_fCurrentTime = (1f - m_fCurrentTime / m_fDecreaseTime) * m_fIncreaseTime;
        }
        if (m_bWaitForDelay)
        {
            StopAllCoroutines();
        }
        m_bIncrease = true;
    }

    private void Update()
    {
        m_fCurrentTime += Time.deltaTime;
        if (m_bIncrease && m_fProgress < 1f)
        {
            m_fProgress = m_fCurrentTime / m_fIncreaseTime;
            m_reactionDataPass.m_fValue = m_fProgress;
        }
        else if (!m_bIncrease && m_fProgress > 0f)
        {
            m_fProgress = 1f - m_fCurrentTime / m_fDecreaseTime;
            m_reactionDataPass.m_fValue = m_fProgress;
        }
        else
        {
            // At an end: OnTrue or OnFalse fires only when m_bIsValue changes, updating stops, and
            // the overshoot of the last step is clamped.
            if (m_bIncrease && !m_bIsValue)
            {
                onTrue();
                m_bIsValue = true;
            }
            else if ((!m_bIncrease) && m_bIsValue)
            {
                onFalse();
                m_bIsValue = false;
            }
            enabled = false;
            m_fProgress = Mathf.Clamp01(m_fProgress);
            // Only a finished increase with a positive delay schedules the decrease; with no delay
            // the value stays at 1 until switchDirection or stop.
            if (m_fDecreaseDelay > 0f && m_bIncrease)
            {
                StartCoroutine(waitForDelay());
                m_bWaitForDelay = true;
            }
            if (m_audioSource != null && m_audioSource.isPlaying)
            {
                m_audioSource.Stop();
            }
        }
        // The children are called on every Update, the final one included.
        execute();
    }

    private void execute()
    {
        for (int i = 0; i < m_arrayReactions.Length; i++)
        {
            m_arrayReactions[i].react();
        }
    }

    private void onTrue()
    {
        for (int i = 0; i < m_arrayReactionsOnTrue.Length; i++)
        {
            m_arrayReactionsOnTrue[i].react();
        }
    }

    private void onFalse()
    {
        for (int i = 0; i < m_arrayReactionsOnFalse.Length; i++)
        {
            m_arrayReactionsOnFalse[i].react();
        }
    }

    /// <summary>
    /// After the hold, starts the decrease from time 0 and plays the audio, the only place where it
    /// is started.
    /// </summary>
    private IEnumerator waitForDelay()
    {
        yield return new WaitForSeconds(m_fDecreaseDelay);
        m_bIncrease = false;
        m_fCurrentTime = 0f;
        m_bWaitForDelay = false;
        enabled = true;
        if (m_audioSource != null && !m_audioSource.isPlaying)
        {
            m_miAudioSource.play();
        }
    }

    /// <summary>
    /// Snaps the value to 0 at once, pushes it to the children, silences the audio and cancels any
    /// hold, without running OnFalse.
    /// </summary>
    public void stop()
    {
        m_bIncrease = false;
        m_fCurrentTime = 0f;
        m_bWaitForDelay = false;
        m_fProgress = 0f;
        m_reactionDataPass.m_fValue = m_fProgress;
        execute();
        if (m_audioSource != null && m_audioSource.isPlaying)
        {
            m_audioSource.Stop();
        }
        StopAllCoroutines();
        enabled = false;
    }

    /// <summary>
    /// Reverses mid-run while keeping the current value. Increasing at 0.25 s with increase time 1
    /// gives 0.25; with decrease time 2 the clock becomes 1.5, and 1 - 1.5/2 = 0.25.
    /// </summary>
    public void switchDirection()
    {
        m_bIncrease = !m_bIncrease;
        if (m_bIncrease)
        {
            m_fCurrentTime = (1f - m_fCurrentTime / m_fDecreaseTime) * m_fIncreaseTime;
        }
        else
        {
            m_fCurrentTime = (1f - m_fCurrentTime / m_fIncreaseTime) * m_fDecreaseTime;
        }
        m_bWaitForDelay = false;
        enabled = true;
    }
}

/*
 * Turns the incoming reaction value into a progress value between 0 and 1 and shares it with child
 * data reactions through one ReactionData object. At the edges and plateaus of that progress it
 * fires the on-true, stay-true, on-false and stay-false reaction lists. Each react call raises
 * progress through bIncrease, while Update lowers it through bDecrease, so the enabled flag acts
 * as the switch for decay. In INCREASE mode react runs the children itself and decay starts only
 * after the delay coroutine, once progress holds at 1. In BOTH mode decay runs alongside increase
 * whenever progress has moved, and the children run from Update.
 */
using UnityEngine;
using System.Collections;

public class ReactionProgress : DataReaction {
    /// <summary>
    /// INCREASE means decay waits out the delay after reaching 1, or never runs when there is no
    /// delay. BOTH means decay runs every frame alongside increase. NONE is only the value held
    /// before Awake picks a mode.
    /// </summary>
    private enum enumState {
        INCREASE,
        BOTH,
        NONE
    }

    /// <summary>
    /// Children that run on every step; any that are DataReaction read progress from
    /// m_reactionDataPass.
    /// </summary>
    public Reaction[]	m_arrayReactions;
    public Reaction[]	m_arrayReactionsOnTrue;
    public Reaction[]	m_arrayReactionsOnStayTrue;
    public Reaction[]	m_arrayReactionsOnFalse;
    public Reaction[]	m_arrayReactionsOnStayFalse;

    public float	m_fIncreaseSpeed = 1.0f;
    public float	m_fDecreaseSpeed;       // per Second
    public float	m_fDecreaseDelay;       // in Seconds

    /// <summary>
    /// Current progress, held within 0 to 1 by bIncrease and bDecrease.
    /// </summary>
    private float	m_fProgress;
    /// <summary>
    /// Progress at the end of the previous react, used to fire onTrue and onFalse once per edge and
    /// to detect movement in BOTH mode.
    /// </summary>
    private float	m_fLastProgress;
    private MiAudioSource m_miAudioSource;

    public AudioSource m_audioSource;

    /// <summary>
    /// One object is handed to all DataReaction children, so writing its m_fValue is enough for
    /// every child to see the new progress.
    /// </summary>
    private ReactionData m_reactionDataPass = new ReactionData();
    private enumState	m_enumState = enumState.NONE;

    public override void Awake() {
        base.Awake();

        m_miAudioSource = MiAudioSource.miAudioSource( gameObject, m_audioSource );

        // Children receive the shared object before any react, starting at progress 0.
        m_reactionDataPass.m_fValue = m_fProgress;
        setReactionValues( m_reactionDataPass );
        enabled = false;                    // we need this script first with onProgress, later it will reenabled

        // Example: decrease speed 0.5 with delay 0 gives BOTH; speed 0.5 with delay 2 gives
        // INCREASE with delayed decay; speed 0 gives INCREASE with no decay at all.
        if (m_fDecreaseSpeed > 0 && m_fDecreaseDelay == 0) {
            m_enumState = enumState.BOTH;
        } else {
            m_enumState = enumState.INCREASE;
        }

    }

    public void setReactionValues( ReactionData _reactionData ) {
        for (int i = 0; i < m_arrayReactions.Length; i++) {
            if (m_arrayReactions[i] is DataReaction) {
                ((DataReaction)m_arrayReactions[i]).m_reactionData = _reactionData;
            }
        }
    }

    public override void react() {
        switch( m_enumState) {
            case enumState.INCREASE:
                if (!bIncrease() ) {
                    // Progress hit a bound on this step. With a delay set, decay pauses. Only at
                    // the top does the stay-true list fire and the delay timer restart, so each
                    // react at 1 pushes the start of decay back again.
                    if ( m_fDecreaseDelay > 0 ) {
                        if ( enabled )
                            enabled = false;
                        if ( m_fProgress == 1 ) {
                            onStayTrue();
                            StopAllCoroutines();
                            StartCoroutine( waitForDelay() );
                        }
                    }
                } else if (m_audioSource != null && ! m_audioSource.isPlaying)
                    m_miAudioSource.play();
                execute();
                break;


            case enumState.BOTH:
                if (!bIncrease() ) {
                    onStayTrue();
                } else if (m_audioSource != null && !m_audioSource.isPlaying)
                    m_miAudioSource.play();

                // Update-driven decay and child execution are switched on only when progress
                // actually moved; at a plateau they stay off.
                if ( !enabled && m_fProgress != m_fLastProgress ) {
                    enabled = true;
                }
                break;
        }

        // Stored after the mode branch, so the next bIncrease compares against the value left by
        // this call.
        m_fLastProgress = m_fProgress;
    }

    private bool bIncrease() {

        // Example: value 1, speed 1 and deltaTime 0.02 add 0.02 per call, so progress takes about
        // 50 frames to go from 0 to 1. A negative incoming value lowers progress instead.
        m_fProgress += m_reactionData.m_fValue * m_fIncreaseSpeed * Time.deltaTime;

        if (m_fProgress >= 1) {
            m_fProgress = 1;
            m_reactionDataPass.m_fValue = m_fProgress;
            // Edge test: onTrue fires only on the call that first reaches 1, not while progress
            // stays there.
            if (m_fProgress != m_fLastProgress) {
                if (m_audioSource != null && m_audioSource.isPlaying)
                    m_audioSource.Stop();
                onTrue();
            }
            return false;
        } else if (m_fProgress <= 0) {
            m_fProgress = 0;
            m_reactionDataPass.m_fValue = m_fProgress;
            // On first reaching 0, the pending delay coroutine is cancelled and decay stops.
            if (m_fProgress != m_fLastProgress) {
                onFalse();
                StopAllCoroutines();
                if (enabled)
                    enabled = false;
            }
            return false;
        } else {
            m_reactionDataPass.m_fValue = m_fProgress;
            return true;
        }
    }

    // decrease over Time
    private bool	bDecrease() {
        m_fProgress -= m_fDecreaseSpeed * Time.deltaTime;
        if (m_fProgress <= 0) {
            m_fProgress = 0;
            // Zeroing the last value keeps a later bIncrease clamped at 0 from firing onFalse
            // again, since Update fires it here instead.
            m_fLastProgress = 0;
            m_reactionDataPass.m_fValue = m_fProgress;
            return false;
        } else {
            m_reactionDataPass.m_fValue = m_fProgress;
            return true;
        }
    }

    private void Update() {
        // When decay reaches 0, stay-false and then onFalse fire once, because disabling ends
        // further Update calls.
        if ( !bDecrease() ) {
            onStayFalse();

            if ( enabled ) {
                enabled = false;
                onFalse();
            }
        }
        execute();
    }

    /// <summary>
    /// Started only in INCREASE mode after progress holds at 1. After the delay it enables Update,
    /// so decay begins, and restarts the sound.
    /// </summary>
    IEnumerator waitForDelay( )  {
        yield return new WaitForSeconds( m_fDecreaseDelay );
        if (!enabled)
            enabled = true;
        if (m_audioSource != null && ! m_audioSource.isPlaying)
            m_miAudioSource.play();
    }

    private void execute() {
        for (int i = 0; i < m_arrayReactions.Length; i++) {
            m_arrayReactions[i].react();
        }
    }

    private void onTrue() {
        for (int i = 0; i < m_arrayReactionsOnTrue.Length; i++) {
            m_arrayReactionsOnTrue[i].react();
        }
    }
    private void onStayTrue() {
        for (int i = 0; i < m_arrayReactionsOnStayTrue.Length; i++) {
            m_arrayReactionsOnStayTrue[i].react();
        }
    }
    private void onFalse() {
        for (int i = 0; i < m_arrayReactionsOnFalse.Length; i++) {
            m_arrayReactionsOnFalse[i].react();
        }
        // Sound is stopped whenever progress falls to 0.
        if (m_audioSource != null && m_audioSource.isPlaying)
            m_audioSource.Stop();
    }
    private void onStayFalse() {
        for (int i = 0; i < m_arrayReactionsOnStayFalse.Length; i++) {
            m_arrayReactionsOnStayFalse[i].react();
        }
    }
}

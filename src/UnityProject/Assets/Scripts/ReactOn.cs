/*
 * Base trigger that turns a boolean condition into reaction calls. Each Update compares check()
 * with m_bIsValue and uses the execute mode and the previous result to decide whether a run is
 * pending. It runs every reaction in the array once the pending time exceeds the delay. Subclasses
 * either override check() for this polling path, or disable the component and call execute()
 * straight from physics callbacks. setReactionValues hands data to data-driven reactions.
 */
using UnityEngine;

public class ReactOn : GameMonoBehaviour
{
    public Reaction[] m_arrayReactions;
    public float m_fDelayExecute = 0.0f;
    public bool m_bIsValue = true;
    public bool m_bEnableCol = true;
    private bool m_bShouldExecute;
    private float m_fTimeSinceShouldExecute;
    public enum m_enumExecuteMode
    {
        ExecuteOnChangeToTrue,
        ExecuteOnChange,
        ExecuteOnIsValue
    }
    public m_enumExecuteMode m_ExecuteMode;
    private bool m_bLastCheckValue;
	
    public override void Awake()
    {
        base.Awake();
        // Seeds the previous result with the opposite of m_bIsValue. When m_bIsValue is true this
        // starts at false, so a condition already true on the first Update counts as a change.
        m_bLastCheckValue = !m_bIsValue;
    }

    /// <summary>
    /// All ReactOn triggers get re-used by lots of behaviours.
    /// However we need to set it some default values or they will cause an error.
    /// This func must be called for every object before they all go off at once!
    /// </summary>
    public void setReactionValues(ReactionData _reactionData)
    {
        // Entries that are not a DataReaction, null entries included, are skipped.
        for (int i = 0; i < m_arrayReactions.Length; i++)
        {
            if (m_arrayReactions[i] is DataReaction)
            {
                ((DataReaction)m_arrayReactions[i]).m_reactionData = _reactionData;
            }
        }
    }

    public virtual void Update()
    {
        // True when the condition matches m_bIsValue, so the modes below work on "matches" rather
        // than on the raw check.
        bool bCheck = (check() == m_bIsValue) ? true : false;
        switch(m_ExecuteMode)
        {
            case m_enumExecuteMode.ExecuteOnChangeToTrue:
                if (bCheck != m_bLastCheckValue && bCheck == true)
                {
                    m_bShouldExecute = true;
                }
                else if (!bCheck)
                {
                    // Dropping back to a mismatch cancels a pending run, so the match must hold
                    // for the whole delay.
                    m_bShouldExecute = false;
                }
                break;
            case m_enumExecuteMode.ExecuteOnChange:
                // A change in either direction schedules a run, and a later change does not cancel
                // it; it fires once after the delay.
                if (bCheck != m_bLastCheckValue)
                {
                    m_bShouldExecute = true;
                }
                break;
            case m_enumExecuteMode.ExecuteOnIsValue:
                // Keeps a run pending while the match holds. With delay 0.5 and 0.2 s frames it
                // fires at 0.6 s, clears, then starts counting again, so it repeats every 0.6 s.
                if (bCheck == true)
                {
                    m_bShouldExecute = true;
                }
                else
                {
                    m_bShouldExecute = false;
                }
                break;
        }
        if (m_bShouldExecute)
        {
            m_fTimeSinceShouldExecute += Time.deltaTime;
            // Strict comparison: with a zero delay the run happens on the first frame with a
            // positive deltaTime.
            if (m_fTimeSinceShouldExecute > m_fDelayExecute)
            {
                execute();
                m_bShouldExecute = false;
                m_fTimeSinceShouldExecute = 0f;
            }

        }
        else
        {
            m_fTimeSinceShouldExecute = 0f;
        }
        m_bLastCheckValue = bCheck;
    }

    protected virtual bool check()
    {
        // Default condition is always false, so the outcome depends only on m_bIsValue and the
        // mode.
        return false;
    }


    /// <summary>
    /// Executes all the reactions attached to this trigger object.
    /// </summary>
    protected void execute()
    {
        for (int l_iCounter = 0; l_iCounter < m_arrayReactions.Length; ++l_iCounter)
        {
            // A null slot is logged and skipped, so the remaining reactions still run.
            if (m_arrayReactions[l_iCounter] != null)
            {
                m_arrayReactions[l_iCounter].react();
            }
            else
            {
                Debug.LogError(gameObject.name + " m_arrayReactions null item!");
            }
        }
    }

}

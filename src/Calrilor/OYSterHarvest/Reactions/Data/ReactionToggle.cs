/*
 * Alternates between two reactions. Each react runs the true reaction while the flag is false and
 * the false reaction while it is true, then flips the flag.
 */
using UnityEngine;

public class ReactionToggle : Reaction
{
    public Reaction m_reactionTrue;
    public Reaction m_reactionFalse;

    [SerializeField]
    private bool m_bCurrent = false;

    public bool value {
        get { return m_bCurrent; }
        // Assigning a different value goes through react, which performs the flip; assigning the
        // current value does nothing.
        set {
            if (m_bCurrent != value)
                react();
        }
    }
    public override void react()
    {
        if (m_bCurrent) {
            m_reactionFalse.react();
        } else {
            m_reactionTrue.react();
        }

        m_bCurrent = !m_bCurrent;

    }

}

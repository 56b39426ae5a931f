/*
 * On each react calls stop on the linked ReactionAutoProgress.
 */
using UnityEngine;

public class ReactionStopAutoProgress : Reaction{

    public ReactionAutoProgress m_reactionAutoProgress;

    public override void react()
    {
        m_reactionAutoProgress.stop();
    }


}

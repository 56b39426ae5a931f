/*
 * On each react reverses the direction of the linked ReactionAutoProgress.
 */
using UnityEngine;

public class ReactionSwitchAutoProgress : Reaction{

	public ReactionAutoProgress m_reactionAutoProgress;

    public override void react() {
		m_reactionAutoProgress.switchDirection();

    }


}

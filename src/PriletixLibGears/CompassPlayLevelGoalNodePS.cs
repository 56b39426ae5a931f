/*
 * A Reaction that replays the particle effect on the goal node and on the static goal node,
 * skipping any that is unset.
 */
using UnityEngine;

public class CompassPlayLevelGoalNodePS : Reaction {
	
	public override void react() {
		if (LevelGoalNode.s_levelGoalNode != null) {
			LevelGoalNode.s_levelGoalNode.playParticleSystem();
		}
		
		if (LevelGoalNode.s_levelGoalNodeStatic != null) {
			LevelGoalNode.s_levelGoalNodeStatic.playParticleSystem();
		}
	}
}

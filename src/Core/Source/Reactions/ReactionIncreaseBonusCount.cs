using UnityEngine;

public class ReactionIncreaseBonusCount : Reaction
{
	public override void react()
	{
		// Every react calls the increment, so a repeated trigger counts again.
		InGameStats.increseCollectedBonusCount();
	}
	
}

/*
 * Asks the StarsManager singleton to play its collectable sound when fired.
 */
using UnityEngine;

public class ReactionPlayCollectableSound : Reaction
{
	public override void  react()
	{
		StarsManager.instance.playCollectableSound();
	}
}

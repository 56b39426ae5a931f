using UnityEngine;

public class ReactionIgnoreCol : Reaction
{
	public override void  Awake()
	{
		base.Awake();
	}

	public override void  react()
	{
		// Moves the whole object to the IgnoreAll layer; nothing here restores the previous layer.
		gameObject.layer = (int)enumLayer.IgnoreAll;
	}
	
}

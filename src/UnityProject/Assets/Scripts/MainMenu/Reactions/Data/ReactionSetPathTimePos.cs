/*
 * On each react copies the incoming progress value into the linked MiPath's ActualTimePos. Awake
 * logs an error when no path is linked.
 */
using UnityEngine;

public class ReactionSetPathTimePos : DataReaction{

	public MiPath m_pathToMove;

	public override void Awake()
	{
		base.Awake();
		
		if(m_pathToMove==null)
		{
			Debug.LogError("Reaction not attached to Path Component!");
		}
	}

	public override void react()
	{
		m_pathToMove.ActualTimePos = m_reactionData.m_fValue;
	}

}

/*
 * On each react logs the incoming reaction value as an error. Awake looks for a MiPath on the same
 * object and logs an error when there is none.
 */
using UnityEngine;

public class ReactionTest : DataReaction{

	MiPath m_pathToMove;

	public override void Awake()
	{
		base.Awake();
		
		m_pathToMove = GetComponent<MiPath>();
		
		if(m_pathToMove==null)
		{
			Debug.LogError("Reaction not attached to Path Component!");
		}
		

	}

	public override void react()
	{
		Debug.LogError(m_reactionData.m_fValue);
	}

}

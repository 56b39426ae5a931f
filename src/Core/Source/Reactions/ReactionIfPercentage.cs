/*
 * Compares the shared data value with m_fProgressNeeded each time it fires and uses the
 * component's enabled flag as the current result. Crossing to true runs the on-true reactions
 * once, and while it stays enabled Update fires m_arrayReactions every frame. Dropping below the
 * threshold runs the on-false reactions once.
 */
using UnityEngine;

public class ReactionIfPercentage : DataReaction
{
	public Reaction[] m_arrayReactions;
	public Reaction[] m_arrayReactionsOnTrue;
	public Reaction[] m_arrayReactionsOnFalse;
	
	public float m_fProgressNeeded = 0.5f;

	public override void  Awake()
	{
		base.Awake();
		
		enabled = false;
	}

	public override void  react()
	{
		check(m_reactionData.m_fValue);
	}

	private void  check(float _fProgress)
	{
		if (_fProgress >= m_fProgressNeeded)
		{
			if (!enabled)
			{
				enabled = true;
				onTrue();
			}
		}
		else if (enabled)
		{
			enabled = false;
			onFalse();
		}
	}

	private void  Update()
	{
		for (int i = 0; i < m_arrayReactions.Length; i++)
		{
			m_arrayReactions[i].react();

		}
	}
	
	private void  onTrue()
	{
		for (int i = 0; i < m_arrayReactionsOnTrue.Length; i++)
		{
			m_arrayReactionsOnTrue[i].react();
		}
	}
	
	
	private void  onFalse()
	{
		for (int i = 0; i < m_arrayReactionsOnFalse.Length; i++)
		{
			m_arrayReactionsOnFalse[i].react();
		}
	}

}

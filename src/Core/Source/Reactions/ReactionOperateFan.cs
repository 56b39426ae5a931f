/*
 * Drives its own 0..1 progress toward 1 or 0 and passes it to child reactions through a private
 * ReactionData that Awake assigns to each DataReaction child. react watches the incoming value: at
 * or above m_fStartTrueValue it starts increasing, at or below m_fStartFalseValue it starts
 * decreasing, and each switch re-enables Update. Update moves the progress and runs the children
 * every frame; on reaching an end it fires the matching on-true or on-false reactions once and
 * stops.
 */
using UnityEngine;

public class ReactionOperateFan : DataReaction
{
	public Reaction[] m_arrayReactions = new Reaction[0];
	
	public float m_fSpeed = 0.05f;
	public float m_fMinSpeed = 0.5f;
	private float m_fProgress = 0.0f;
	public float m_fStartFalseValue = -0.5f;
	public float m_fStartTrueValue = 0.5f;
	
	private bool m_bIncrease = false;
	private bool m_bIsValue = false;
	
	
	public Reaction[] m_arrayReactionsOnTrue = new Reaction[0];
	public Reaction[] m_arrayReactionsOnFalse = new Reaction[0];

	private ReactionData m_reactionDataPass = new ReactionData();

	public override void Awake ()
	{
		base.Awake ();
		enabled = false;
		m_reactionDataPass.m_fValue = m_fProgress;
		setReactionValues(m_reactionDataPass);
	}
	
	public void setReactionValues(ReactionData _reactionData)
	{
		foreach (Reaction reaction in m_arrayReactions)
		{
			if (reaction is DataReaction)
			{
				((DataReaction)reaction).m_reactionData = _reactionData;
			}
		}
	}

	public override void react()
	{
		check(m_reactionData.m_fValue);
	}

	private void check(float _fProgress)
	{
		if (_fProgress >= m_fStartTrueValue && !m_bIncrease)
		{
			switchDirection();
		}
		else if (_fProgress <= m_fStartFalseValue && m_bIncrease)
		{
			switchDirection();
		}
	}

	private void  Update()
	{
		// The rate is |input × m_fSpeed| but at least m_fMinSpeed per second; with the defaults
		// and input 4, 4 × 0.05 = 0.2 is raised to 0.5, so a full sweep takes two seconds.
		m_fProgress = Mathf.Clamp01(m_fProgress + Mathf.Max(Mathf.Abs(m_reactionData.m_fValue * m_fSpeed), m_fMinSpeed) * Time.deltaTime * (m_bIncrease ? 1.0f : -1.0f));
		
		if (m_fProgress >= 1.0f && m_bIncrease && !m_bIsValue)
		{
			m_bIsValue = true;
			onTrue();
			enabled = false;
		}
		else if (m_fProgress <= 0f && !m_bIncrease && m_bIsValue)
		{
			m_bIsValue = false;
			onFalse();
			enabled = false;
		}
		
		m_reactionDataPass.m_fValue = m_fProgress;
		execute();
	}

	private void  execute()
	{
		foreach (Reaction reaction in m_arrayReactions)
		{
			reaction.react();
		}
	}
	
	private void  onTrue()
	{
		foreach (Reaction reaction in m_arrayReactionsOnTrue)
		{
			reaction.react();
		}
	}
	
	
	private void  onFalse()
	{
		foreach (Reaction reaction in m_arrayReactionsOnFalse)
		{
			reaction.react();
		}
	}
	
	public void switchDirection()
	{
		m_bIncrease = !m_bIncrease;
		enabled = true;
	}
}

/*
 * After react, checks every frame whether the linked animation has stopped playing, then runs its
 * reaction list once and disables itself.
 */
using UnityEngine;

public class ReactionWaitAnim : Reaction{

	public Animation m_animPlay;
	public Reaction[]   m_arrayReactions;

	public override void Awake()
	{
		base.Awake();
		if(m_animPlay==null)
		{
			Debug.LogError("Animation is missing!");
		}
		enabled = false;
	}

	public override void react()
	{
		enabled=true;
	}

	void Update()
	{
		// If the animation is not playing when react arrives, the list runs on the very next
		// frame.
		if(!m_animPlay.isPlaying)
		{
			execute();
			enabled=false;
		}
	}

	private void execute()
	{
		for (int i = 0; i < m_arrayReactions.Length; i++)
		{
			m_arrayReactions[i].react();
		}
	}

}

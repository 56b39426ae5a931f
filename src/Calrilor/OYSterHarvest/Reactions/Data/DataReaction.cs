using UnityEngine;

// a reaction that reads the ReactionData handed on by its trigger or generator
public class DataReaction : Reaction
{
	public ReactionData m_reactionData = new ReactionData();
}

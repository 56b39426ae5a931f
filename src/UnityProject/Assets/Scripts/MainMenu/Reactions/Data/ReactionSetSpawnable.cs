/*
 * On each react writes m_bSetToValue into the linked SpawnableObject's spawnable flag without
 * respawning it. Awake logs when the link is missing.
 */
using UnityEngine;

public class ReactionSetSpawnable : Reaction{

	public SpawnableObject m_spawnableObject;
	public bool m_bSetToValue = false;
	
	public override void Awake()
	{
		base.Awake();

		if (m_spawnableObject == null)
		{
			Debug.LogError("SpawnableObject (Script) is missing!");
		}
	}
	
	public override void react()
	{
		m_spawnableObject.m_bSpawnable = m_bSetToValue;
	}
	
}

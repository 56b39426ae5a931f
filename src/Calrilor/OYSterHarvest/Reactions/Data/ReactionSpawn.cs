/*
 * On each react, respawns the SpawnableObject that Awake found on the same GameObject, then sets
 * its spawnable flag to m_bSetSpawnableValue. Because the respawn runs first, the new flag value
 * applies after it. Awake logs an error when the component is absent.
 */
using UnityEngine;

public class ReactionSpawn : Reaction{

	private SpawnableObject m_spawnableObject;
			[FindLink("The Spawnable Value that will be Set")]
			public bool m_bSetSpawnableValue = false;

			[FindLink]
	public ReactionSpawn tempTestLALALALALLALALALA;
	[FindLink]
	public string m_strMama="haha";

	public ReactionSpawn(ref int bla)
	{

	}

	public override void Awake()
	{
		base.Awake();

		m_spawnableObject = GetComponent<SpawnableObject>();

		if (m_spawnableObject == null)
		{
			Debug.LogError("SpawnableObject (Script) is missing!");
		}
	}
	
	public override void react()
	{
		Debug.LogWarning("ReactionSpawn is reacting!");
		m_spawnableObject.respawn();
		m_spawnableObject.m_bSpawnable = m_bSetSpawnableValue;
	}


}

/*
 * On each react asks the SpawnPoint on the same GameObject to respawn its objects. Awake logs an
 * error when it is missing.
 */
using UnityEngine;

public class ReactionSpawnPointRespawn : Reaction{

	SpawnPoint m_spawnPoint;
	
	public override void Awake()
	{
		base.Awake();

		m_spawnPoint = GetComponent<SpawnPoint>();

		if (m_spawnPoint == null)
		{
			Debug.LogError("SpawnPoint (Script) is missing!");
		}
	}
	
	public override void react()
	{
		m_spawnPoint.respawnObjects();
	}

}

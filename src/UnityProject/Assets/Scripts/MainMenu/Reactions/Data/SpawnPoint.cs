/*
 * Looks up the SpawnableObjects on this object and its active children on each call, then calls
 * respawn on each of them.
 */
using UnityEngine;

// respawns the SpawnableObjects under it
public class SpawnPoint : MonoBehaviour
{
	public void respawnObjects()
	{
		SpawnableObject[] arSpawnableObjects = GetComponentsInChildren<SpawnableObject>();
		for(int i = 0; i < arSpawnableObjects.Length; i++)
		{
			arSpawnableObjects[i].respawn();
		}
	}
}

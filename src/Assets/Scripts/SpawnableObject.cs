/*
 * After GameMonoBehaviour's Awake caches the transform, Awake records position and rotation.
 * respawn restores them and zeroes any rigidbody's velocities. When m_bSpawnable is false it
 * returns false and moves nothing.
 */
using UnityEngine;

public class SpawnableObject : GameMonoBehaviour
{
	public bool m_bSpawnable = true;

	protected Rigidbody m_rigidThis;
	private Vector3 m_v3StartPosition;
	private Quaternion m_quatStartRotation;

	public override void Awake()
	{
		base.Awake();
		m_rigidThis = rigidbody;
		m_v3StartPosition = m_transThis.position;
		m_quatStartRotation = m_transThis.rotation;
	}

	// puts the object back where it started; false if it may not spawn
	public virtual bool respawn()
	{
		if(!m_bSpawnable)
		{
			return false;
		}
		m_transThis.position = m_v3StartPosition;
		m_transThis.rotation = m_quatStartRotation;
		if(m_rigidThis != null)
		{
			m_rigidThis.velocity = Vector3.zero;
			m_rigidThis.angularVelocity = Vector3.zero;
		}
		return true;
	}
}

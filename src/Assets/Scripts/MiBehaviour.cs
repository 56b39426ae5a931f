/*
 * Caches the transform in Awake. Subclasses that override it must call base.Awake.
 */
using UnityEngine;

public class MiBehaviour : MonoBehaviour
{
	protected Transform m_transThis;

	protected virtual void Awake()
	{
		m_transThis = transform;
	}
}

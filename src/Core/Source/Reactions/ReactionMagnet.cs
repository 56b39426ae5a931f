/*
 * Pulls any rigidbody staying in this trigger toward it in the X-Z plane with force m_fForce, and
 * does nothing while the time scale is zero; react itself does nothing.
 */
using UnityEngine;

public class ReactionMagnet : Reaction
{
	public float m_fForce = 1.0f;

	public override void  Awake()
	{
		base.Awake();
	}
    
    public override void  react()
	{
	}

	void OnTriggerStay (Collider _collider)
	{
		if (Time.timeScale == 0.0)
			return;
		Rigidbody l_rigidbody = _collider.rigidbody;
        
		if (l_rigidbody != null)
		{
			Transform l_trans = _collider.transform;

			Vector3 l_v3Direction = (new Vector3(m_transThis.position.x, 0, m_transThis.position.z) - new Vector3(l_trans.position.x, 0, l_trans.position.z)).normalized;
			l_rigidbody.AddForce(l_v3Direction * m_fForce);
		}
	}
}

using UnityEngine;


public class DockingStation : ReactOn
{
#region VARIABLES
	bool m_bDocked;
	
	public float m_fForce = 50f;
	public float m_fMinDistance = 3f;
#endregion

	public override void Awake()
	{
		base.Awake();
		enabled = false;
	}


	#region FUNCTIONS
	//actually gets the player out of the docking station, when he is sucked in, but the reaction is executed as soon as he has passed the outer border
	private void OnTriggerStay(Collider _colliderEnter)
	{
		if(Time.timeScale == 0 || s_Player == null)
		{
			return;
		}
		
		if(_colliderEnter.transform == s_Player.m_transPlayer && !m_bDocked)
		{
			Transform trans = _colliderEnter.transform;
			// Distance is measured on the x/z plane only, so height never blocks docking.
			if(Vector2.Distance(new Vector2(trans.position.x,trans.position.z),new Vector2(m_transThis.position.x,m_transThis.position.z)) < m_fMinDistance)
			{
				//stop him with a hard brake
				_colliderEnter.rigidbody.drag = 100f;
				// Set before execute so the reaction fires only once.
				m_bDocked = true;
				execute();
			}
			else
			{
				// The direction is not normalized, so the pull grows with distance; for example, 5
				// units away at force 50 gives speed 250.
				Vector3 direction = new Vector3(m_transThis.position.x,0,m_transThis.position.z) - new Vector3(trans.position.x,0,trans.position.z);
				_colliderEnter.rigidbody.velocity = direction * m_fForce;
			}
		}	
	}
	#endregion
}

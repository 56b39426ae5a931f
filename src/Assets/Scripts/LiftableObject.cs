/*
 * A spawnable physics object that a wind cylinder spirals upward, then holds in the air and
 * finally drops under gravity. hitByWindCylinder stores the cylinder's per-step force, axis point
 * and spin direction and switches to Lift. FixedUpdate then runs lift() each physics step until
 * the object rises above s_iDepthOfPlayer, and then inAir() until it may drop. exitWindCylinder
 * clears the hit flag that holds it in the air, and respawn resets the state to Grounded with
 * gravity off.
 */
using UnityEngine;

public class LiftableObject : SpawnableObject
{
	#region VARIABLES
	/// <summary>
	/// Upward movement per physics step larger than this counts as still rising in inAir.
	/// </summary>
	const float c_fUpMovementTolerance = 0.1f;
	public Reaction[] m_arrayReactionsOnLift;
	
	public enumState m_iState = enumState.Grounded;
	bool m_bHitByCylinder = false;
	private bool m_bOnceLifted;
	
	int m_iRotationDirection = 1;		//don't change this	
	public float m_fInAirTime;
	public float m_fImpulse = 10f;
	float m_fStopTime = 0f;
	private Vector3 m_v3ExternalForce;
	private Vector3 m_v3WindCylinderPos;
	private Vector3 m_v3SelfRotation = Vector3.zero;
	private Vector3 m_v3LastPosition;
	private Vector3 m_v3CurrentPosition;
	
	public enum enumState
	{
		Grounded,
		Lift,
		InAir,
		Dropping
	};
	#endregion
	
	public override void Awake()
	{
		base.Awake();
		// Random spin vector of length up to 10, applied as torque on every lift step.
		m_v3SelfRotation = Random.insideUnitSphere * 10;
		m_rigidThis.Sleep();
	}
	
	#region RESPAWN
	public override bool respawn()
	{
		// If the base respawn fails, the lift state is left unchanged.
		if(!base.respawn())
		{
			return false;
		}
		
		setDefaultValues();
		return true;
	}
	
	private void setDefaultValues()
	{
		m_iState = enumState.Grounded;
		m_bHitByCylinder = false;
		m_bOnceLifted = false;
		// Gravity stays off until inAir switches to Dropping.
		m_rigidThis.useGravity = false;
	}
	#endregion
	
	#region FUNCTIONS
	
	public void FixedUpdate()
	{
		switch(m_iState)
		{
		case enumState.Lift:
			lift();
			break;
		case enumState.InAir:
			// The current and last positions bracket inAir, so it compares this step's position
			// with the previous step's.
			m_v3CurrentPosition = m_transThis.position;
			inAir();
			m_v3LastPosition = m_v3CurrentPosition;
			break;	
		}
	}
	
	private void grounded()
	{
		
	}
	
	private void lift()
	{
		m_transThis.position += m_v3ExternalForce;
		
		m_v3WindCylinderPos += m_v3ExternalForce;
		
		// The object orbits 10 degrees per step around the rising axis point, with the sign taken
		// from m_iRotationDirection.
		m_transThis.RotateAround(m_v3WindCylinderPos,Vector3.up,10 * m_iRotationDirection);
		
		m_rigidThis.AddRelativeTorque(m_v3SelfRotation * m_iRotationDirection);
		
		if(m_transThis.position.y > s_iDepthOfPlayer)
		{
			m_iState = enumState.InAir;
			m_fStopTime = Time.time + m_fInAirTime;
			// For example, at (3,y,4) with the axis at x=0, z=0, the push is (0.6,0,0.8) times
			// m_fImpulse, directed outward from the axis.
			if(gameObject.layer == (int)GameLayer.Liftable)
			{
				Vector3 v3CrossedDirection = new Vector3(m_transThis.position.x,0,m_transThis.position.z) - new Vector3(m_v3WindCylinderPos.x,0,m_v3WindCylinderPos.z);
				v3CrossedDirection = v3CrossedDirection.normalized;
				v3CrossedDirection.y = 0;
				m_rigidThis.AddForce(v3CrossedDirection * m_fImpulse,ForceMode.Impulse);
			}
		}
	}
	
	/// <summary>
	/// x and z are compared after truncation to int, so a move from 2.9 to 3.1 counts as sideways
	/// but a move from 2.1 to 2.9 does not.
	/// </summary>
	private void inAir()
	{
		//if moving sideways or upwards
		if(((int)m_v3CurrentPosition.x != (int)m_v3LastPosition.x || (int)m_v3CurrentPosition.z != (int)m_v3LastPosition.z) || m_v3CurrentPosition.y > m_v3LastPosition.y + c_fUpMovementTolerance)
		{
			//reset to enemy depth
			m_transThis.position = new Vector3(m_transThis.position.x,s_iDepthOfEnemies,m_transThis.position.z);
		}
		else if(!m_bHitByCylinder)
		{
			//make sure, it does not move while it is still being blown up
			if(Time.time > m_fStopTime)
			{
				// The object drops only after it has left the cylinder and m_fStopTime has passed.
				m_iState = enumState.Dropping;
				m_rigidThis.useGravity = true;
			}
		}
	}
	
	private void dropping()
	{
	}
	
	public void hitByWindCylinder(Vector3 _v3ExternalForce, int _iRotationDirection, Vector3 _v3WindCylinderPos)
	{		
		m_v3CurrentPosition = m_transThis.position;
		if(m_iState != enumState.InAir)
		{
			m_iState = enumState.Lift;
			//Set a backup state
			m_iRotationDirection = _iRotationDirection;
			m_v3ExternalForce = _v3ExternalForce;
			m_v3WindCylinderPos = _v3WindCylinderPos;
			
			//make sure, the height of the enemy is the same for calculations, since targets can be different levels
			float t = (m_v3CurrentPosition.y - m_v3WindCylinderPos.y) / m_v3ExternalForce.y;
			// Moves the axis point to the object's height. For example, an object at y=2, an axis
			// at y=0 and a force.y of 0.5 give t=4.
			m_v3WindCylinderPos += m_v3ExternalForce * t;
			
			m_rigidThis.useGravity = false;
			
			//just execute the reaction one time
			if(!m_bOnceLifted)
			{
				m_bOnceLifted = true;
				executeLiftReactions();
			}
		}
		m_bHitByCylinder = true;
	}
	
	public void exitWindCylinder()
	{
		m_bHitByCylinder = false;
	}
	
	private void executeLiftReactions()
	{
		for(int i=0;i<m_arrayReactionsOnLift.Length;i++)
		{
			m_arrayReactionsOnLift[i].react();
		}
	}
	#endregion
}

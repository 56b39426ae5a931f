/*
 * Drives a mine that rises to the depth in s_iDepthOfEnemies, then bobs around it until an object
 * on a layer in c_flagMineTrigger enters its trigger. While rising it sits on the IgnoreAll layer,
 * and reaching the depth restores its own layer. A trigger runs the range reactions at once and,
 * after m_fTimeDelay seconds, the explosion. The explosion pushes nearby rigidbodies and makes
 * m_goDamage live for one physics step. The mine then disables itself, and OnEnable resets its
 * state for reuse.
 */
using UnityEngine;
using System.Collections;

public class Mine : GameMonoBehaviour
{
	// attributes
	public Reaction[] m_arrayExplosionReactions; //example: animation, damage
	public Reaction[] m_arrayRangeReactions; //example: animation, sound
	public bool m_bEnabled = true;
	public float m_fTimeDelay = 3.0f;
	public float m_fDamage = 10.0f;
	public AnimationCurve m_acSpeedCurve;
	public Vector2 m_v2SpeedCurveMultiplier = new Vector2 (1, 1);
	public float m_fMaxPosOffset = 3.0f;
	public float m_fEplosionForceMul = 5;
	private float m_fSpeedUpCurveTime = 0.0f;
	private float m_fCurrentTime = 0.0f;
	private float m_fActualSpeed;
	private bool m_bExplode = false;
	private bool m_bTriggered = false;
	public bool m_bMoveUp = true;
	
	// references
	public Rigidbody m_rigidThis;
	private int m_iLayer;
	
	public GameObject m_goDamage;
	
	public Transform m_transShockwave;
	
	public override void  Awake ()
	{
		base.Awake ();
		
		if(m_rigidThis == null)
		{
			Debug.LogError("m_rigidThis not set");
		}
		
		m_fSpeedUpCurveTime = 0;
		m_fActualSpeed = m_acSpeedCurve.Evaluate(0) * m_v2SpeedCurveMultiplier.y;
		m_iLayer = gameObject.layer;
		
		if(m_bMoveUp)
		{
			gameObject.layer = (int)enumLayer.IgnoreAll;
		}
		m_transThis = m_rigidThis.transform;
		// Unparenting stops the shockwave transform from following the mine's movement.
		m_transShockwave.parent = null;
		this.enabled = m_bEnabled;
	}
	
	void OnTriggerEnter (Collider _collider)
	{
		// m_bTriggered blocks further triggers until waitForExplosion clears it.
		if(!m_bTriggered && (c_flagMineTrigger & (1 << _collider.gameObject.layer)) != 0)
		{
			m_bTriggered = true;
			StartCoroutine(explode());
			executeRange();
		}
	}
	
	void OnTriggerStay (Collider _collider)
	{
		// While paused no impulses are added.
		if (Time.timeScale == 0) 
		{
			return;
		}
		
		if(m_bExplode && (c_flagMineTrigger & (1 << _collider.gameObject.layer)) != 0)
		{
			Rigidbody rigid = _collider.rigidbody;
			
			if(rigid != null)
			{
				// Measuring from the mine's centre at the collider's own height makes the push
				// horizontal only.
				Vector3 direction = (_collider.transform.position - new Vector3(m_transThis.position.x, _collider.transform.position.y, m_transThis.position.z)).normalized;
				rigid.AddForce(direction *  m_fEplosionForceMul, ForceMode.Impulse);
			}
		}
	}
	
	void Update ()
	{
		if(m_bMoveUp)
		{
			m_fSpeedUpCurveTime += Time.deltaTime;
			// Only the sign of the height gap is kept: at depth 0 and y = -5, the vector (0,5,0)
			// normalizes to (0,1,0), so each frame moves up by speed times deltaTime.
			m_rigidThis.MovePosition(m_rigidThis.position + new Vector3(0f, (float)s_iDepthOfEnemies - m_transThis.position.y, 0f).normalized * m_fActualSpeed * Time.deltaTime);
			// x stretches curve time and y scales speed: with x = 2, one second in samples the
			// curve at 0.5.
			m_fActualSpeed = m_acSpeedCurve.Evaluate (m_fSpeedUpCurveTime/m_v2SpeedCurveMultiplier.x) * m_v2SpeedCurveMultiplier.y;
			if(m_rigidThis.position.y >= (float)s_iDepthOfEnemies)
			{
				m_bMoveUp = false;
				m_fCurrentTime = 0.0f;
				gameObject.layer = m_iLayer;
			}
		}
		else
		{
			m_fCurrentTime += Time.deltaTime;
			// Because the time was reset on arrival, bobbing starts at the depth and swings within
			// ±m_fMaxPosOffset, for example ±3.
			float height = Mathf.Sin(m_fCurrentTime) * m_fMaxPosOffset;
			m_rigidThis.position = new Vector3(m_rigidThis.position.x, (float)s_iDepthOfEnemies + height, m_rigidThis.position.z);
		}
	}
	
	void OnEnable ()
	{
		m_bExplode = false;
		m_bTriggered = false;
		m_bMoveUp = true;
		m_fSpeedUpCurveTime = 0.0f;
		m_fActualSpeed = m_acSpeedCurve.Evaluate (0) * m_v2SpeedCurveMultiplier.y;
	}
	
	IEnumerator explode()
	{
		yield return new WaitForSeconds(m_fTimeDelay);
		
		m_bExplode = true;
		
		StartCoroutine( waitForExplosion() );
	}
	
	IEnumerator waitForExplosion()
	{
		// The damage layer lasts from one fixed step to the next, so it can hit things during a
		// single physics update.
		yield return new WaitForFixedUpdate (); 
		//activate explosion collider
		m_goDamage.layer = (int)GameLayer.Damage;
		
		yield return new WaitForFixedUpdate ();
		
		//reset activated collider
		m_goDamage.layer = (int)enumLayer.IgnoreAll;
		gameObject.layer = (int)enumLayer.IgnoreAll;
		
		//reset mine to default state
		m_bExplode = false;
		m_bTriggered = false;
		
		execute();
		
		this.enabled = false;
	}
	
	void execute()
	{
		for (int i = 0; i < m_arrayExplosionReactions.Length; i++) 
		{
			m_arrayExplosionReactions[i].react();
		}
	}
	
	void executeRange()
	{
		for (int i = 0; i < m_arrayRangeReactions.Length; i++) 
		{
			m_arrayRangeReactions[i].react();
		}
	}
}

/*
 * Drives an enemy that first rises along Y to the shared enemy depth, with its speed taken from a
 * curve, and then locks its height and pushes itself toward the player with force. Update switches
 * between the two phases through m_bMoveUp, which OnEnable resets. Update also records the
 * velocity that OnCollisionEnter compares against, so that only a hard, direction-changing hit
 * fires the configured reactions. OnDisable releases the constraints and the tentacle gravity that
 * were set on arrival.
 */
using UnityEngine;

public class FlyToAI : GameMonoBehaviour {
	//speed up curve
	public AnimationCurve m_acSpeedCurve;
	private float m_fSpeedUpCurveTime = 0f;
	private float m_fActualSpeed;
	

	public Rigidbody m_rigidTentacle;
	private Rigidbody m_rigidThis;
    public AudioSource m_audioSource;
	private MiAudioSource m_miAudioSource;

    public AudioClip m_clipStart;
	public AudioClip m_clipDie;
	

	public Reaction[] m_arrayReactionsOnCol;

	public float m_fMass = 0.1f;
	public float m_fSpeed = 1.0f;
	public float m_fMaxSpeed = 10.0f;
	public Vector2 m_v2SpeedCurveMultiplier = new Vector2(1.0f, 1.0f);
	public bool m_bMoveUp = true;

	public float m_fMinCollision = 10.0f;
	public float m_fDamgeVelocityAngle = 85f;

    private Vector3 m_v3OldVelocity = Vector3.zero;

	//---

	public override void Awake () {
		base.Awake ();

		m_miAudioSource = MiAudioSource.miAudioSource(this.gameObject, m_audioSource);
		m_rigidThis = rigidbody;
		m_rigidTentacle.useGravity = false;
	}
	void OnEnable () {
		m_bMoveUp = true;
		m_miAudioSource.PlayOneShot(m_clipStart);

		//speed up
		m_fSpeedUpCurveTime = 0.0f;
		m_fActualSpeed = m_acSpeedCurve.Evaluate(0) * m_v2SpeedCurveMultiplier.y;

		m_miAudioSource.play();
	}

	void Update () {
		if(m_bMoveUp)
		{
			m_fSpeedUpCurveTime += Time.deltaTime;
            // The offset is vertical only, so after normalizing, the step is straight up or down
            // toward the depth at the current speed; exactly at the depth the zero vector stays
            // zero.
            m_rigidThis.MovePosition(m_rigidThis.position + new Vector3(0, s_iDepthOfEnemies - m_transThis.position.y, 0).normalized * m_fActualSpeed * Time.deltaTime);
			// x stretches the curve in time and y scales its output: with x 2, y 5 and one second
			// elapsed, the curve is read at 0.5 and multiplied by 5. The new value is used by the
			// next frame's move.
			m_fActualSpeed = m_acSpeedCurve.Evaluate(m_fSpeedUpCurveTime / m_v2SpeedCurveMultiplier.x) * m_v2SpeedCurveMultiplier.y;


			// On arrival the body is held at this height and may only turn about Y, and the
			// tentacle starts falling under gravity.
			if(m_rigidThis.position.y >= s_iDepthOfEnemies)
			{
				m_rigidThis.mass = m_fMass;
				m_bMoveUp = false;
				m_rigidThis.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | 
					                    RigidbodyConstraints.FreezeRotationZ;
				m_rigidTentacle.useGravity = true;
			}
		}
		else
		{
			flyToTarget();
		}
		// Stored every frame so that OnCollisionEnter can compare the direction before the impact
		// with the velocity after the hit.
		m_v3OldVelocity = m_rigidThis.velocity;
	}

    void flyToTarget()
    {
        if(s_Player != null)
        {
			Vector3 target = s_Player.m_transPlayer.position;
			target.y = m_rigidThis.position.y;

            Vector3 direction = (target - m_transThis.position).normalized;

            // Force is withheld only once the speed reaches the cap, so one push can carry the
            // speed slightly past m_fMaxSpeed.
            if(m_rigidThis.velocity.magnitude < m_fMaxSpeed)
            {
                m_rigidThis.AddForce(direction * m_fSpeed);
            }
        }
    }
	
    void OnDisable()
    {
		m_rigidThis.constraints = RigidbodyConstraints.None;
		if(m_rigidTentacle != null)
		{
			m_rigidTentacle.useGravity = false;
		}
        if (m_audioSource != null)
        {
			m_miAudioSource.PlayOneShot(m_clipDie);
        }
    }


	/// <summary>
	/// Snaps the body to the enemy depth and keeps only the Y angle of its rotation.
	/// </summary>
	void fixedRotation()
	{
        m_rigidThis.position = new Vector3(m_rigidThis.position.x, s_iDepthOfEnemies, m_rigidThis.position.z);

        m_transThis.eulerAngles = new Vector3(0.0f, m_transThis.transform.eulerAngles.y, 0.0f);
	}

	void OnCollisionEnter(Collision _collision)
	{
		// Layer mask test: an object on layer 8 matches when bit 256 is set in c_flagHitDamage.
		if((c_flagHitDamage & (1 << _collision.gameObject.layer)) != 0)
		{
			float fCollisionSpeed = _collision.relativeVelocity.magnitude; 
			// Both a fast impact and a sharp turn are required: a head-on bounce reverses the
			// velocity (about 180 degrees) and passes the 85-degree default, while a glancing
			// scrape does not.
			if (fCollisionSpeed > m_fMinCollision  && Vector3.Angle(m_v3OldVelocity, m_rigidThis.velocity) > m_fDamgeVelocityAngle)
			{
                execute();
			}

		}
	}

	//---
	protected void execute()
	{
		// Null entries are logged and skipped, and the remaining reactions still run.
		for(int i = 0 ; i < m_arrayReactionsOnCol.Length ; ++i)
		{
			if(m_arrayReactionsOnCol[i] != null)
			{
				m_arrayReactionsOnCol[i].react();
			}
			else
			{
				Debug.LogError(gameObject.name + " m_arrayReactions null item!");
			}
		}
	}
}

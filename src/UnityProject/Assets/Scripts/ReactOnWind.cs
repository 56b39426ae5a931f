/*
 * Measures wind from Wind-layer colliders overlapping the trigger. OnTriggerStay adds each aligned
 * wind's strength, capped at the player's max speed: positive when blowing along
 * m_transWindDirection, negative when against it. FixedUpdate starts or stops the audio from the
 * hit flag, publishes the force to data reactions and clears both. check() also publishes and
 * clears the force, and reports the flag.
 */
using UnityEngine;

public class ReactOnWind : ReactOn
{
    private bool m_bHitByWind;
    private float m_fWindForce;
    public Transform m_transWindDirection;
    public float m_fMaxAngle = 45f;
    private Vector3 m_v3Axis;
    private ReactionData m_reactionData = new ReactionData();
    public AudioSource m_audioSource;
    private MiAudioSource m_miAudioSource;

    public override void Awake()
    {
        base.Awake();
        m_miAudioSource = MiAudioSource.miAudioSource(gameObject, m_audioSource);
        m_reactionData.m_fValue = m_fWindForce;
        setReactionValues(m_reactionData);

        if (m_transWindDirection == null)
        {
            Debug.LogError(gameObject.name + " m_transWindDirection no set");
        }
    }

    void FixedUpdate()
    {
        // Unity sends OnTriggerStay after each fixed step's physics, so the flag read here comes
        // from the previous step.
        if (m_bHitByWind)
        {
            if (!m_audioSource.isPlaying)
            {
                m_miAudioSource.play();
            }
        }
        else
        {
            if (m_audioSource.isPlaying)
            {
                m_audioSource.Stop();
            }
        }
        // Clearing both after publishing means each fixed step starts a fresh sum.
        m_reactionData.m_fValue = m_fWindForce;
        m_bHitByWind = false;
        m_fWindForce = 0f;
    }

    void OnTriggerStay(Collider _colliderEnter)
    {
        // Samples are skipped while time is stopped or no player exists.
        if (Time.timeScale == 0 || s_Player == null)
        {
            return;
        }

        if (_colliderEnter.gameObject.layer == (int)GameLayer.Wind)
        {
            // A wind counts when its negative right axis is strictly within m_fMaxAngle of the
            // wind direction; with 45, an angle of exactly 45 is ignored.
            if (Vector3.Angle(-_colliderEnter.transform.right, m_transWindDirection.forward) < m_fMaxAngle)
            {
                WindBlowDraw windBlowDraw = _colliderEnter.GetComponent<WindBlowDraw>();

                if (windBlowDraw != null)
                {
                    float fForce = windBlowDraw.fStrength;
                    fForce = Mathf.Min(fForce, s_Player.m_fMaxSpeed);
                    // Sums across winds: strengths of 3 forward and 5 backward with a max speed of
                    // 4 give 3 - 4 = -1.
                    m_fWindForce += fForce;
                    m_bHitByWind = true;
                }
            }
            else if (Vector3.Angle(-_colliderEnter.transform.right, -m_transWindDirection.forward) < m_fMaxAngle)
            {
                WindBlowDraw windBlowDraw = _colliderEnter.GetComponent<WindBlowDraw>();

                if (windBlowDraw != null)
                {
                    float fForce = windBlowDraw.fStrength;
                    fForce = Mathf.Min(fForce, s_Player.m_fMaxSpeed);
                    m_fWindForce -= fForce;
                    m_bHitByWind = true;
                }
            }
        }
    }

    protected override bool check()
    {
        m_reactionData.m_fValue = m_fWindForce;
        // Clears the force but not the flag, which only FixedUpdate resets.
        m_fWindForce = 0f;
        return m_bHitByWind;
    }
}

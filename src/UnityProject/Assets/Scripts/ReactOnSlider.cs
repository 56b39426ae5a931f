/*
 * Drives a slide held by a ConfigurableJoint between two markers on the XZ plane. Awake sizes the
 * joint limit, poses the object at the midpoint facing along the track, then moves it onto the end
 * marker. Each Update measures progress as the horizontal distance from the end marker over the
 * track length and publishes it to data reactions. It reports movement through check() and fires
 * on/off reactions with hysteresis.
 */
using UnityEngine;

public class ReactOnSlider : ReactOn
{
    public ConfigurableJoint m_ConfigurableJoint;
    public Transform m_transStart;
    public Transform m_transEnd;
    private float m_fDistance;
    private float m_fProgress;
    public Reaction[] m_arrayReactionsOnTrue;
    public Reaction[] m_arrayReactionsOnFalse;
    public float m_fSleepVelocity = 0.3f;
    public Vector2 m_v2OnOff = new Vector2(0.1f, 0.9f);
    private bool m_bMoving;
    private Vector2 m_v2PosEnd = Vector2.zero;
    private Vector3 m_v3OldPos = Vector3.zero;
    private bool m_bOn;
    private ReactionData m_reactionData = new ReactionData();
    private bool m_bStart = true;

    public override void Awake()
    {
        base.Awake();

        // m_fProgress is still zero here, so data reactions start at 0.
        m_reactionData.m_fValue = m_fProgress;
        setReactionValues(m_reactionData);

        // The limit and midpoint pose are set while the object is inactive, and it is reactivated
        // with that pose in place.
        m_transThis.gameObject.SetActive(false);
        SoftJointLimit LimitJoint = new SoftJointLimit();

        Vector2 v2Start = new Vector2(m_transStart.position.x, m_transStart.position.z);
        m_v2PosEnd = new Vector2(m_transEnd.position.x, m_transEnd.position.z);

        m_fDistance = Vector2.Distance(v2Start, m_v2PosEnd);

        // Half the track length, so travel measured from the midpoint reaches each marker; markers
        // 4 apart give a limit of 2.
        LimitJoint.limit = m_fDistance * 0.5f;
        m_ConfigurableJoint.linearLimit = LimitJoint;

        Vector2 v2HmPos = Vector2.Lerp(v2Start, m_v2PosEnd, 0.5f);
        // Points from the end marker toward the start marker, so the object's forward axis runs
        // along the track.
        Vector2 v2Direction = (v2Start - m_v2PosEnd).normalized;
        Vector3 v3Direction = new Vector3(v2Direction.x, 0, v2Direction.y);
        m_transThis.position = new Vector3(v2HmPos.x, m_transThis.position.y, v2HmPos.y);
        m_transThis.rotation = Quaternion.FromToRotation(Vector3.forward, v3Direction);
        m_transThis.gameObject.SetActive(true);

        // After activation the object is moved onto the end marker, where progress is 0.
        m_transThis.position = m_transEnd.position;

        m_transThis.rigidbody.sleepVelocity = m_fSleepVelocity;
    }

    protected override bool check()
    {
        return m_bMoving;
    }

    public override void Update()
    {
        // Runs before the movement test below, so check() sees the moving flag from the previous
        // frame.
        base.Update();

        if (m_transThis.position != m_v3OldPos)
        {
            // Progress is 0 at the end marker and 1 at the start: on a track of 4 with the object
            // 1 unit from the end, it is 0.25.
            m_fProgress = Mathf.Clamp01(Vector2.Distance(new Vector2(m_transThis.position.x, m_transThis.position.z), m_v2PosEnd) / m_fDistance);
            if (m_bStart)
            {
                m_bStart = false;
                m_fProgress += 0.000001f;
            }
            m_reactionData.m_fValue = m_fProgress;
            m_bMoving = true;

            // Hysteresis: with the defaults, on switches at progress above 0.9 and off below 0.1,
            // and values in between keep the current state.
            if (m_bOn && m_fProgress < m_v2OnOff.x)
            {
                m_bOn = false;
                onFalse();
            }
            else if (!m_bOn && m_fProgress > m_v2OnOff.y)
            {
                m_bOn = true;
                onTrue();
            }
        }
        else
        {
            m_bMoving = false;
        }
        // m_v3OldPos starts at zero, so unless the object sits at the origin, the first Update
        // counts as movement.
        m_v3OldPos = m_transThis.position;
    }

    private void onTrue()
    {
        for (int l_iCounter = 0; l_iCounter < m_arrayReactionsOnTrue.Length; ++l_iCounter)
        {
            m_arrayReactionsOnTrue[l_iCounter].react();
        }
    }

    private void onFalse()
    {
        for (int l_iCounter = 0; l_iCounter < m_arrayReactionsOnFalse.Length; ++l_iCounter)
        {
            m_arrayReactionsOnFalse[l_iCounter].react();
        }
    }
}

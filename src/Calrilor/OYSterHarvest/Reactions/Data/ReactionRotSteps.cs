/*
 * Rotates its transform about local up by one step of m_fStepAngle per react, scaled by the
 * incoming value. The step is animated in Update as progress rises from 0 to 1 at m_fSpeed per
 * second. A react during a step with a different value flips the speed, so the step runs back
 * toward where it began.
 */
using UnityEngine;

public class ReactionRotSteps : DataReaction {

    public float m_fStepAngle = 90;

    private float m_fSpeedTemp;
    private float m_fStartAngle;
	private float m_fProgress = 0;
	private float m_fCurrentDirection = 0;

    private Quaternion m_quatStart;

    public float m_fSpeed = 1;
    private float m_fStepAngleTemp = 90;

    public override void Awake() {
        base.Awake();

        m_fStartAngle = m_transThis.localEulerAngles.y;
        // This is the start rotation with its yaw removed, so rotate can apply absolute yaw angles
        // on top of it.
        m_quatStart = Quaternion.AngleAxis(-m_fStartAngle, Vector3.up) * m_transThis.localRotation;

        m_fStepAngleTemp = m_fStepAngle;
        m_fSpeedTemp = m_fSpeed;
    }

    public override void react() {
        if (m_fProgress == 0) {
			m_fCurrentDirection = m_reactionData.m_fValue;
            m_fStepAngleTemp = m_fStepAngle * m_fCurrentDirection;
            m_fSpeedTemp = m_fSpeed;
        } else if (m_fCurrentDirection != m_reactionData.m_fValue)
            m_fSpeedTemp *= -1;

        enabled = true;
        return;
    }

    void Update() {
        // The step ends when forward progress reaches 1 or reversed progress drops below 0, and
        // the reached yaw becomes the base for the next step. Example: step 90, value 1 and speed
        // 1 turn 90 degrees in about one second.
        if (m_fProgress >= 0 && m_fProgress < 1) {
            m_fProgress += m_fSpeedTemp * Time.deltaTime;
            rotate(m_fProgress);
        } else {
            enabled = false;
            m_fProgress = 0;
            m_fStartAngle = m_transThis.localEulerAngles.y;

        }
    }

    void rotate(float _fProgress) {
        float fAngle = Mathf.Lerp(m_fStartAngle, m_fStepAngleTemp + m_fStartAngle, _fProgress);

        m_transThis.localRotation = Quaternion.AngleAxis(fAngle, Vector3.up) * m_quatStart;
    }
}

/*
 * Awake records the camera's starting pose. Both public moves go through moveTo, which starts from
 * the current pose and lets CoroLerp drive a 0..1 value that lerp turns into position and slerped
 * rotation, in real time, so the move continues while paused.
 */
using UnityEngine;

// moves the shop camera between its place and the photo place
public class ShopPhotoModeCamera : MonoBehaviour
{
	public Transform m_transPhotoPos;
	public AnimationCurve m_animCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
	public float m_fSpeed = 2f;		// 1 / seconds

	private Transform m_transThis;
	private Vector3 m_v3StandardPos;
	private Quaternion m_quatStandardRot;
	private Vector3 m_v3From, m_v3To;
	private Quaternion m_quatFrom, m_quatTo;
	private CoroLerp m_coroLerp = new CoroLerp();

	private void Awake()
	{
		m_transThis = transform;
		m_v3StandardPos = m_transThis.position;
		m_quatStandardRot = m_transThis.rotation;
	}

	public void moveToPhotoPos()
	{
		moveTo(m_transPhotoPos.position, m_transPhotoPos.rotation);
	}

	public void moveToStandardPos()
	{
		moveTo(m_v3StandardPos, m_quatStandardRot);
	}

	private void moveTo(Vector3 _v3Pos, Quaternion _quatRot)
	{
		m_v3From = m_transThis.position;
		m_quatFrom = m_transThis.rotation;
		m_v3To = _v3Pos;
		m_quatTo = _quatRot;
		// A new start ends a move that is running, so the latest target wins. m_fSpeed 2 takes
		// half a second.
		m_coroLerp.start(this, m_animCurve, 0f, 1f, lerp, null, m_fSpeed, MiTime.TimeMode.realTime);
	}

	private void lerp(float _fValue)
	{
		m_transThis.position = Vector3.Lerp(m_v3From, m_v3To, _fValue);
		m_transThis.rotation = Quaternion.Slerp(m_quatFrom, m_quatTo, _fValue);
	}
}

/*
 * Fades a cloud's material alpha and slides the cloud between its start position and the fade
 * target's position, both captured in Awake. At value 1 the cloud is opaque at the start; at 0 it
 * is transparent at the target, with the movement eased by m_animCurve.
 */
using UnityEngine;

public class Cloud : MaterialInstance
{
	public Transform m_transFadeTarget;

	private Vector3 m_v3Start;
	private Vector3 m_v3Target;
	public AnimationCurve m_animCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);

	protected override void Awake()
	{
		base.Awake();

		m_v3Start = m_transThis.position;
		m_v3Target = m_transFadeTarget.position;
	}

/// <summary>
/// Fades the cloud.
/// </summary>
/// <param name="_fValue">F value.</param>
	public void fade(float _fValue)
	{
		Color col = m_material.color;
		col.a = _fValue;
		m_material.color = col;

		m_transThis.position = Vector3.Lerp(m_v3Start, m_v3Target, m_animCurve.Evaluate(1.0f-_fValue));
	}
}

using UnityEngine;

// turns its transform around an axis, m_fSpeed degrees a second (the sign gives the direction)
public class CmdTurnAroundAxis : MiCommand
{
	public float m_fSpeed = 90f;
	public Vector3 m_v3Axis = Vector3.up;
	public Space m_space = Space.Self;

	private Transform m_transThis;

	private void Awake()
	{
		m_transThis = transform;
	}

	private void Update()
	{
		m_transThis.Rotate(m_v3Axis, m_fSpeed * Time.deltaTime, m_space);
	}
}

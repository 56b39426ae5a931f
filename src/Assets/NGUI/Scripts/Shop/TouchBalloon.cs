using UnityEngine;

// the balloon in the shop turns slowly; in photo mode a drag turns it
public class TouchBalloon : MonoBehaviour
{
	public float m_fIdleSpeed = 10f;		// degrees a second
	public float m_fDragSpeed = 0.5f;		// degrees a pixel

	private bool m_bFotoMode;
	private Transform m_transThis;
	private Vector3 m_v3LastMousePos;

	private void Awake()
	{
		m_transThis = transform;
	}

	public void switchFotoMode()
	{
		m_bFotoMode = !m_bFotoMode;
		m_v3LastMousePos = Input.mousePosition;
	}

	private void Update()
	{
		if(!m_bFotoMode)
		{
			m_transThis.Rotate(Vector3.up, m_fIdleSpeed * Time.deltaTime, Space.World);
			return;
		}
		Vector3 v3MousePos = Input.mousePosition;
		if(Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0))
		{
			m_transThis.Rotate(Vector3.up, -(v3MousePos.x - m_v3LastMousePos.x) * m_fDragSpeed, Space.World);
		}
		m_v3LastMousePos = v3MousePos;
	}
}

/*
 * Keeps this object on the line from a camera through a GUI point, at a fixed distance from the
 * camera. The position is recomputed every frame, in edit mode too, while updating is enabled and
 * a camera is set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GUITo3D : MiBehaviour {

	public Transform m_transGUIPoint;
	public Transform m_transGUICamera;
	public float m_fDistance;
	public bool m_bUpdatePosition;

	Vector3 m_v3Start;
	Vector3 m_v3Direction;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(m_bUpdatePosition && m_transGUICamera != null)
		{
			m_v3Start = m_transGUICamera.position;
			m_v3Direction = m_transGUIPoint.position - m_v3Start;
			m_v3Direction.Normalize();
			// m_transThis is set lazily here, because Update can run in edit mode.
			if(m_transThis == null)
			{
				m_transThis = transform;
			}
			if(m_v3Direction == Vector3.zero)
			{
				m_v3Start = m_transGUICamera.position;
				m_v3Direction = m_transGUIPoint.position - m_v3Start;
				m_v3Direction.Normalize();
			}
			// Example: camera at the origin, GUI point at (0,0,10) and distance 5 put the object
			// at (0,0,5).
			m_transThis.position = m_v3Start + m_v3Direction * m_fDistance;

		}
	}

}

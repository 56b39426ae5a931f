using UnityEngine;

public class HoveringY : MonoBehaviour {
	
	public float m_fHeight = 0.85f;
	private float m_fSpeed = 1.0f;
	public Transform m_transShadow;

	private Transform m_transThis;	// calling transform is expensive, so cache it
	private Vector3 m_v3OrgPos;
	
	private float m_fOffset;
	
	public void Awake()
	{	
		m_transThis = transform;	// calling transform is expensive, so cache it
		m_v3OrgPos = m_transThis.localPosition;
	}
	
	private void OnEnable()
	{	
		m_v3OrgPos = m_transThis.localPosition;
		// Phase restarts on each enable so the bob starts at rest; real time keeps it moving while
		// timeScale is 0.
		m_fOffset = Time.realtimeSinceStartup;
	}

	public void FixedUpdate()
	{	
		// The shadow's world position is restored after the move so it does not bob along.
		Vector3 v3ShadowPos = m_transShadow.position;
		
		float fMove = Mathf.Sin((Time.realtimeSinceStartup-m_fOffset)*m_fSpeed)*m_fHeight;
		m_transThis.localPosition = new Vector3(m_v3OrgPos.x, m_v3OrgPos.y + fMove, m_v3OrgPos.z); // should have an own Transform

		m_transShadow.position = v3ShadowPos;
	}	
}

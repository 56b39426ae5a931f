/*
 * On react, places its transform where m_transPos appears on screen to the main camera. Depth
 * comes from the negated start height recorded at Awake.
 */
using UnityEngine;

public class ReactionSetToScreenPos : Reaction{

	public Transform 	m_transPos;
	private float		m_fStartHeight;

	Camera		m_camMain   { get { return ActivateCorrectMainCamera.cameraMain; } }

	public override void Awake() 
	{
		base.Awake();

		if(m_transPos==null)
		{
			Debug.LogError("m_transPos not set");
			enabled = false;
		}
		
		if(m_transPos==null)
		{
			Debug.LogError("m_transPos not set");
			enabled = false;
		}

		m_fStartHeight = m_transThis.position.y;
	}

	public override void react()
	{
		Vector3 v3Pos = m_camMain.WorldToViewportPoint( m_transPos.position);
		// A viewport point's z is the distance from the camera, so this sets how far in front of
		// the camera the object lands.
		v3Pos.z = -m_fStartHeight;
		v3Pos = m_camMain.ViewportToWorldPoint(v3Pos);

		m_transThis.position = v3Pos;
	}

}

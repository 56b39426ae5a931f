/*
 * Keeps the shared global flag on for m_fBlendOutTime seconds after each blendIn call, then keeps
 * it off every frame.
 */
using UnityEngine;

public class LevelGoalNodeController : MonoBehaviour {
	
	private float m_fTimer = 0;
	public float m_fBlendOutTime;
	
	// Update is called once per frame
	void Update () {
		
		if(m_fTimer > 0) {
			m_fTimer -= Time.deltaTime;
		} else {
			LevelGoalNode.s_bGlobalActive = false;
		}
	}
	
	public void blendIn() {
		m_fTimer = m_fBlendOutTime;
		LevelGoalNode.s_bGlobalActive = true;
	}
}

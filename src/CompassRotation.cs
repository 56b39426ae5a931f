/*
 * Each frame, while the static switch is on and a player exists, turns this object toward the
 * current goal as seen from the player. Only the horizontal heading counts, because the y
 * component is dropped.
 */
using UnityEngine;

public class CompassRotation : GameMonoBehaviour {
	
	public static bool bEnabled = true;
	
	private Quaternion quaternionTo = Quaternion.Euler(new Vector3(90f, 0f, 0f));
	private Quaternion quaternionBack = Quaternion.Euler(new Vector3(270f, 0f, 0f));
	
	void Update () {
		if(bEnabled && s_Player != null) {			
			var v3Target = (s_transCurrentGoal.position - s_Player.trans.position).normalized;
			m_transThis.rotation = quaternionBack * Quaternion.LookRotation(new Vector3(v3Target.x, 0f, v3Target.z)) * quaternionTo;
		}
	}
}

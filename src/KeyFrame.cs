/*
 * A path waypoint that carries a field-of-view value. Start links it to a KeyFrameInterpolator
 * among its parent's children, and editor gizmo drawing for a selected keyframe is forwarded to
 * that interpolator.
 */
using UnityEngine;

public class KeyFrame : WayPoint {
	
	public float fovZoom = 60;
	private KeyFrameInterpolator interpolator = null;
	
	public KeyFrameInterpolator Interpolator
	{
		get
		{
			return interpolator;
		}
		set
		{
			interpolator = value;
		}
	}
	
	public override void Start() {
		base.Start();
		
		interpolator = transform.parent.GetComponentInChildren<KeyFrameInterpolator>();
		
	}
	
	public override void OnDrawGizmosSelected() {
		base.OnDrawGizmosSelected();
		
		//Call Interpolator, to visualize Rotation and Field of View
		if (interpolator != null) {
			interpolator.OnDrawGizmosSelected();
		}
		
	}
}

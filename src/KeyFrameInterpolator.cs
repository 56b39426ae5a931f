/*
 * Drives the rotation and zoom of a camera along a MiPath whose waypoints are KeyFrames. Start
 * copies the keyframes, links each one back to this interpolator and caches their fovZoom values.
 * Each OnAct takes a time position, from movingOnPathObject if it is set and otherwise from the
 * path, and Interpolate turns it into a field of view and a rotation through PathUtils. In the
 * editor, OnDrawGizmos re-runs Start so the arrays exist, and OnDrawGizmosSelected samples the
 * path's Bezier to draw look directions and field-of-view spheres.
 */
using UnityEngine;


public class KeyFrameInterpolator : DependencyBehaviour {
	
	//Source Path
	public MiPath sourcePath;

	//Wayppoints
	private KeyFrame[] keyFrames;

	//Saves fovZoom of Keyframes to an array.
	private float[] fovKeyFrames;
	
	//camera component
	private Camera controlledCamera = null;
	
	//Movingon Path component
	public MovingOnPathObject movingOnPathObject;
	
	//visualize directions?
	public bool visualizeDirections = true;
	
	//visualize fov?
	public bool visualizeFov = true;
	
	//variable for vizualization
	public float directionLinesLength = 5f;
	
	public float fovSpheresRadius = 200f;
	
	public float vizualizationIntervall = 0.05f;
	
	public bool forceUpVector = true;
	
	private bool interpolateOnUpdate = true;
	public bool InterpolateOnUpdate {
		
		get {
			return interpolateOnUpdate;
		} set {
			interpolateOnUpdate = value;
		}
		
	}
	
	public override void Start() {
		
		if (sourcePath == null)
		{
			Debug.LogError("Need assigned Path.");
			return;
		}
		if (sourcePath.WayPoints == null)
		{
			// The path's waypoints are gathered here if the path has not collected them yet.
			sourcePath.FindWayPoints();
		}
		
		//Init wayppoints
		if (sourcePath.WayPoints.Length > 0 && sourcePath.WayPoints[0] is KeyFrame)
		{
			// Only the first waypoint's type is tested. Every waypoint is then cast to KeyFrame,
			// so the path must hold KeyFrames throughout.
			keyFrames = new KeyFrame[sourcePath.WayPoints.Length];
			for (int i = 0; i < keyFrames.Length; i++)
			{
				keyFrames[i] = (KeyFrame)sourcePath.WayPoints[i];
				((KeyFrame)sourcePath.WayPoints[i]).Interpolator = this;
			}
		}
		else
		{
			Debug.LogError("No KeyFrames used or found for this Path.");
			return;
		}
		
		// The search covers this object and its children. Interpolate drives this camera's
		// fieldOfView.
		controlledCamera = GetComponentInChildren<Camera>();
		
		if (controlledCamera == null)
		{
			Debug.LogError("Camera needs to be a child.");
			return;
		}
		
		// fovKeyFrames matches keyFrames index for index, which is the form
		// GetInterpolatedValueForTimePos reads.
		fovKeyFrames = new float[keyFrames.Length];
		
		for (int i = 0; i < fovKeyFrames.Length; i++)
		{
			fovKeyFrames[i] = keyFrames[i].fovZoom;
		}
	}
	
	public override void OnAct() {
		
		// When this is off, outside code calls Interpolate itself.
		if (!interpolateOnUpdate) {
			return;
		}
		
		if(movingOnPathObject) {
			Interpolate(movingOnPathObject.m_fInterpolatedTimePos);
		} else {
			Interpolate(sourcePath.ActualTimePos);
		}
		
	}
	
	public void Interpolate(float timePos) {
		Interpolate(timePos, true, true);
	}
	
	public void Interpolate(float timePos, bool interpolateRotation, bool interpolateZoom) {
		
		// Nothing is applied unless this GameObject has a MovingOnPathObject whose sourcePath is
		// this same path.
		if (!(GetComponent<MovingOnPathObject>().sourcePath == sourcePath)) {
			return;
		}
		
		//Interpolate controlledCamera
		if (this.controlledCamera != null && interpolateZoom)
		{
			this.controlledCamera.fieldOfView = PathUtils.GetInterpolatedValueForTimePos(timePos, this.fovKeyFrames);
		}
		
		//Interpolate Rotation
		if (interpolateRotation) {
			var calculatedRotation = PathUtils.GetQuaternionRotationForTimePos(timePos, this.keyFrames);
			if (forceUpVector)
			{
				// Only the forward direction of the blended rotation is kept. The up vector is
				// rebuilt as world up, so roll from the slerp is discarded.
				Vector3 lookedAtLocation = calculatedRotation * Vector3.forward;
				//Force up vector - dont use Slerps up
				transform.rotation = Quaternion.LookRotation(lookedAtLocation, Vector3.up);
				
			}
			else
			{
				// Without forceUpVector the blended rotation is used as is, roll included.
				transform.rotation = PathUtils.GetQuaternionRotationForTimePos(timePos, this.keyFrames);
			}
		}
	}
	
	//Visualize Interpolation
	public void OnDrawGizmos() {
		
		//GetFailsave
		if (this.keyFrames == null || this.sourcePath == null) {
			// In the editor Start may not have run yet, so it is called here to build the arrays.
			Start();
		}
		
		if (keyFrames == null || sourcePath == null || keyFrames.Length == 0) {
			return;
		}
			
		if (keyFrames[0].Interpolator == null)
		{
			// Each keyframe is relinked when the first one has lost its link, so KeyFrame can
			// forward its selected-gizmo call.
			for (int i = 0; i < keyFrames.Length; i++) {
				((KeyFrame)sourcePath.WayPoints[i]).Interpolator = this;
			}
		}
	}
	
	//Visualize Interpolation
	public void OnDrawGizmosSelected() {
		
		//If no visualization is wished -> return
		if (!visualizeDirections && !visualizeFov) {
			return;
		}
		
		// The sampling loops below step by this interval, so zero would never end them.
		if (this.vizualizationIntervall <= 0.0001f) {
			Debug.LogError("Zero or below for intervall - wrong setting. Corrected to standard value.");
			this.vizualizationIntervall = 0.01f;
		}
		
		if (this.keyFrames == null || this.sourcePath == null || this.fovKeyFrames == null || keyFrames.Length == 0 || this.sourcePath.BezierObject == null) {
			return;
		}
		
		//If Directions shall be visualized
		if (visualizeDirections) {
			
			Gizmos.color = Color.magenta;
			
		//Get position of interpolated calculated point and Direction	
		    for (float i = 0; i < 1; i += vizualizationIntervall) {
				// Samples are taken every interval over [0,1). An interval of 0.05 gives 20 rays.
				var keyPos = sourcePath.BezierObject.CreateBezierForTimePos(i);
				var keyDir = PathUtils.GetQuaternionRotationForTimePos(i, keyFrames) * Vector3.forward ;
				
				//Visualize looking direction by drawing rays and useless arrow pointing along
				Gizmos.DrawRay(keyPos, keyDir * directionLinesLength);
				// A short ray, a tenth of the length, goes from the tip of the look ray along the
				// blended up vector and shows roll.
				keyPos += keyDir * directionLinesLength;
				keyDir = PathUtils.GetQuaternionRotationForTimePos(i, keyFrames) * Vector3.up;
				Gizmos.DrawRay(keyPos, keyDir * directionLinesLength / 10f);				
			}
		}
		
		//If Fov should be visualized:
		if (visualizeFov) {
			
			//Get Fov
			fovKeyFrames = new float[keyFrames.Length];
			
			// fovZoom is read again on each draw, so inspector edits show at once.
			for (int i = 0; i < fovKeyFrames.Length; i++)
			{
				fovKeyFrames[i] = keyFrames[i].fovZoom;
			}
			
			Gizmos.color = Color.blue;
			
			//Visualize Fov with spheres of calculated radius
			for (float i = 0; i < 1 - vizualizationIntervall; i += vizualizationIntervall) {
				// Each sphere sits at sample i but is sized by the field of view one interval
				// ahead.
				float t = i + vizualizationIntervall;
				var keyPos = sourcePath.BezierObject.CreateBezierForTimePos(i);
				// A field of view of 60 with fovSpheresRadius 200 gives a size of 0.3.
				var keySize = PathUtils.GetInterpolatedValueForTimePos(t, fovKeyFrames) / fovSpheresRadius;
				
				Gizmos.DrawSphere(keyPos, -1f * keySize);
				
			}	
		}
	}
}

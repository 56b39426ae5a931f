using UnityEngine;

/// <summary>
/// Places the transform on sourcePath's bezier. Audio pitch and rotor spin scale with how far the
/// time position changed since the last call.
/// </summary>
public class MovingOnPathObject : DependencyBehaviour {
    public AudioSource m_audioSource;
	private MiAudioSource m_miAudioSource;
	
	public MiPath sourcePath;
	
	private float previousTimePos;
	
	public bool lookInPathDirection = true;
	public bool autoMoveDebug;
	
	//slows the movement down. Used by MovingOnPathObject script, or when an other script wants to millify the movement using KFs ( a new blending script... )
	public bool interpolateMovement = true;
	//how far the object travels to its next position; low values will result in a attractive camera delay; high values will cut curves
	public float interpolateSpeed = 0.01f;
	private float smallNumber = 0.00001f;
	
	public float m_fInterpolatedTimePos;
	
	public float m_fMinDistanceForSound = 0.002f;
	public float m_fPitchMulti = 8.0f;
	
	public float m_fRotMulti = 256.0f;
	
	
	private Bezier bezierRefOfPath;
	
	
	// only enabled during editmode, to perfectly align the interpolated position with the manual TimePos-Slider input
	private bool moveOnUpdate = true;
	public bool MoveOnUpdate {
		get {
			return moveOnUpdate;
		}
		set {
			moveOnUpdate = value;
		}
	}
	
	private bool transformUsingKeyFrameInterpolator = false;
	public bool TransformUsingKeyFrameInterpolator {
		get { 
			return transformUsingKeyFrameInterpolator;
		}
		set {
			transformUsingKeyFrameInterpolator = value;
		}
	}

	//search for dependent components
	public override void Start() {
		m_miAudioSource = MiAudioSource.miAudioSource( gameObject, m_audioSource );
		
		if (sourcePath == null) {
			Debug.LogError("Need assigned Path.");
			return;
		}
		//this is just a back reference to optimize the frame refresh call, so avoid getting it every frame
		if (GetComponent<KeyFrameInterpolator>()) {
			transformUsingKeyFrameInterpolator = true;
			if (lookInPathDirection) {
				Debug.LogWarning("LookInPathDirection is disabled for KeyFrameInterpolated Objects. Disable it in Edit Mode to get rid of this warning.");
			}
			lookInPathDirection = false;
		}
		
		bezierRefOfPath = sourcePath.BezierObject;
		
		//get all keyframe components of that gameobject
		KeyFrameInterpolator[] keyFrameInterpolators = GetComponents<KeyFrameInterpolator>();
		if (keyFrameInterpolators != null) {
			for (int i=0; i < keyFrameInterpolators.Length; i++) {
				// Start can run again when the path is relinked, so Contains keeps dependencies
				// from being added twice.
				if (!actDependencies.Contains(keyFrameInterpolators[i])) {
					actDependencies.Add(keyFrameInterpolators[i]);
				}
			}
		}
		
		//set Object to starting position at timePos 0
		bool prevInterpolateState = interpolateMovement;
		// The first placement snaps to timePos 0 instead of lerping toward it.
		interpolateMovement = false;
		
		//previous/last position is "empty"
		//but we need a previous TimePos which is not equals the timePos we want the object to be step by step from now...
		previousTimePos = 0.05f;
		
		//go to actual position using the previous worldPosition
		GoToTimePos(0f);
		interpolateMovement = prevInterpolateState;
	}
	
	// interpolates the given time position and then placing the object where it belongs
	// initially it was used by the movable path controller but it can also be used by other scripts just like the "SynchMovementForCameras.cs"-script
	public void GoToTimePos(float timePos) {
		
		timePos = Mathf.Clamp01(timePos);
		
		float diff = Mathf.Abs(previousTimePos - timePos);
		if( diff > m_fMinDistanceForSound ){
			if( m_audioSource ){
				// Example: a change of 0.05 with multiplier 8 gives pitch 1.4.
				m_audioSource.pitch = 1.0f + m_fPitchMulti * diff;
				if ( !m_audioSource.isPlaying ) {
					m_miAudioSource.play();
				}
			}
			
			if( m_transRotor1 && m_transRotor2 ){
				
				m_transRotor1.Rotate( Vector3.up * diff * m_fRotMulti, Space.Self );
				m_transRotor2.Rotate( Vector3.up * diff * m_fRotMulti, Space.Self );
			}
			
		}else{
			if( m_audioSource ){
				m_audioSource.Stop();
			}
		}
		
		// For an unchanged time position nothing moves. Audio was already stopped above, since 0
		// is below the sound threshold.
		if (diff == 0f) {
			return;
		}
		
		if (interpolateMovement) {
			if (diff > smallNumber) {
				// Moves only a fraction of the way per call. From 0.2 toward 0.3 with speed 0.01
				// this gives 0.201.
				timePos = Mathf.Lerp(previousTimePos, timePos, interpolateSpeed);
			}
			m_fInterpolatedTimePos = timePos;
		}
		
		if (bezierRefOfPath == null) {
			return;
		}
		
		//calculate the new position to move towards
		Vector3 movePos = bezierRefOfPath.CreateBezierForTimePos(timePos, true);

		//when timePos is even decreasing, we want the camera to look backwards
		if (previousTimePos > timePos && lookInPathDirection) {
			// When moving backwards, the object first stands just before the target point, so the
			// LookAt below gets a direction along the path.
			Vector3 posBack = bezierRefOfPath.CreateBezierForTimePos(timePos - 10 * smallNumber, true);
			transform.position = posBack;
		}
		
		//if Object should look into the path direction, has to be done first
		if (lookInPathDirection && movePos != transform.position) {
			// Changes up to 0.005 do not turn the object.
			if (diff > smallNumber * 500f) {
				transform.LookAt(movePos);
			}
		}
		
		transform.position = movePos;
		
		// This is the requested change measured before the lerp, not the distance actually moved.
		m_fActualMovingDistance = diff;
		previousTimePos = timePos;
	}
	
	[HideInInspector]
	public float m_fActualMovingDistance;
	
	public Transform m_transRotor1;
	public Transform m_transRotor2;
	
	
	public override void OnAct() {
		if (!moveOnUpdate) {
			return;
		}
		
		if (sourcePath == null) {
			return; // nothing to do for this Behavioursript -> no path set
		}
		
		//used for editmode debugging, automaticly moves actual time pos (range 0 - 1)
		if (autoMoveDebug) {
			// One full path takes 25 seconds. The clamp in ActualTimePos then holds it at 1.
			sourcePath.ActualTimePos += Time.deltaTime / 25f;
		}
		
		GoToTimePos(sourcePath.ActualTimePos);
	}
}

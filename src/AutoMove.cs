/*
 * Moves a MiPath's ActualTimePos from 0 to 1 over time with a SmoothStep ease and can swap the
 * main camera for another camera while playing. Start finds the path on the same object and, in
 * Auto mode, starts playback at once. Setting Playing to true resets the path position and the
 * ease timestamp, and enables otherCamera; setting it to false restores the main camera. OnAct
 * advances the position each tick and handles the end of a pass for Once, Loop and PingPong.
 */
using UnityEngine;

public class AutoMove : DependencyBehaviour {
	
	public enum startMode {None, Auto};
	public enum playMode {Loop, PingPong, Once};
	
    private bool playing = false;
    
    public float speed = 0.1f;
    public Camera otherCamera;
    private Camera mainCamera;
    
    public bool Playing
    {
        get
        {
			return playing;
		}
		set
		{
			playing = value;
			
			// Before Start has run, sourcePath is null and only the flag is stored.
			if (sourcePath && playing)
			{
				sourcePath.ActualTimePos = 0;
						
				if (otherCamera) {
					mainCamera.enabled = false;
					otherCamera.enabled = true;	
				}
				
				// OnAct measures elapsed time from this timestamp, so the ease begins again at
				// zero.
				lastSmoothStepTime = Time.time;
			}
			
			if (!playing && otherCamera) {					
				mainCamera.enabled = true;
				otherCamera.enabled = false;
			}
		}
	}
	
	public startMode StartMode;
	public playMode PlayMode = playMode.Once;
	
	// Use this for initialization
	public override void Start () {
		sourcePath = GetComponent<MiPath>();
		
		if (sourcePath == null)
		{
			Debug.LogError("Need Path Component.");
			return;
		}
		
		if (otherCamera) {
			// mainCamera is fetched only when otherCamera is set, and every use of mainCamera is
			// guarded by that same check.
			mainCamera = ActivateCorrectMainCamera.cameraMain;
		}
		
		switch (StartMode)
		{
					case startMode.None:
				    break;
			
			    case startMode.Auto:
				    Playing = true;
				    
				    if (otherCamera) {
						otherCamera.enabled = true;
						mainCamera.enabled = false;
					}
					
				    break;
		}
	}
	
	private float lastSmoothStepTime;
	
	private bool Reverse = false;
	
	private MiPath sourcePath;
	
	
	public override void OnAct () {
		if (!playing) {
			return;
		}
				
		if (sourcePath == null)
		{
			return;
		}

		// A pass lasts 1/speed seconds. With speed 0.1 and 5 s elapsed, SmoothStep(0,1,0.5) gives
		// 0.5; from 10 s on the input is clamped and the step is exactly 1. In reverse the step is
		// negated and added to 1.
		var moveStep = (Reverse ? - 1f : 1f) * Mathf.SmoothStep(0, 1, (Time.time - lastSmoothStepTime) *  speed);

		sourcePath.ActualTimePos = (Reverse ? 1f : 0f) + moveStep;
		
		switch (PlayMode)
		{
			case playMode.Once:
				// Because SmoothStep clamps, the position becomes exactly 1, or exactly 0 in
				// reverse, so exact equality ends the pass.
				if (sourcePath.ActualTimePos == 1f)
				{
					Playing = false;
				}
			    break;

			case playMode.PingPong:
				//Ping
				if (sourcePath.ActualTimePos == 1f && !Reverse)
				{
					Reverse = true;
					// Turning around restarts the timer, so the return trip eases from 1 back to
					// 0.
					lastSmoothStepTime = Time.time;
				}
				else if (sourcePath.ActualTimePos == 0f && Reverse)
				{
					Reverse = false;
					lastSmoothStepTime = Time.time;
				}
			    break;

			case playMode.Loop:
				if (sourcePath.ActualTimePos == 1f)
				{
					// Loop jumps back to the start and restarts the ease.
					sourcePath.ActualTimePos = 0f;
					lastSmoothStepTime = Time.time;
				}
			    break;
		}	
	}
}

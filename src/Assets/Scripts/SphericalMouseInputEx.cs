/*
 * Turns touch input into pooled wind gusts, a brake on the player rigidbody, clicks on clickable
 * objects, and twisters. Each frame Update saves last frame's positions, reads Input.touches into
 * per-finger screen, world and viewport positions and pressed, held and released flags, then runs
 * one state machine per finger. A touch that starts on the player leads toward braking; one that
 * starts elsewhere leads toward drawing. Short releases with little movement are clicks, drags
 * spawn winds along the path and feed a visualizer, and sampled stroke positions are checked
 * against a circle texture to spawn a twister. Awake sizes every per-finger array and fills the
 * wind and twister pools that later calls index into.
 */
using UnityEngine;
public class SphericalMouseInputEx : GameMonoBehaviour {
	/// <summary>
	/// A stroke needs at least this many quadrant changes in checkPaintinAnyShape to count as a
	/// circle.
	/// </summary>
	const int c_iMinQuadrantChangesForCircle = 4;
	/// <summary>
	/// Interval in seconds between saved stroke samples while drawing. At 0.04 s that is about 25
	/// samples per second, so the 40-slot buffer fills in about 1.6 s.
	/// </summary>
	const float c_fMinfps = 0.04f;
	/// <summary>
	/// checkPaintinAnyShape runs each time this much drawing time has built up, so about every 0.2
	/// s while drawing.
	/// </summary>
	const float c_fCheckShapeInterval = 0.2f;
	/// <summary>
	/// Size of the twister pool built in Awake. It is also the number of indices pushed onto
	/// ObjectManager.CylinderStack.
	/// </summary>
	const int c_iMaxTwister = 6;
	/// <summary>
	/// Side length of the normalized texture space used for stroke samples. The quadrant split in
	/// getTextureQuadrant is at half of it, 64.
	/// </summary>
	const int c_itexSize = 128;
	/// <summary>
	/// Sample buffer length per finger. When it is full, the newest 16 samples (indices 24 to 39)
	/// are copied to 0 to 15 and the count drops back to 16.
	/// </summary>
	const int c_iMaxMouseSaves = 40;
	const int c_iPreserveOldSaves = 16;
	const int c_iOldSavesIterator = c_iMaxMouseSaves - c_iPreserveOldSaves;
	/// <summary>
	/// Not a true constant: Awake overwrites it from PlayerProfile. Touches whose fingerId is at or
	/// above it are ignored.
	/// </summary>
	int c_iMaxFingers = 1;
	/// <summary>
	/// Looked up on every access rather than cached, so a swapped gamepad camera is picked up at
	/// once.
	/// </summary>
	Camera m_camera {get{return ActivateCorrectMainCamera.instance.camGamepadCamera;}}

	/// <summary>
	/// Per-finger input mode, stored in m_eState and switched only inside Update.
	/// </summary>
	public enum State
	{
		Default = 0,
		InitBrake,
		Brake,
		Wait,
		InitDrawing,
		Drawing,
		Block
	}
	
	public Transform m_transSphericalWind;
	public Transform m_transSphericalWindVisualizer;
	public Transform m_transTwister;
	public Transform m_transOnPressFeedback;
	
	public float m_fMaxDrawTwisterSize = 75;
	public float m_fTwiserBlockTime = 0.3f;
	
	public float m_fSphericalWindSpeedMul = 1;
	
	/// <summary>
	/// World-space spacing between spawned winds. It is also the distance term in each wind's
	/// strength.
	/// </summary>
	public float m_fSphericalWindSpawnDistance = 0.025f;
	/// <summary>
	/// Time in seconds a finger must stay nearly still while drawing before Drawing falls back to
	/// Wait.
	/// </summary>
	public float m_fSphericalWindMinTimestep = 0.1f;
	/// <summary>
	/// World-space spacing between points queued on the wind visualizer.
	/// </summary>
	public float m_fSphericalWindMinDistance = 0.01f;
	
	public float m_fClickTimestep = 0.5f; // second
	
	public float m_fInitDrawTimestep = 0.1f; //seconds
	/// <summary>
	/// Viewport-space movement thresholds. The small one gates clicks, flicks and dwell in the
	/// drawing states; the long one starts a drag from InitBrake, Brake and InitDrawing.
	/// </summary>
	public float m_fInitDrawViewportDistanceSmall = 0.01f; // viewport
	public float m_fInitDrawViewportDistanceLong = 0.01f; // viewport
	
	/// <summary>
	/// Winds pooled per finger. createSphericalWind also uses it as the cap on
	/// ObjectManager.WindQueue. Awake overwrites it from PlayerProfile.
	/// </summary>
	int m_iMaxWinds = 8;
	public Texture2D m_tex2DCircle; // the drawable circle
	
	//data for "wind damping / brake"
	public float m_fBrakeForce = 1;
	
	// data for touch-inputs
	float [] m_fMouseDownViewportDistance;
	/// <summary>
	/// World distance the finger moved this frame. It is recomputed only while the finger is held.
	/// </summary>
	float [] m_fMouseDownCurrentDistance;
	
	/// <summary>
	/// World distance built up since the last reset. Drawing consumes it in steps of
	/// m_fSphericalWindMinDistance and keeps the remainder.
	/// </summary>
	float[] m_fMouseDownDistance;
	/// <summary>
	/// Held time since the last reset. It is split evenly across the winds spawned by InitDrawing.
	/// </summary>
	float[] m_fMouseDownTime;
	
	Vector3[] m_v3MouseScreenPos;
	Vector3[] m_v3LastMouseScreenPos;
	
	Vector3[] m_v3MouseWorldPos;
	Vector3[] m_v3LastMouseWorldPos;
	
	Vector3[] m_v3MouseViewportPos;
	Vector3[] m_v3LastMouseViewportPos;
	
	Vector3[] m_v3StartDownPos;
	
	bool[] m_bMouseButtonLeft;
	bool[] m_bMouseButtonLeftUp;
	bool[] m_bMouseButtonLeftDown;
	
	// data for the Tornado
	Transform[] m_arTwister;
	/// <summary>
	/// Stroke samples in normalized texture units. The first m_iCircleMouseSaveCount[i] entries are
	/// valid.
	/// </summary>
	Vector2[,] m_arMousePosTexture;
	/// <summary>
	/// The same samples in raw screen pixels. createTwister uses them to find the stroke's screen
	/// center.
	/// </summary>
	Vector2[,] m_arMousePosScreen;
	
	int[] m_iCircleMouseSaveCount;
	float[] m_fCurrentTwisterBlockTime;
	
	/// <summary>
	/// Time the finger has stayed within the small viewport threshold while drawing.
	/// </summary>
	float[] m_fWaitMouseDownTime;
	
	// data for normal winds
	float[] m_fSphericalMouseDownTime;
		
	/// <summary>
	/// Visualizer that currently receives path points for each finger. A visualizer is released by
	/// setting bTarget to false.
	/// </summary>
	SphericalWindVisualizerEx[] m_sphericalWindVisualizerCurrentTarget;

	/// <summary>
	/// Round-robin index into the flat wind pool shared by all fingers. It wraps at
	/// m_iMaxWinds*c_iMaxFingers.
	/// </summary>
	int m_currentWind;
	/// <summary>
	/// Flat pool. Awake fills slots i*m_iMaxWinds to i*m_iMaxWinds+m_iMaxWinds-1 for finger i, but
	/// createSphericalWind cycles through all slots regardless of finger.
	/// </summary>
	Transform[]	m_sphericalWinds;
	WindBlowDraw[] m_arWindBlowDraws;
	
	/// <summary>
	/// World distance walked since the last wind spawn while drawing. A spawn consumes it in whole
	/// m_fSphericalWindSpawnDistance steps.
	/// </summary>
	float[] m_fSphericalWindCurrentDistance;
	
	// data for circle-check
	float[] m_fCircleMouseCheckTime;
	/// <summary>
	/// Time built up toward the next stroke sample. It is reduced by c_fMinfps rather than reset,
	/// so leftover time carries into the next sample.
	/// </summary>
	float[] m_fCircleMouseDownTime;
	
	//
	// private data
	//
	
	Rigidbody m_rigidBodyPlayer;
	
	//
	//
	// --------------------------------
	// functions
	
	//
	// start
	//
	public State[] m_eState;
	/// <summary>
	/// Resets global managers and stats, then allocates everything for the PlayerProfile finger and
	/// wind counts. Both counts must be read before any array is allocated.
	/// </summary>
	public override void Awake ()
	{		
		base.Awake ();
		
		// clear all (editor !!!)
		ObjectManager.clearAll();
		InGameStats.reset();
		InGameStats.m_strCurrentLevel = Application.loadedLevelName;
				
		// # FINGERS
		m_iMaxWinds = PlayerProfile.m_iMaxWinds;
		// Every per-finger array below is sized from this value, so it must be set first.
		c_iMaxFingers = PlayerProfile.m_iMaxFingers;
		
		m_tex2DCircle.filterMode = FilterMode.Point;
		
		m_arMousePosTexture = new Vector2[c_iMaxFingers,c_iMaxMouseSaves];
		m_arMousePosScreen = new Vector2[c_iMaxFingers,c_iMaxMouseSaves];
		
		for (int i = 0; i < c_iMaxFingers; ++i)
		{
			for (int j = 0; j < c_iMaxMouseSaves; ++j)
			{
				m_arMousePosTexture[i,j] = Vector2.zero;
				m_arMousePosScreen[i,j] = Vector2.zero;
			}
		}
				
		m_arTwister = new Transform[c_iMaxTwister];
		for (int i = 0; i < c_iMaxTwister; ++i)
		{
				// Each twister is spawned far above the scene and left inactive. Its array index
				// is stored on the Twister and pushed onto CylinderStack; createTwister pops an
				// index to activate a twister and skips the spawn when the stack is empty.
				m_arTwister[i]	= (Transform) Instantiate(m_transTwister, new Vector3(0, 1000, 0), Quaternion.identity);
				m_arTwister[i].gameObject.SetActive(false);
				m_arTwister[i].GetComponent<Twister>().iArrayPos = i;
				ObjectManager.CylinderStack.Push(i);
		}
		
		m_eState = new State[c_iMaxFingers];
		m_v3MouseScreenPos = new Vector3[c_iMaxFingers];
		m_v3LastMouseScreenPos = new Vector3[c_iMaxFingers];
		
		m_v3MouseWorldPos = new Vector3[c_iMaxFingers];
		m_v3LastMouseWorldPos = new Vector3[c_iMaxFingers];
		
		m_v3MouseViewportPos = new Vector3[c_iMaxFingers];
		m_v3LastMouseViewportPos = new Vector3[c_iMaxFingers];
			
		m_v3StartDownPos = new Vector3[c_iMaxFingers];
		
		
		m_fMouseDownTime = new float[c_iMaxFingers];
		m_fMouseDownDistance = new float[c_iMaxFingers];
		m_fMouseDownCurrentDistance = new float[c_iMaxFingers];
		m_fMouseDownViewportDistance = new float[c_iMaxFingers];
		m_iCircleMouseSaveCount = new int[c_iMaxFingers];
		m_fCircleMouseCheckTime = new float[c_iMaxFingers];
		m_fCircleMouseDownTime = new float[c_iMaxFingers];
		m_bMouseButtonLeft = new bool[c_iMaxFingers];
		m_bMouseButtonLeftUp = new bool[c_iMaxFingers];
		m_bMouseButtonLeftDown = new bool[c_iMaxFingers];
		
		
		m_fSphericalMouseDownTime = new float[c_iMaxFingers];
		m_fWaitMouseDownTime = new float[c_iMaxFingers];
		m_sphericalWindVisualizerCurrentTarget = new SphericalWindVisualizerEx[c_iMaxFingers];
		
		
		
		m_currentWind = 0;
		// Pool size is m_iMaxWinds*c_iMaxFingers. For example, 8 winds and 2 fingers give 16
		// slots.
		m_sphericalWinds = new Transform[m_iMaxWinds*c_iMaxFingers];
		m_arWindBlowDraws = new WindBlowDraw[m_iMaxWinds*c_iMaxFingers];
		
		
		m_fSphericalWindCurrentDistance = new float[c_iMaxFingers];
		
		m_fCurrentTwisterBlockTime = new float[c_iMaxFingers];
		for (int i = 0; i < c_iMaxFingers; ++i)
		{
			m_eState[i] = State.Default;
			m_v3MouseScreenPos[i] = Vector3.zero;
			m_v3LastMouseScreenPos[i] = Vector3.zero;
			
			m_v3MouseWorldPos[i] = Vector3.zero;
			m_v3LastMouseWorldPos[i] = Vector3.zero;
			
			m_v3MouseViewportPos[i] = Vector3.zero;
			m_v3LastMouseViewportPos[i] = Vector3.zero;
			
			m_v3StartDownPos[i] = Vector3.zero;
			
			m_fMouseDownTime[i] = 0;
			m_fMouseDownDistance[i] = 0;
			m_fMouseDownCurrentDistance[i] = 0;
			m_fMouseDownViewportDistance[i] = 0;
			m_iCircleMouseSaveCount[i] = 0;
			m_fCircleMouseCheckTime[i] = 0;
			m_fCircleMouseDownTime[i] = 0;
			m_bMouseButtonLeft[i] = false;
			m_bMouseButtonLeftUp[i] = false;
			m_bMouseButtonLeftDown[i] = false;
			
			
			m_fCurrentTwisterBlockTime[i] = 0;
			
			m_fSphericalMouseDownTime[i] = 0;
			m_fWaitMouseDownTime[i] = 0;
			m_sphericalWindVisualizerCurrentTarget[i] = null;
			
			
			m_currentWind = 0;
			
			for (int j = 0; j < m_iMaxWinds; ++j)
			{
				// Pooled winds are parented under this object and reused through
				// WindBlowDraw.reset in createSphericalWind.
				m_sphericalWinds[i*m_iMaxWinds+j] = (Transform) Instantiate(m_transSphericalWind);
				m_sphericalWinds[i*m_iMaxWinds+j].parent = m_transThis;
				m_arWindBlowDraws[i*m_iMaxWinds+j] = m_sphericalWinds[i*m_iMaxWinds+j].GetComponent<WindBlowDraw>();
			}
			
			
			m_fSphericalWindCurrentDistance[i] = 0;
		}
		
		// rigidbody-player
		m_rigidBodyPlayer = GameMonoBehaviour.s_Player.rigidbody;
	}
	
	//
	// update
	//
	private void Update ()
	{		
		// Reads touches and runs every finger's state machine once per frame. Nothing runs without
		// a player or while time is stopped.
		if(GameMonoBehaviour.s_Player == null)
			return;
		
		// Cleared every frame. brake() sets it again on each frame a finger is braking, so the
		// flag is true only during braking frames.
		WindBlowDraw.m_bBrake = false;
		
		if(Time.timeScale == 0)
			return;
		
		// save last data		
		m_v3LastMouseScreenPos = (Vector3[]) m_v3MouseScreenPos.Clone();
		// Clone copies the arrays, so the Last arrays keep the previous frame's values while the
		// current arrays are overwritten below.
		m_v3LastMouseWorldPos = (Vector3[]) m_v3MouseWorldPos.Clone();
		m_v3LastMouseViewportPos = (Vector3[]) m_v3MouseViewportPos.Clone();
		
		// NEU: iOS - Multi-Touch!
		for( int i = 0; i < Input.touches.Length; ++i )
		{
			Touch touch = Input.touches[i];
			
			int fingerId = touch.fingerId;
			
			// Fingers at or past the limit are skipped. A finger missing from Input.touches keeps
			// its flags and positions from the last frame it appeared.
			if(fingerId < c_iMaxFingers)
			{			
				m_v3MouseScreenPos[fingerId] = touch.position;
				
				// Screen positions are projected at depth s_iDepthOfWind from the camera. Winds
				// are spawned from these world positions.
				m_v3MouseWorldPos[fingerId] = m_camera.ScreenToWorldPoint (new Vector3(m_v3MouseScreenPos[fingerId].x, m_v3MouseScreenPos[fingerId].y, s_iDepthOfWind));
				m_v3MouseViewportPos[fingerId] = m_camera.ScreenToViewportPoint (new Vector3(m_v3MouseScreenPos[fingerId].x,m_v3MouseScreenPos[fingerId].y, s_iDepthOfWind));
				switch(touch.phase)
				{
					// Began raises only the pressed flag. The held flag turns true on later Moved
					// or Stationary frames, so no distance or time builds up on the first frame.
					case TouchPhase.Began:
					m_bMouseButtonLeftUp[fingerId] = false;
					m_bMouseButtonLeft[fingerId] = false;
					m_bMouseButtonLeftDown[fingerId] = true;
					break;
					
					case TouchPhase.Ended:
					m_bMouseButtonLeftUp[fingerId] = true;
					m_bMouseButtonLeft[fingerId] = false;
					m_bMouseButtonLeftDown[fingerId] = false;
					break;
					
					case TouchPhase.Moved:
					m_bMouseButtonLeftUp[fingerId] = false;
					m_bMouseButtonLeft[fingerId] = true;
					m_bMouseButtonLeftDown[fingerId] = false;
					break;
					
					case TouchPhase.Stationary:
					m_bMouseButtonLeftUp[fingerId] = false;
					m_bMouseButtonLeft[fingerId] = true;
					m_bMouseButtonLeftDown[fingerId] = false;
					break;
					
					// Canceled clears all three flags, so no release branch runs for that finger
					// and its state stays as it was.
					case TouchPhase.Canceled:
					m_bMouseButtonLeftUp[fingerId] = false;
					m_bMouseButtonLeft[fingerId] = false;
					m_bMouseButtonLeftDown[fingerId] = false;
					break;
				}
				
			}
		}
		
		// ignore wind-timer
		if(GameMonoBehaviour.s_Player.m_fIgnoreWindTime > 0)
		{
			// Counts the player's ignore-wind timer down by frame time. It can end slightly below
			// zero.
			GameMonoBehaviour.s_Player.m_fIgnoreWindTime -= Time.deltaTime;
		}
		
		
		//
		// STATE MACHINE
		//
		for (int i = 0; i < c_iMaxFingers; ++i)
		{
			// save circle data
			if(m_bMouseButtonLeft[i])
			{
				// These sums build up only while held. Each state resets the ones it measures when
				// it starts a new phase.
				m_fMouseDownTime[i] += Time.deltaTime;
				
				m_fSphericalMouseDownTime[i] += Time.deltaTime;
				
				// World distance since last frame. Drawing adds it to
				// m_fSphericalWindCurrentDistance.
				m_fMouseDownCurrentDistance[i] = Vector3.Distance(m_v3MouseWorldPos[i],m_v3LastMouseWorldPos[i]);
				
				m_fMouseDownDistance[i] += m_fMouseDownCurrentDistance[i];
				
				m_fMouseDownViewportDistance[i] += Vector3.Distance(m_v3MouseViewportPos[i],m_v3LastMouseViewportPos[i]);
			}
					
			switch(m_eState[i])
			{
					//
				case State.Default:
						
					// A new press picks braking if the sphere cast hits the player, otherwise
					// drawing. It also restarts the press measurements from the current world
					// position.
					if(m_bMouseButtonLeftDown[i])
					{						
						if(this.hitsBallon(m_v3MouseScreenPos[i]))
						{
							m_eState[i] = State.InitBrake;
						}
						else
						{
							m_eState[i] = State.InitDrawing;
						}
						m_fMouseDownTime[i] = 0;
						m_fMouseDownDistance[i] = 0;
						m_fMouseDownViewportDistance[i] = 0;
						m_v3StartDownPos[i] = m_v3MouseWorldPos[i];
					}
					break;
						
					//
				case State.InitBrake:
						
					if(m_bMouseButtonLeftUp[i])
					{
						m_eState[i] = State.Default;
						// Release counts as a click only when total viewport movement is under the
						// long threshold and the press lasted at most m_fClickTimestep.
						if(m_fMouseDownViewportDistance[i] < m_fInitDrawViewportDistanceLong && m_fMouseDownTime[i] <= m_fClickTimestep)
						{
							this.rayCastScreen(m_v3MouseScreenPos[i], m_v3MouseWorldPos[i], i);
						}
					}	
					else if(m_fMouseDownViewportDistance[i] > m_fInitDrawViewportDistanceLong)
					{
						// Moving past the long threshold turns the press into a drawing that
						// starts at the previous frame's position.
						m_v3StartDownPos[i] = m_v3LastMouseWorldPos[i];
						m_fMouseDownTime[i] = 0;
						m_fMouseDownDistance[i] = 0;
						m_eState[i] = State.InitDrawing;
					}
					else if(m_fMouseDownTime[i] > m_fInitDrawTimestep)
					{
						m_eState[i] = State.Brake;
					}
					break;
						
					// 
				case State.Brake:
						
					// Same release and drag checks as InitBrake. While held in place, the player's
					// static-wind timer is counted down first, then brake() runs on every frame
					// once it reaches zero.
					if(m_bMouseButtonLeftUp[i])
					{
						m_eState[i] = State.Default;
						if(m_fMouseDownViewportDistance[i] < m_fInitDrawViewportDistanceLong && m_fMouseDownTime[i] <= m_fClickTimestep)
						{
							this.rayCastScreen(m_v3MouseScreenPos[i], m_v3MouseWorldPos[i], i);
						}
					}
					else if(m_fMouseDownViewportDistance[i] > m_fInitDrawViewportDistanceLong)
					{
						m_v3StartDownPos[i] = m_v3LastMouseWorldPos[i];
						m_fMouseDownTime[i] = 0;
						m_fMouseDownDistance[i] = 0;
						m_eState[i] = State.InitDrawing;
					}
					else if(GameMonoBehaviour.s_Player.m_fResetReceivedStaticWindTime <= 0)
					{						
						this.brake();
						// Clamps the timer to zero so later frames go straight to brake().
						GameMonoBehaviour.s_Player.m_fResetReceivedStaticWindTime = 0;
					}
					else
					{
						GameMonoBehaviour.s_Player.m_fResetReceivedStaticWindTime -= Time.deltaTime;
					}
						
					break;
						
					//
				case State.Wait:
					// A held finger waits here until it moves past the small viewport threshold,
					// then drawing restarts from the previous frame's position.
					if(m_bMouseButtonLeftUp[i])
					{
						m_eState[i] = State.Default;
					}
					else if(m_fMouseDownViewportDistance[i] > m_fInitDrawViewportDistanceSmall)
					{
						m_v3StartDownPos[i] = m_v3LastMouseWorldPos[i];
						m_fMouseDownTime[i] = 0;
						m_fMouseDownDistance[i] = 0;
						m_eState[i] = State.InitDrawing;
					}
					break;
						
						//
				case State.InitDrawing:
						
						//
					if(m_bMouseButtonLeftUp[i])
					{
						m_eState[i] = State.Default;
						// Release in InitDrawing is either a click (tiny movement, short press) or
						// a flick. Movement exactly equal to the small threshold does neither.
						if(m_fMouseDownViewportDistance[i] < m_fInitDrawViewportDistanceSmall && m_fMouseDownTime[i] <= m_fClickTimestep)
						{
							this.rayCastScreen(m_v3MouseScreenPos[i], m_v3MouseWorldPos[i], i);
						}
						else if(m_fMouseDownViewportDistance[i] > m_fInitDrawViewportDistanceSmall)
						{
							// Flick: winds are laid along the straight line from the start point.
							// For example, 0.06 world units with 0.025 spacing gives max(1, 2) = 2
							// winds, covering 0.025 each, and each gets half the held time.
							Vector3 direction = (m_v3MouseWorldPos[i] - m_v3StartDownPos[i]).normalized;
							
							int iDrawnWinds = Mathf.Max(1,(int)(m_fMouseDownDistance[i]/m_fSphericalWindSpawnDistance));
							m_fSphericalWindCurrentDistance[i] -= iDrawnWinds * m_fSphericalWindSpawnDistance;
							
							for(int j = 0; j < iDrawnWinds;++j)
							{
								this.createSphericalWind(m_v3StartDownPos[i]+(j*m_fSphericalWindSpawnDistance)*direction, 
									m_v3StartDownPos[i]+((j+1)*m_fSphericalWindSpawnDistance)*direction, 
									m_fMouseDownTime[i]/(float)iDrawnWinds,
									i);
							}
							// Spawns the press feedback prefab at the release point for a flick.
							Instantiate(m_transOnPressFeedback, m_v3MouseWorldPos[i], Quaternion.identity);
							// Clears all drawing accumulators so the next press starts fresh.
							m_fMouseDownTime[i] = 0;
							m_fMouseDownDistance[i] = 0;
							
							m_fCircleMouseDownTime[i] = 0;
							
							m_fCircleMouseCheckTime[i] = 0;
							
							m_iCircleMouseSaveCount[i] = 0;
							m_fSphericalMouseDownTime[i] = 0;
							
							m_fSphericalWindCurrentDistance[i] = 0;
							
							m_fMouseDownViewportDistance[i] = 0;
							m_fWaitMouseDownTime[i] = 0;
						}
					}
						//
					else if(m_fMouseDownViewportDistance[i] > m_fInitDrawViewportDistanceLong)
					{
						// A held drag past the long threshold starts continuous drawing. A new
						// visualizer becomes this finger's target and the previous one is
						// released.
						Transform transNewSphericalWindVisualizer = (Transform) Instantiate(m_transSphericalWindVisualizer);
						
						transNewSphericalWindVisualizer.parent = m_transThis;
						if(m_sphericalWindVisualizerCurrentTarget[i]!= null)
						{
							m_sphericalWindVisualizerCurrentTarget[i].bTarget = false;
						}
						m_sphericalWindVisualizerCurrentTarget[i] = transNewSphericalWindVisualizer.GetComponent<SphericalWindVisualizerEx>();
						
						// Backfills the path already covered. For example, 0.035 world units with
						// 0.01 spacing queues 3 points at offsets 0, 0.01 and 0.02 from the start.
						int iNumberSaves = (int)(m_fMouseDownDistance[i]/m_fSphericalWindMinDistance);
						
						Vector3 direction = (m_v3MouseWorldPos[i] - m_v3StartDownPos[i]).normalized;
						
						for(int j = 0; j < iNumberSaves; ++j)
						{
							m_sphericalWindVisualizerCurrentTarget[i].enqueue(m_v3StartDownPos[i]+(j*m_fSphericalWindMinDistance)*direction, 1);
						}
							
						//
						//
						int iDrawnWinds = Mathf.Max(1,(int)(m_fMouseDownDistance[i]/m_fSphericalWindSpawnDistance));
						m_fMouseDownDistance[i] -= iNumberSaves * m_fSphericalWindMinDistance;
						m_fSphericalWindCurrentDistance[i] -= iDrawnWinds * m_fSphericalWindSpawnDistance;
						
						for(int j = 0; j < iDrawnWinds;++j)
						{
							this.createSphericalWind(m_v3StartDownPos[i]+(j*m_fSphericalWindSpawnDistance)*direction, 
								m_v3StartDownPos[i]+((j+1)*m_fSphericalWindSpawnDistance)*direction, 
								m_fMouseDownTime[i]/iDrawnWinds,
								i);
						}
						
						m_fMouseDownTime[i] = 0;
						m_fMouseDownDistance[i] = 0;
						
						m_fCircleMouseDownTime[i] = 0;
						
						m_fCircleMouseCheckTime[i] = 0;
						
						m_iCircleMouseSaveCount[i] = 0;
						m_fSphericalMouseDownTime[i] = 0;
						
						m_fSphericalWindCurrentDistance[i] = 0;
						
						m_fMouseDownViewportDistance[i] = 0;
						m_fWaitMouseDownTime[i] = 0;
						
						//
						// to Drawing
						m_eState[i] = State.Drawing;
					}
						//
					else if(m_fMouseDownTime[i] > m_fClickTimestep)
					{
						// Held longer than the click time without a drag moves to Wait, so a later
						// release is no longer a click.
						m_eState[i] = State.Wait;
					}
					break;
						
						//
				case State.Drawing:
									
					// Builds up the walked distance that pays for the next winds.
					m_fSphericalWindCurrentDistance[i] += m_fMouseDownCurrentDistance[i];
					
					// Dwell time grows only while recent viewport movement stays under the small
					// threshold; any larger movement resets it.
					if(m_fMouseDownViewportDistance[i] < m_fInitDrawViewportDistanceSmall)
					{
						m_fWaitMouseDownTime[i] += Time.deltaTime;
					}
					else
					{
						m_fWaitMouseDownTime[i] = 0;
					}
					
					if(m_bMouseButtonLeftUp[i])
					{
						// Release ends the stroke and frees the visualizer target.
						m_sphericalWindVisualizerCurrentTarget[i].bTarget = false;
						
						m_eState[i] = State.Default;
					}
					else if(m_fWaitMouseDownTime[i] > m_fSphericalWindMinTimestep && m_fMouseDownViewportDistance[i] < m_fInitDrawViewportDistanceSmall)
					{
						//wird laenger als minimale zeit an position verharrt
						
						m_fMouseDownViewportDistance[i] = 0;
						
						m_sphericalWindVisualizerCurrentTarget[i].bTarget = false;
						
						// The viewport distance was reset above, so Wait needs fresh movement past
						// the small threshold before InitDrawing creates a new visualizer.
						m_eState[i] = State.Wait;
					}
					else
					{
						// Queues one visualizer point per full m_fSphericalWindMinDistance,
						// stepping from last frame's position along this frame's direction and
						// keeping the remainder. For example, 0.025 with 0.01 spacing queues 2
						// points and carries 0.005.
						if(m_fMouseDownDistance[i] > m_fSphericalWindMinDistance)
						{
							int iNumberSaves = (int)(m_fMouseDownDistance[i]/m_fSphericalWindMinDistance);
							
							// Resetting here means the dwell check measures movement only since
							// the last queued point.
							m_fMouseDownViewportDistance[i] = 0;
							
							m_fMouseDownDistance[i] -= iNumberSaves * m_fSphericalWindMinDistance;
							
							m_fMouseDownTime[i] = 0;
							
							Vector3 direction = (m_v3MouseWorldPos[i] - m_v3LastMouseWorldPos[i]).normalized;
							
							for(int j = 1; j < iNumberSaves+1; ++j)
							{
								m_sphericalWindVisualizerCurrentTarget[i].enqueue(m_v3LastMouseWorldPos[i]+(j*m_fSphericalWindMinDistance)*direction, 1);
							}
						}
						
						// Spawns whole winds and carries the rest. For example, 0.06 with 0.025
						// spacing gives 2 winds and leaves 0.01; both winds share the time held
						// since the last spawn.
						if(m_fSphericalWindCurrentDistance[i] > m_fSphericalWindSpawnDistance)
						{
							int iDrawnWinds = (int)(m_fSphericalWindCurrentDistance[i]/m_fSphericalWindSpawnDistance);
							
							m_fSphericalWindCurrentDistance[i] -= iDrawnWinds * m_fSphericalWindSpawnDistance;
							Vector3 direction = (m_v3MouseWorldPos[i] - m_v3LastMouseWorldPos[i]).normalized;
							for(int j = 0; j < iDrawnWinds;++j)
							{
								this.createSphericalWind(m_v3LastMouseWorldPos[i]+(j*m_fSphericalWindSpawnDistance)*direction, 
									m_v3LastMouseWorldPos[i]+((j+1)*m_fSphericalWindSpawnDistance)*direction, 
									m_fSphericalMouseDownTime[i]/(float)iDrawnWinds,
									i);
							}
							
							m_fSphericalMouseDownTime[i] = 0;
						}
						
						
						//
						// save fps pos each XX miliseconds
						m_fCircleMouseDownTime[i] += Time.deltaTime;
						
						// for official time till next midpoint insert
						m_fCircleMouseCheckTime[i] += Time.deltaTime;
						
						// Takes one stroke sample per c_fMinfps of drawing time.
						if(m_fCircleMouseDownTime[i] > c_fMinfps)
						{
							m_fCircleMouseDownTime[i] -= c_fMinfps;//make up for the milisecond difference
		
							// save until max circle positions saved
							if(m_iCircleMouseSaveCount[i] < c_iMaxMouseSaves)	
							{
								saveMousePos(m_v3MouseScreenPos[i],i);
								m_iCircleMouseSaveCount[i]++;
							}
							else{
								// Full buffer: the newest 16 samples move to the front and the
								// count drops to 16. No new sample is saved on this tick.
								int iStartPos = c_iOldSavesIterator;
								for(int j = 0; j < c_iPreserveOldSaves; ++j)
								{
									m_arMousePosTexture[i,j] = m_arMousePosTexture[i,iStartPos];
									m_arMousePosScreen[i,j] =  m_arMousePosScreen[i,iStartPos];
									iStartPos ++;
								}
								m_iCircleMouseSaveCount[i] = c_iPreserveOldSaves;
							}
						}
			
						//
						//	check circle each shape interval
						if(m_fCircleMouseCheckTime[i] > c_fCheckShapeInterval)
						{
							// A detected circle has already spawned a twister inside
							// checkPaintinAnyShape; the finger then blocks for m_fTwiserBlockTime.
							if(checkPaintinAnyShape(i))
							{
								m_eState[i] = State.Block;
								m_fCurrentTwisterBlockTime[i] = 0;
							}
							m_fCircleMouseCheckTime[i] -= c_fCheckShapeInterval; // same reason as in drawing up
						}
						
					}
					break;
						
						//
				case State.Block:
						
					// Block ignores input until the timer, started at 0 on entry, passes
					// m_fTwiserBlockTime (0.3 s by default).
					m_fCurrentTwisterBlockTime[i] += Time.deltaTime;
						
					if(m_fCurrentTwisterBlockTime[i] > m_fTwiserBlockTime)
					{
						m_fCurrentTwisterBlockTime[i] = 0;
							
						m_iCircleMouseSaveCount[i] = 0;
						m_v3StartDownPos[i] = m_v3LastMouseWorldPos[i];
						m_fMouseDownTime[i] = 0;
						m_fMouseDownDistance[i] = 0;
						// If the finger is still down, drawing resumes from last frame's position
						// with cleared samples; otherwise the finger returns to Default.
						m_eState[i] = ((m_bMouseButtonLeft[i] || m_bMouseButtonLeftDown[i])?State.InitDrawing:State.Default);
					}
					break;
						
			}
		}
	}
	
	/// <summary>
	/// Disables every pooled wind, flags braking for WindBlowDraw, and lowers the player's speed
	/// while keeping its direction. For example, speed 5, force 1 and a 0.02 s frame give 4.98. The
	/// clamp stops speed from going below zero or above its current value.
	/// </summary>
	private void brake()
	{
		foreach(WindBlowDraw wind in m_arWindBlowDraws)
		{
			wind.disable();
		}
		
		WindBlowDraw.m_bBrake = true;
		
		float fCurrentVelocity = m_rigidBodyPlayer.velocity.magnitude;
		float newVelocity = fCurrentVelocity - m_fBrakeForce * Time.deltaTime;
		
		newVelocity = Mathf.Clamp(newVelocity,0,fCurrentVelocity);
		
		Vector3 vel = m_rigidBodyPlayer.velocity.normalized;
		
		m_rigidBodyPlayer.velocity = vel*newVelocity;
	}
	
	// raycast to the screen
	private void rayCastScreen(Vector3 _v3Pos, Vector3 _v3WorldPos, int _iIndex)
	{
		// raycast to screen
		RaycastHit hitInfo;
		// Only colliders on the c_flagClickable mask are hit. ReactOnClick is looked for on
		// hitInfo.transform first, which is the rigidbody's transform when there is one, then on
		// the collider's own transform.
		if(Physics.Raycast(m_camera.ScreenPointToRay(_v3Pos), out hitInfo,-s_iDepthOfTerrain*2, c_flagClickable))
		{
			ReactOnClick button = hitInfo.transform.GetComponent<ReactOnClick>();
			// control, if clickable is set for a clickable object!
			if(button != null)
			{
				button.click();
			}
			else
			{
				button = hitInfo.collider.transform.GetComponent<ReactOnClick>();
				if(button != null)
				{
					button.click();
				}
				else
				{
					Debug.LogError(hitInfo.transform.gameObject.name+" is on layer clickable but has no ReactOnClick (script)");
				}
			}
			
		}
		else
		{
			// A click that hits nothing clickable shows the press feedback at the world position.
			Instantiate(m_transOnPressFeedback, _v3WorldPos, Quaternion.identity);
		}
	}
	
	//
	//	Hits Ball ?
	//
	private bool hitsBallon(Vector3 _v3Pos)
	{
		// Sphere cast of radius 4 along the camera ray through the touch, against the player mask
		// only.
		if(Physics.SphereCast(m_camera.ScreenPointToRay(_v3Pos), 4, -s_iDepthOfTerrain*2, c_flagPlayer))
		{
			return true;
		}
		
		return false;
	}

	//
	//	spherical wind
	//
	WindBlowDraw createSphericalWind(Vector3 _v3LastMouseWorldPos, Vector3 _v3CurrentMouseWorldPos, float _fMouseDownTime, int _iIndex)
	{	
		// The global queue is capped at m_iMaxWinds entries; the oldest wind fades out quickly to
		// make room.
		if(ObjectManager.WindQueue.Count >= m_iMaxWinds)
		{
			ObjectManager.WindQueue.Dequeue().fadeFastOut();
		}
		
		
		InGameStats.m_iTotalWind++;	
		
		// create spherical wind
		Transform transSphericalWind = m_sphericalWinds[m_currentWind];
		// The wind sits at the midpoint of its segment.
		transSphericalWind.position = (_v3LastMouseWorldPos + _v3CurrentMouseWorldPos)/2;
		
		WindBlowDraw wind = m_arWindBlowDraws[m_currentWind];
		// Reuses the next pooled slot, whatever finger or queue entry last used it.
		wind.reset();

		// m_currentWind in Zielrange einbetten
		m_currentWind = (m_currentWind+1)%(m_iMaxWinds*c_iMaxFingers);

		
		// Queued so a later cap overflow or twister can fade it.
		ObjectManager.WindQueue.Enqueue(wind);
		
		// Strength is spacing times multiplier over time. For example, 0.025 * 1 / 0.05 s gives
		// 0.5.
		wind.fStrength = (m_fSphericalWindSpawnDistance*m_fSphericalWindSpeedMul)/_fMouseDownTime;
		wind.m_v3Direction = (_v3CurrentMouseWorldPos-_v3LastMouseWorldPos).normalized;
		
		// Yaw comes from the finger's movement this frame, not from the segment passed in.
		transSphericalWind.eulerAngles = calculateSphericalMouseRotation(_iIndex);
		
		return wind;
	}

	//
	// calculate rotation for spherical winds
	//
	Vector3 calculateSphericalMouseRotation(int _iIndex)
	{
		// Yaw from the XZ movement, negated before use. For example, dx = 0 and dz = 1 give atan2
		// = 90°, so the yaw is -90°.
		float angle = Mathf.Atan2(m_v3MouseWorldPos[_iIndex].z-m_v3LastMouseWorldPos[_iIndex].z, 
			m_v3MouseWorldPos[_iIndex].x-m_v3LastMouseWorldPos[_iIndex].x);
		Vector3 v3Rotation = new Vector3(0, -1 * Mathf.Rad2Deg * angle, 0);
		
		return v3Rotation;
	}
	
	
	//
	
	//
	//
	// handle Twister
	//
	
	//
	// save current Mouse pos for circle detection
	//
	void saveMousePos(Vector3 _v3MouseScreenPos,int _iIndex)
	{

		// heavy heavy cost
		if(Screen.width > Screen.height)
		{
				// Maps the screen position onto 0 to 128 along the longer screen axis, truncates
				// to an int, then scales the shorter axis by the aspect ratio so both axes share
				// units. For example, on 1920x1080 the point (960, 540) gives x = 64 and y = 64 *
				// 0.5625 = 36.
				m_arMousePosTexture[_iIndex,m_iCircleMouseSaveCount[_iIndex]].x = (int)(c_itexSize*_v3MouseScreenPos.x/Screen.width);
				m_arMousePosTexture[_iIndex,m_iCircleMouseSaveCount[_iIndex]].y = (int)(c_itexSize*_v3MouseScreenPos.y/Screen.height)*((float)Screen.height/(float)Screen.width);
		}
		else
		{
				m_arMousePosTexture[_iIndex,m_iCircleMouseSaveCount[_iIndex]].x = (int)(c_itexSize*_v3MouseScreenPos.x/Screen.width)*((float)Screen.width/(float)Screen.height);
				m_arMousePosTexture[_iIndex,m_iCircleMouseSaveCount[_iIndex]].y = (int)(c_itexSize*_v3MouseScreenPos.y/Screen.height);
		}
		
		// Writes into the slot at the current count; the caller increments the count afterward.
		m_arMousePosScreen[_iIndex,m_iCircleMouseSaveCount[_iIndex]].x = _v3MouseScreenPos.x;
		m_arMousePosScreen[_iIndex,m_iCircleMouseSaveCount[_iIndex]].y = _v3MouseScreenPos.y;
		
	}
	
	//
	// check if circle is drawn
	//
	bool checkPaintinAnyShape(int _iIndex)
	{
		// first get the current min and max values
		Vector4 index = getMinAndMaxPos(_iIndex);
		
		// Index components are x = max X, y = min X, z = max Y, w = min Y sample indices from
		// getMinAndMaxPos.
		float fMaxX = m_arMousePosTexture[_iIndex,(int)index.x].x;
		float fMinX = m_arMousePosTexture[_iIndex,(int)index.y].x;
		
		float fMaxY = m_arMousePosTexture[_iIndex,(int)index.z].y;
		float fMinY = m_arMousePosTexture[_iIndex,(int)index.w].y;
		
		//
		//	special cases
		//		1. check if for zero
		//
		if(fMaxY == fMinY)
		{
			// A stroke with zero height or width is rejected, which also prevents division by zero
			// in the lerps below.
			return false;
		}
		if(fMaxX == fMinX)
		{
			return false;
		}
		
		//
		//
		float fTexDimensionX = fMaxX-fMinX;
		float fTexDimensionY = fMaxY-fMinY;
		
					
		// 2. the circle can't be larger than the boundaries
		if(Mathf.Max(fTexDimensionX, fTexDimensionY) > m_fMaxDrawTwisterSize)
		{
			// Strokes whose bounding box is larger than m_fMaxDrawTwisterSize texture units on
			// either axis are rejected.
			return false;
		}
		
		//
		//	set texture scale values
		//
		float fCurrentMouseX;
		float fCurrentMouseY;
		
		// Default borders keep lookups inside the 128-texel circle texture.
		int texMaxX = 127; // maximum border x
		int texMinX = 1; // minimum border x
		
		int texMaxY = 127; // maximum border y
		int texMinY = 1; // minimum border y
		
		// calculate size in texture
		float texelMultiplier;
		// Scales the longer side to 128 and centers the shorter one. For example, a 40x20 box
		// gives a multiplier of 3.2, Y spans 32 to 96, and X keeps 1 to 127.
		if(fTexDimensionX > fTexDimensionY) // x is bigger than
		{
			texelMultiplier = c_itexSize/fTexDimensionX;
			texMaxY = (int)(fTexDimensionY*texelMultiplier);
			texMinY = (c_itexSize-texMaxY)/2; // center y-axes
			texMaxY += texMinY;
		}
		else // y is bigger size than y
		{
			texelMultiplier = c_itexSize/fTexDimensionY;
			texMaxX = (int)(fTexDimensionX*texelMultiplier);
			texMinX = (c_itexSize-texMaxX)/2; // center x-axes
			texMaxX += texMinX;
		}
		
		//
		//	set start position
		//
		fCurrentMouseX = Mathf.Lerp(texMinX, texMaxX, (m_arMousePosTexture[_iIndex,0].x-fMinX)/fTexDimensionX);
		fCurrentMouseY = Mathf.Lerp(texMinY, texMaxY, (m_arMousePosTexture[_iIndex,0].y-fMinY)/fTexDimensionY);
		
		// Quadrant of the first sample, the baseline for counting changes.
		int iCurrentQuad = getTextureQuadrant((int)fCurrentMouseX, (int)fCurrentMouseY);
		int iCurrentQuad_old = iCurrentQuad;
		int iCurrentQuadChanges = 0; //count for the quadrant-changes (>= 4 needed for circle)
		float fCurrentTwisterDirection = 0; // if quadrant-changes say "circle", then save the direction (for twister-rotation)
		bool isAValidCircle = true;
		
		//
		//
		for(int i = 0; i < m_iCircleMouseSaveCount[_iIndex]; ++i)
		{
			// Each sample is remapped into the fitted box and tested against the circle texture.
			fCurrentMouseX = Mathf.Lerp(texMinX, texMaxX, (m_arMousePosTexture[_iIndex,i].x-fMinX)/fTexDimensionX);
			fCurrentMouseY = Mathf.Lerp(texMinY, texMaxY, (m_arMousePosTexture[_iIndex,i].y-fMinY)/fTexDimensionY);
		
			if(isAValidCircle)
			{
				        				
				// CHECK CIRCLE TEXTURE FIRST
				Color pixelColor = m_tex2DCircle.GetPixel((int)fCurrentMouseX, (int)fCurrentMouseY);
				
				// SAME FOR THE WINDING / QUAD CHANGE
				
				// save current Quadrant
				iCurrentQuad_old = iCurrentQuad;
				
				// set new current Quadrant
				iCurrentQuad = getTextureQuadrant((int)fCurrentMouseX,(int)fCurrentMouseY);
				
				
				// calc quadrant "changes"
				if(iCurrentQuad != iCurrentQuad_old)
				{
					// Every quadrant change counts. The direction sum adds 1 for a step to a
					// higher quadrant, except the wrap from 1 to 4 which subtracts 1, and
					// subtracts 1 for a step to a lower quadrant, except the wrap from 4 to 1
					// which adds 1.
					iCurrentQuadChanges ++;
				
					// save twister direction
					// positive means clockwise, negative anti-clockwise
					if(iCurrentQuad > iCurrentQuad_old)
					{
						if(iCurrentQuad == 4 && iCurrentQuad_old == 1)
						{
							fCurrentTwisterDirection -= 1;
						}
						else
						{
							fCurrentTwisterDirection += 1;
						}
					}
					else
					{
						if(iCurrentQuad == 1 && iCurrentQuad_old == 4)
						{
							fCurrentTwisterDirection += 1;
						}
						else
						{
							fCurrentTwisterDirection -= 1;
						}
					}
				}
				
				
				// Any sample on a red texel fails the stroke; the four extreme samples must also
				// land on black texels.
				if(pixelColor == Color.red)
				{
					isAValidCircle = false;
				}
				else if((i == (int)index.x) || (i == (int)index.y) || (i == (int)index.z) || (i == (int)index.w))
				{
					if( pixelColor != Color.black)
					{
						isAValidCircle = false;
					}
				}
			}
		
			if(!isAValidCircle)
			{
				//
				//	invalid tornado
				//
				return false; // false on fail
			}
			
		}
		
		//
		//
		//
		if(isAValidCircle && (iCurrentQuadChanges >= c_iMinQuadrantChangesForCircle) )
		{
			// For example, a stroke through quadrants 1, 2, 3, 4, 1 makes 4 changes and spawns a
			// twister with a direction sum of 4.
			createTwister(index, fCurrentTwisterDirection, _iIndex);
			return true;
		}
		else
			return false;
		
	}
	
	//
	//
	// fin the extrem values in m_arMousePosTexture
	//
	Vector4 getMinAndMaxPos(int _iIndex)
	{
		// Linear scan over the valid samples. Minimums start at 128 and maximums at 0, ties keep
		// the earliest index, and with no samples all four indices are 0.
		float fMaxX = 0; 
		int iMaxX = 0;
		
		float fMinX = c_itexSize;
		int iMinX = 0;
		
		float fMaxY = 0;
		int iMaxY = 0;
		
		float fMinY = c_itexSize;
		int iMinY = 0;
		
		// find the current min and max values
		for(int i = 0; i < m_iCircleMouseSaveCount[_iIndex]; ++i)
		{
			if(m_arMousePosTexture[_iIndex,i].x > fMaxX)
			{
				fMaxX = m_arMousePosTexture[_iIndex,i].x;
				iMaxX = i;		
			}
			if(m_arMousePosTexture[_iIndex,i].x < fMinX)
			{
				fMinX = m_arMousePosTexture[_iIndex,i].x;
				iMinX = i;
			}
			
			if(m_arMousePosTexture[_iIndex,i].y > fMaxY)
			{
				fMaxY = m_arMousePosTexture[_iIndex,i].y;
				iMaxY = i;		
			}
			if(m_arMousePosTexture[_iIndex,i].y < fMinY)
			{
				fMinY = m_arMousePosTexture[_iIndex,i].y;
				iMinY = i;
			}	
		}
		
		return new Vector4(iMaxX, iMinX, iMaxY, iMinY);
	}
	
	/// <summary>
	/// Splits at 64: x below 64 is the left half and y above 64 is the top half. For example, (10,
	/// 100) gives 1, (10, 10) gives 4, (100, 100) gives 2 and (100, 10) gives 3.
	/// </summary>
	int getTextureQuadrant(int _iX, int _iY)
	{
		// to get the twister direction from quadrant
		// 	x| 2 | 1 |
		// 	 |---|---|
		//   | 3 | 4 |
		int iCurrentQuad;
			
		if(_iX < (c_itexSize/2))
		{
			if(_iY > (c_itexSize/2))
				iCurrentQuad = 1;
			else
				iCurrentQuad = 4;
		}
		else
		{
			if(_iY > (c_itexSize/2))
				iCurrentQuad = 2;
			else
				iCurrentQuad = 3;
		}
			
		return iCurrentQuad;
	}
	
	//
	//	Twister
	//
	void createTwister(Vector4 _v4Extrema, float _fRotationDirection, int _iIndex)//
	{		
		// risk check
		int iIndex;
		// With no free pool index the twister is skipped and nothing else changes, not even the
		// wind queue.
		if(ObjectManager.CylinderStack.Count > 0)
		{
			iIndex = ObjectManager.CylinderStack.Pop();
			InGameStats.m_iTotalTornados++;
		}
		else
		{
			return;
		}
		
		// wind-queue weg
		foreach(WindBlowDraw wind in ObjectManager.WindQueue)
		{
			wind.fadeFastOut();
		}
		// Every queued wind fades out quickly and the queue is emptied.
		ObjectManager.WindQueue.Clear();
		
		m_fCurrentTwisterBlockTime[_iIndex] = m_fTwiserBlockTime;
		
		if(m_sphericalWindVisualizerCurrentTarget[_iIndex] != null)
		{
			m_sphericalWindVisualizerCurrentTarget[_iIndex].bTarget = false;
			m_sphericalWindVisualizerCurrentTarget[_iIndex] = null;
		}
		
		// calculate start value
		Vector2 center = Vector2.zero;
		// Center of the stroke's bounding box in screen pixels, taken from the saved screen
		// samples at the extreme indices.
		center.x = (m_arMousePosScreen[_iIndex,(int)_v4Extrema.x].x + m_arMousePosScreen[_iIndex,(int)_v4Extrema.y].x)/2;
		center.y = (m_arMousePosScreen[_iIndex,(int)_v4Extrema.z].y + m_arMousePosScreen[_iIndex,(int)_v4Extrema.w].y)/2;
	
		// Two points on the camera ray through that center, at terrain depth and at wind depth;
		// the twister's axis points from the first toward the second.
		Vector3 v3GroundPos = m_camera.ScreenToWorldPoint (new Vector3(center.x, center.y, -s_iDepthOfTerrain));
		Vector3 v3CircleMidPoint = m_camera.ScreenToWorldPoint (new Vector3(center.x, center.y, s_iDepthOfWind));		
		
		// correct direction
		Vector3 direction = -1*(v3GroundPos-v3CircleMidPoint).normalized;
		
		m_arTwister[iIndex].gameObject.SetActive(true);
		Transform tornado = m_arTwister[iIndex].transform;
		
		
		// calculate position of twister
		RaycastHit hit;
		if(Physics.Raycast(v3GroundPos+direction*-s_iDepthOfTerrain, -direction, out hit, -s_iDepthOfTerrain, c_flagGround))
		{
			// On a ground hit the twister stands at the hit point, and its Y scale is the hit
			// height placed between player depth and terrain depth.
			tornado.position = hit.point; 

			// this will be 1 if the tornado is 1 in height
			tornado.localScale = new Vector3(tornado.localScale.x,(hit.point.y-s_iDepthOfPlayer)/(s_iDepthOfTerrain-s_iDepthOfPlayer),tornado.localScale.z);
		}
		else
		{
			tornado.position = v3GroundPos; // less exact, but undefinite errors... 
		}
		
		// rotate to correct degree
		tornado.rotation = Quaternion.FromToRotation(Vector3.up, direction);
		
		// twister script
		Twister twisterComponent = m_arTwister[iIndex].GetComponent<Twister>();
		// The signed quadrant-change sum from checkPaintinAnyShape sets the spin.
		twisterComponent.startTwister(_fRotationDirection);
		twisterComponent.v3Direction = direction;
	}

}

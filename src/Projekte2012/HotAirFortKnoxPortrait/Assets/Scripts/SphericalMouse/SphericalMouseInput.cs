/*
 * Turns per-finger touch and mouse input into gameplay actions each frame: dragging lays a chain
 * of wind objects along the path, drawing a small closed loop spawns a twister, pressing on the
 * player and holding still brakes its rigidbody, and a short tap raycasts for clickable objects.
 * Awake sizes every per-finger array from the profile's finger count and pre-instantiates the wind
 * and twister pools. Update refreshes the per-finger button flags, then runs wind spawning and
 * loop sampling for each held finger, then handles presses and releases, and applies braking last.
 * Loop detection stores sampled points, and checkPaintinAnyShape checks them against a mask
 * texture before calling createTwister. ObjectManager's wind queue and cylinder stack are shared
 * with other code and limit how many winds and twisters are live.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public class SphericalMouseInput : GameMonoBehaviour
{
	/// <summary>
	/// Divisor scale in createSphericalWind's strength formula: with spawn distance 0.5, both speed
	/// multipliers 1 and a delta time of 0.02, strength is 0.5 / (0.02 * 33) ≈ 0.76.
	/// </summary>
	public float c_fWindSpeedTimeMul = 33f;
	/// <summary>
	/// One lap through the four quadrants (1→2→3→4→1) produces exactly four changes, so this is the
	/// least that counts as a loop.
	/// </summary>
	const int c_iMinQuadrantChangesForCircle = 4;
	/// <summary>
	/// Replaces m_fWindSpeedMul in Awake on every device type except iPad.
	/// </summary>
	const float c_fiPhoneWindSpeedMul = 0.5f;
	/// <summary>
	/// Overwritten in Awake from PlayerProfile; touches whose fingerId is at or above it are
	/// ignored.
	/// </summary>
	int c_iMaxFingers = 3;
	float m_fWindSpeedMul = 1f;
	/// <summary>
	/// Largest bounding-box side, in sample-texture units, that a drawn loop may have; larger
	/// drawings are rejected.
	/// </summary>
	public float m_fMaxDrawTwisterSize = 75f;
	/// <summary>
	/// Twister pool size; ObjectManager.CylinderStack holds the indices that are free.
	/// </summary>
	const int c_iMaxTwister = 10;
	/// <summary>
	/// Side of the square sample space; getTextureQuadrant splits it at 64.
	/// </summary>
	const int c_itexSize = 128;
	public float m_fMaxTwisterDownTime = 2f;
	/// <summary>
	/// Seconds after a twister during which that finger spawns no winds and starts no new
	/// visualizer.
	/// </summary>
	public float m_fTwiserBlockTime = 0.1f;
	public float m_fSphericalWindSpeedMul = 1f;
	/// <summary>
	/// Wind spacing is this times the finger's world speed, clamped to
	/// m_fSphericalSpawnDistanceMinMax.
	/// </summary>
	public float m_fSphericalSpawnDistanceMultiplier = 0.025f;
	/// <summary>
	/// Seconds between viewport samples that decide whether the finger moved.
	/// </summary>
	public float m_fSphericalWindMinScreenTimestep = 0.1f;
	public float m_fSphericalWindMinScreenDistance = 0.01f;
	/// <summary>
	/// Interval and viewport distance for the brake stillness check; moving farther than the
	/// distance within one interval disarms the brake.
	/// </summary>
	public float m_fBrakeMaxScreenTimestep = 0.1f;
	public float m_fBrakeMaxScreenDistance = 0.01f;
	public float m_fSaveMouseInterval = 0.01f;
	/// <summary>
	/// A release counts as a tap only if it comes within this many seconds of the press and less
	/// than m_fMaxMouseClickOffset pixels from the press point.
	/// </summary>
	public float m_fMaxMouseClickDownTime = 0.1f;
	public float m_fMaxMouseClickOffset = 1f;

	/// <summary>
	/// Winds per finger; overwritten in Awake, and also the cap on the shared wind queue.
	/// </summary>
	int m_iMaxWinds = 8;

	/// <summary>
	/// Speed removed from the player per second of braking.
	/// </summary>
	public float m_bBrakeForce = 1f;

	/// <summary>
	/// Loop samples kept per finger; when the buffer is full, samples 24..39 move to slots 0..15
	/// and the count drops to 16, so the latest 16 survive.
	/// </summary>
	private const int c_iMaxMouseSaves = 40;
	const int c_iCompareStart = 4;
	const int c_iPreserveOldSaves = 16;
	const int c_iOldSavesIterator = 24;

	/// <summary>
	/// Sampling period, in seconds, for loop points.
	/// </summary>
	const float c_f30fps = 0.04f;
	const float c_fCheckShapeInterval = 0.2f;
	/// <summary>
	/// After a detection, sampling stops for this many seconds and then restarts with an empty
	/// buffer.
	/// </summary>
	const float c_iTimeToCheckShapeAgain = 0.3f;

	private UnityEngine.Vector3[] m_v3MouseScreenPos, m_v3CurrentMouseWorldPos, m_v3LastMouseWorldPos;
	private float[] m_fMouseDownTime;
	public Transform m_transSphericalWind, m_transSphericalWindVisualizer, m_transTwister;
	/// <summary>
	/// Minimum screen speed, in pixels per second, a movement needs before its point is stored.
	/// </summary>
	float c_fMinTwisterSpeed;
	Transform[] m_arTwister;
	float[] m_fMouseDownDistance;
	float m_fMinCircleDis;
	public Texture2D m_tex2DCircle;
	/// <summary>
	/// Quantized, aspect-corrected sample positions; m_arrayMousePosScreen holds the raw screen
	/// position under the same index.
	/// </summary>
	UnityEngine.Vector2[,] m_arrayMousePosTexture;
	UnityEngine.Vector2[,] m_arrayMousePosScreen;
	int[] m_iMouseSaveCount;
	float[] m_fCheckAgainCounter;
	bool[] m_bMouseButtonLeft, m_bMouseButtonLeftUp, m_bMouseButtonLeftDown;
	float[] m_fCurrentTwisterBlockTime;

	public Vector2 m_fSphericalSpawnDistanceMinMax;
	float[] m_fCurrentSphericalSpawnDistance;
	float[] m_fLastSphericalDeltaTime;
	/// <summary>
	/// first marks that a wind-chain anchor exists; second is the world anchor from which the next
	/// wind spacing is measured.
	/// </summary>
	Pair<bool,Vector3>[] m_pairPreviousSphericalMousePosition;
	Vector3[] m_v3CurrentSphericalMousePosition;
	/// <summary>
	/// Visualizer whose line end follows the finger; set to null or to a new one when the chain
	/// restarts.
	/// </summary>
	SphericalWindVisualizer[] m_sphericalWindVisualizerCurrentTarget;
	bool[] m_bFirstSphericalWindCreated;
	int m_currentWind = 0;
	/// <summary>
	/// Flat pool of m_iMaxWinds * finger count winds, handed out round-robin through m_currentWind.
	/// </summary>
	Transform[] m_sphericalWinds;
	float[] m_fSphericalWindMinScreenCurrentTime;
	UnityEngine.Vector2[] m_v2PreviousSphericalScreenPosition;
	UnityEngine.Vector2[] m_v2CurrentSphericalScreenPosition;

	float[] m_fBrakeMaxScreenCurrentTime;
	UnityEngine.Vector2[] m_v2PreviousBrakeMaxScreenPosition;
	UnityEngine.Vector2[] m_v2CurrentBrakeMaxScreenPosition;

	/// <summary>
	/// first is armed when a press begins on the player; second is set once the finger holds still.
	/// Braking needs both.
	/// </summary>
	Pair<bool,bool> m_pairBrake = new Pair<bool, bool>(false,false);
	/// <summary>
	/// Set only by a touch press that hits the player; -1 until then.
	/// </summary>
	int m_iBrakeFingerID = -1;
	private float[] m_fMouseCheckTime, m_fMouseDeltaTime;
	private bool[] m_bCircleDetected, m_bCircleWasDetected;
	private Vector3[] m_v3MouseScreenPosClickStart, m_v3LastMouseScreenPos;
	List<int> m_lTouchIDs;
	/// <summary>
	/// Set during pause so that the first frame after it skips release handling.
	/// </summary>
	bool m_bWasPause;
	Rigidbody m_rigidBodyPlayer;

	/// <summary>
	/// Every screen, viewport and world conversion here goes through this camera.
	/// </summary>
	private Camera m_camProvided
	{
		get
		{
			return ActivateCorrectMainCamera.instance.camGamepadCamera;
		}
	}

	public override void  Awake()
	{
		base.Awake();
		// Shared state is cleared before the twister indices are pushed onto CylinderStack below.
		ObjectManager.clearAll();
		InGameStats.reset();
		InGameStats.m_strCurrentLevel = Application.loadedLevelName;
		m_fMinCircleDis /= GUIHelpers.m_fHDDivisor;//HD devision

		// Profile limits must be read before allocation, since every per-finger array and the wind
		// pool are sized from them.
		m_iMaxWinds = PlayerProfile.m_iMaxWinds;

		c_iMaxFingers = PlayerProfile.m_iMaxFingers;

		m_tex2DCircle.filterMode = FilterMode.Point;
		m_arrayMousePosTexture = new UnityEngine.Vector2[c_iMaxFingers, c_iMaxMouseSaves];
		for(int j = 0; j < c_iMaxFingers; ++j)
		{
			for(int i = 0; i < c_iMaxMouseSaves; ++i)
			{
				m_arrayMousePosTexture[j, i] = UnityEngine.Vector2.zero;
			}
		}

		m_arrayMousePosScreen = new UnityEngine.Vector2[c_iMaxFingers, c_iMaxMouseSaves];
		for(int j = 0; j < c_iMaxFingers; ++j)
		{
			for(int i = 0; i < c_iMaxMouseSaves; ++i)
			{
				m_arrayMousePosTexture[j, i] = UnityEngine.Vector2.zero;
			}
		}


		m_arTwister = new Transform[c_iMaxTwister];
		for(int i = 0; i < c_iMaxTwister; i++)
		{
			// Twisters are parked inactive at y 1000 and know their pool index so they can be
			// returned to the stack.
			m_arTwister[i] = (Transform)Instantiate(m_transTwister, new UnityEngine.Vector3(0, 1000f, 0), Quaternion.identity);
			m_arTwister[i].gameObject.SetActive(false);
			m_arTwister[i].GetComponent<Twister>().iArrayPos = i;
			ObjectManager.CylinderStack.Push(i);
		}

		m_v3MouseScreenPos = new UnityEngine.Vector3[c_iMaxFingers];
		m_v3CurrentMouseWorldPos = new UnityEngine.Vector3[c_iMaxFingers];
		m_v3LastMouseWorldPos = new UnityEngine.Vector3[c_iMaxFingers];
		m_fMouseDownTime = new float[c_iMaxFingers];
		m_fMouseDownDistance = new float[c_iMaxFingers];
		m_iMouseSaveCount = new int[c_iMaxFingers];
		m_fMouseCheckTime = new float[c_iMaxFingers];
		m_fMouseDeltaTime = new float[c_iMaxFingers];
		m_bMouseButtonLeft = new bool[c_iMaxFingers];
		m_bMouseButtonLeftUp = new bool[c_iMaxFingers];
		m_bMouseButtonLeftDown = new bool[c_iMaxFingers];
		m_v3MouseScreenPosClickStart = new UnityEngine.Vector3[c_iMaxFingers];
		m_v3LastMouseScreenPos = new UnityEngine.Vector3[c_iMaxFingers];
		m_bCircleDetected = new bool[c_iMaxFingers];
		m_bCircleWasDetected = new bool[c_iMaxFingers];
		m_fCheckAgainCounter = new float[c_iMaxFingers];
		m_fCurrentTwisterBlockTime = new float[c_iMaxFingers];
		m_fCurrentSphericalSpawnDistance = new float[c_iMaxFingers];
		m_fLastSphericalDeltaTime = new float[c_iMaxFingers];
		m_pairPreviousSphericalMousePosition = new Pair<bool, Vector3>[c_iMaxFingers];
		m_v3CurrentSphericalMousePosition = new Vector3[c_iMaxFingers];
		m_sphericalWindVisualizerCurrentTarget = new SphericalWindVisualizer[c_iMaxFingers];
		m_bFirstSphericalWindCreated = new bool[c_iMaxFingers];
		m_currentWind = 0;
		m_sphericalWinds = new Transform[m_iMaxWinds * c_iMaxFingers];
		m_fSphericalWindMinScreenCurrentTime = new float[c_iMaxFingers];
		m_v2PreviousSphericalScreenPosition = new UnityEngine.Vector2[c_iMaxFingers];
		m_v2CurrentSphericalScreenPosition = new UnityEngine.Vector2[c_iMaxFingers];

		m_fBrakeMaxScreenCurrentTime = new float[c_iMaxFingers];
		m_v2PreviousBrakeMaxScreenPosition = new UnityEngine.Vector2[c_iMaxFingers];
		m_v2CurrentBrakeMaxScreenPosition = new UnityEngine.Vector2[c_iMaxFingers];

		for(int i = 0; i < c_iMaxFingers; ++i)
		{
			m_v3MouseScreenPos[i] = UnityEngine.Vector3.zero;
			m_v3CurrentMouseWorldPos[i] = UnityEngine.Vector3.zero;
			m_v3LastMouseWorldPos[i] = UnityEngine.Vector3.zero;
			m_fMouseDownTime[i] = 0f;
			m_fMouseDownDistance[i] = 0f;
			m_iMouseSaveCount[i] = 0;
			m_fMouseCheckTime[i] = 0f;
			m_fMouseDeltaTime[i] = 0f;
			m_bMouseButtonLeft[i] = false;
			m_bMouseButtonLeftUp[i] = false;
			m_bMouseButtonLeftDown[i] = false;
			m_v3MouseScreenPosClickStart[i] = UnityEngine.Vector3.zero;
			m_v3LastMouseScreenPos[i] = UnityEngine.Vector3.zero;
			m_bCircleDetected[i] = false;
			m_bCircleWasDetected[i] = false;
			m_fCheckAgainCounter[i] = 0f;
			m_fCurrentTwisterBlockTime[i] = 0f;
			m_fCurrentSphericalSpawnDistance[i] = 0f;
			m_fLastSphericalDeltaTime[i] = 0f;
			m_pairPreviousSphericalMousePosition[i].first = false;
			m_pairPreviousSphericalMousePosition[i].second = UnityEngine.Vector3.zero;
			m_v3CurrentSphericalMousePosition[i] = UnityEngine.Vector3.zero;
			m_sphericalWindVisualizerCurrentTarget[i] = null;
			m_bFirstSphericalWindCreated[i] = false;
			m_currentWind = 0;

			for (int j = 0; j < m_iMaxWinds; ++j) 
			{
				// Finger i's winds occupy slots i*m_iMaxWinds through i*m_iMaxWinds+m_iMaxWinds-1,
				// but createSphericalWind walks the whole pool regardless of finger.
				m_sphericalWinds[i * m_iMaxWinds + j] = (Transform)Instantiate(m_transSphericalWind);
				m_sphericalWinds[i * m_iMaxWinds + j].parent = m_transThis;
			}

			m_fSphericalWindMinScreenCurrentTime[i] = 0f;
			m_v2PreviousSphericalScreenPosition[i] = UnityEngine.Vector2.zero;
			m_v2CurrentSphericalScreenPosition[i] = UnityEngine.Vector2.zero;

			m_fBrakeMaxScreenCurrentTime[i] = 0f;
			m_v2PreviousBrakeMaxScreenPosition[i] = UnityEngine.Vector2.zero;
			m_v2CurrentBrakeMaxScreenPosition[i] = UnityEngine.Vector2.zero;
		}

		///////////////////gui
		if(GUIHelpers.m_deviceType != GUIHelpers.DeviceType.iPad)
		{
			m_fWindSpeedMul = c_fiPhoneWindSpeedMul;
		}
		// Rigidbody that brake() slows.
		m_rigidBodyPlayer = s_Player.rigidbody;
	}
	
	// Update is called once per frame
	void  Update()
	{
		if( Time.timeScale != 0 )
		{
			// Snapshot of last frame's positions before touches overwrite them; loop sampling
			// measures per-frame movement against it.
			m_v3LastMouseScreenPos = (UnityEngine.Vector3[])m_v3MouseScreenPos.Clone();

			for(int i = 0; i < Input.touches.Length; ++i)
			{
				Touch touch = Input.touches[i];
				int id = touch.fingerId;
				if(id < c_iMaxFingers)
				{
					UnityEngine.Vector3 v3Mouse = (UnityEngine.Vector3)touch.position;

					m_v3MouseScreenPos[id] = v3Mouse;

					// Down is set only on Began, held on Moved and Stationary, up on Ended;
					// Canceled clears all three, so a cancelled touch gets no release handling and
					// cannot count as a tap.
					switch(touch.phase)
					{
					case TouchPhase.Began:
						m_bMouseButtonLeftUp[id] = false;
						m_bMouseButtonLeft[id] = false;
						m_bMouseButtonLeftDown[id] = true;
						break;
					case TouchPhase.Ended:
						m_bMouseButtonLeftUp[id] = true;
						m_bMouseButtonLeft[id] = false;
						m_bMouseButtonLeftDown[id] = false;
						break;
					case TouchPhase.Moved:
						m_bMouseButtonLeftUp[id] = false;
						m_bMouseButtonLeft[id] = true;
						m_bMouseButtonLeftDown[id] = false;
						break;
					case TouchPhase.Stationary:
						m_bMouseButtonLeftUp[id] = false;
						m_bMouseButtonLeft[id] = true;
						m_bMouseButtonLeftDown[id] = false;
						break;
					case TouchPhase.Canceled:
						m_bMouseButtonLeftUp[id] = false;
						m_bMouseButtonLeft[id] = false;
						m_bMouseButtonLeftDown[id] = false;
						break;
					}
				}
			}

			// Mouse button 0 overwrites slot 0's flags every frame, while slot 0's position is
			// only written by the touch loop above.
			m_bMouseButtonLeftUp[0] = Input.GetMouseButtonUp(0);
			m_bMouseButtonLeft[0] = Input.GetMouseButton(0);
			m_bMouseButtonLeftDown[0] = Input.GetMouseButtonDown(0);

			for(int i = 0; i < m_bMouseButtonLeft.Length; ++i)
			{
				// Counts down for every slot, held or not, and may go below zero.
				m_fCurrentTwisterBlockTime[i] -= Time.deltaTime;
				if ( m_bMouseButtonLeft[i] )//if got wind
				{
					//spherical
					//if finger id is the same we can brake
					if(Input.touches.Length > 0 && m_iBrakeFingerID == i)
					{
						// Every m_fBrakeMaxScreenTimestep seconds the viewport point is compared
						// with the previous one: with distance 0.01 the threshold is 0.0001, so a
						// move of 0.02 (0.0004) disarms the brake until the next press, while a
						// smaller move enables braking.
						if(m_fBrakeMaxScreenCurrentTime[i] <= 0)
						{
							m_v2PreviousBrakeMaxScreenPosition[i] = m_v2CurrentBrakeMaxScreenPosition[i];
							m_v2CurrentBrakeMaxScreenPosition[i] = m_camProvided.ScreenToViewportPoint(new UnityEngine.Vector3(m_v3MouseScreenPos[i].x, m_v3MouseScreenPos[i].y, s_iDepthOfWind));
							m_fBrakeMaxScreenCurrentTime[i] += m_fBrakeMaxScreenTimestep;
							//too much movement, so we can not brake
							if((m_v2CurrentBrakeMaxScreenPosition[i] - m_v2PreviousBrakeMaxScreenPosition[i]).sqrMagnitude > (m_fBrakeMaxScreenDistance * m_fBrakeMaxScreenDistance))
							{
								m_pairBrake.first = false;
							}
							else
							{
								m_pairBrake.second = true;
							}
						}
						else
						{
							m_fBrakeMaxScreenCurrentTime[i] -= Time.deltaTime;
						}
					}
					//spherical
					m_v3CurrentSphericalMousePosition[i] = m_camProvided.ScreenToWorldPoint(new UnityEngine.Vector3(m_v3MouseScreenPos[i].x, m_v3MouseScreenPos[i].y, s_iDepthOfWind));

					if(m_sphericalWindVisualizerCurrentTarget[i]!=null)
					{
						m_sphericalWindVisualizerCurrentTarget[i].m_v3LineEnd = m_v3CurrentSphericalMousePosition[i];
					}
					// Throttles viewport sampling so that the movement tests below compare points
					// about one timestep apart.
					if(m_fSphericalWindMinScreenCurrentTime[i] <= 0)
					{
						m_v2PreviousSphericalScreenPosition[i] = m_v2CurrentSphericalScreenPosition[i];
						m_v2CurrentSphericalScreenPosition[i] = m_camProvided.ScreenToViewportPoint(new UnityEngine.Vector3(m_v3MouseScreenPos[i].x, m_v3MouseScreenPos[i].y, s_iDepthOfWind));
						m_fSphericalWindMinScreenCurrentTime[i] += m_fSphericalWindMinScreenTimestep;
					}
					else
					{
						m_fSphericalWindMinScreenCurrentTime[i] -= Time.deltaTime;
					}

					bool bSphericalWindHandled = false;
					if(m_sphericalWindVisualizerCurrentTarget[i]!=null && m_pairPreviousSphericalMousePosition[i].first == true)
					{
						//minimum screen to world distance check
						if((m_v2CurrentSphericalScreenPosition[i] - m_v2PreviousSphericalScreenPosition[i]).sqrMagnitude > 0)
						{
							//brakestuff
							if(!(m_pairBrake.second) || (!m_v2PreviousSphericalScreenPosition[i].Equals(m_v2CurrentSphericalScreenPosition) && (m_v2CurrentSphericalScreenPosition[i] - m_v2PreviousSphericalScreenPosition[i]).sqrMagnitude > (m_fSphericalWindMinScreenDistance * m_fSphericalWindMinScreenDistance)))
							{
								bSphericalWindHandled = true;
								// Speed uses time accumulated since the last spawn: multiplier
								// 0.025, 2 units moved over 0.05 s gives 40 units/s and a spacing
								// of 1.0 before clamping, so faster drags space winds farther
								// apart.
								m_fCurrentSphericalSpawnDistance[i] = Mathf.Clamp(m_fSphericalSpawnDistanceMultiplier * (m_v3CurrentSphericalMousePosition[i] - m_pairPreviousSphericalMousePosition[i].second).magnitude / m_fLastSphericalDeltaTime[i], m_fSphericalSpawnDistanceMinMax.x, m_fSphericalSpawnDistanceMinMax.y);
								if(!m_pairPreviousSphericalMousePosition[i].second.Equals(m_v3CurrentSphericalMousePosition[i]) && (m_v3CurrentSphericalMousePosition[i] - m_pairPreviousSphericalMousePosition[i].second).sqrMagnitude > (m_fCurrentSphericalSpawnDistance[i] * m_fCurrentSphericalSpawnDistance[i]))
								{
									UnityEngine.Vector3 v3Direction = (m_v3CurrentSphericalMousePosition[i] - m_pairPreviousSphericalMousePosition[i].second).normalized;
									UnityEngine.Vector3 v3LocalCurrentMovePoint = m_pairPreviousSphericalMousePosition[i].second;
									// Spawns floor(distance / spacing) winds: 2.5 units at spacing
									// 1.0 gives two, and the anchor moves 2 units so the leftover
									// 0.5 carries into the next frame.
									for(int j = 0; j < (int)((m_v3CurrentSphericalMousePosition[i] - m_pairPreviousSphericalMousePosition[i].second).magnitude / m_fCurrentSphericalSpawnDistance[i]); ++j)
									{
										// The first wind of a press bridges from the press-start
										// world point to the anchor.
										if( !m_bFirstSphericalWindCreated[i] )
										{
											//create first wind if necessary
											createSphericalWind(m_v3LastMouseWorldPos[i], v3LocalCurrentMovePoint, m_fLastSphericalDeltaTime[i], i);
											m_bFirstSphericalWindCreated[i] = true;
										}
										createSphericalWind(v3LocalCurrentMovePoint, v3LocalCurrentMovePoint+v3Direction*m_fCurrentSphericalSpawnDistance[i],m_fLastSphericalDeltaTime[i], i);
										v3LocalCurrentMovePoint+=v3Direction*m_fCurrentSphericalSpawnDistance[i];
										// Spawning wind cancels braking entirely until the next
										// press on the player.
										m_pairBrake.second = false;
										m_pairBrake.first = false;
									}
									m_fLastSphericalDeltaTime[i] = Time.deltaTime;
									m_pairPreviousSphericalMousePosition[i].second = v3LocalCurrentMovePoint;
								}
								else
								{
									// Without a spawn, time keeps accumulating so the speed
									// estimate covers every frame since the last wind.
									m_fLastSphericalDeltaTime[i] += Time.deltaTime;
								}
							}	
						}	
					}

					// Runs whenever the chain branch above did not run and the finger is not
					// blocked; it re-anchors at the finger and replaces the visualizer.
					if(!bSphericalWindHandled && m_fCurrentTwisterBlockTime[i] <= 0)
					{
						m_pairPreviousSphericalMousePosition[i].first = true;
						m_pairPreviousSphericalMousePosition[i].second = m_v3CurrentSphericalMousePosition[i];
						m_fLastSphericalDeltaTime[i] = Time.deltaTime;
						Transform tempSphericalTransform = (Transform)Instantiate(m_transSphericalWindVisualizer);
						tempSphericalTransform.parent = m_transThis;
						if(m_sphericalWindVisualizerCurrentTarget[i] != null)
						{
							// The old visualizer is released rather than destroyed.
							m_sphericalWindVisualizerCurrentTarget[i].bTarget = false;
						}
						m_sphericalWindVisualizerCurrentTarget[i] = tempSphericalTransform.GetComponent<SphericalWindVisualizer>();
						m_sphericalWindVisualizerCurrentTarget[i].m_v3LineStart = m_v3CurrentSphericalMousePosition[i];
						m_sphericalWindVisualizerCurrentTarget[i].m_v3LineEnd = m_v3CurrentSphericalMousePosition[i];
						m_sphericalWindVisualizerCurrentTarget[i].Init();
					}

					//update twister
					if(!m_bCircleDetected[i])// if we have not draw a circle (twister), so count the mouse
					{
						m_fMouseDeltaTime[i]+=Time.deltaTime;
						// Samples at a fixed period regardless of frame rate, carrying the
						// remainder over.
						if(m_fMouseDeltaTime[i] > c_f30fps)//every 30fps check mouse to (circle)
						{
							m_fMouseDeltaTime[i]-=c_f30fps;
							if(m_iMouseSaveCount[i]<c_iMaxMouseSaves)// if total count is lower than the maximum
							{
								// Movement is measured from last frame's position, and speed uses
								// this frame's delta time, not the time since the last sample.
								float backDistance = Vector3.Distance(m_v3LastMouseScreenPos[i],m_v3MouseScreenPos[i]);
								m_fMouseDownDistance[i]+= backDistance;
								if(backDistance/Time.deltaTime>c_fMinTwisterSpeed)//minimum twisterspeed
								{
									saveMousePos(m_v3MouseScreenPos[i],i);
									m_iMouseSaveCount[i]++;
								}
							}
							else
							{

								// Full buffer: slide the newest 16 samples (24..39) to the front
								// so sampling continues without losing the recent path.
								int j = c_iOldSavesIterator;
								//preserve last items (so new saves can be done)
								for(int i2 = 0; i2 < c_iPreserveOldSaves; ++i2)
								{
									m_arrayMousePosTexture[i, i2] = m_arrayMousePosTexture[i, j];
									m_arrayMousePosScreen[i, i2] = m_arrayMousePosScreen[i, j];
									j++;
								}
								m_iMouseSaveCount[i] = c_iPreserveOldSaves;
							}

						}
						
						// Every 0.2 s the path length must exceed m_fMinCircleDis before the shape
						// test runs; on success checkPaintinAnyShape has already spawned the
						// twister.
						if(m_fMouseCheckTime[i] > c_fCheckShapeInterval)// every 0.2 seconds
						{
							if(m_fMouseDownDistance[i] > m_fMinCircleDis && checkPaintinAnyShape(i))//check if there was a circle
							{
								m_bCircleDetected[i] = true;
								m_bCircleWasDetected[i] = true;
								m_fCheckAgainCounter[i] = 0;
							}
							m_fMouseCheckTime[i] = 0;
						}
						
						m_fMouseCheckTime[i] += Time.deltaTime;
					}
					else
					{
						// Sampling stays paused until c_iTimeToCheckShapeAgain has passed, and the
						// buffer is then emptied.
						m_fCheckAgainCounter[i] += Time.deltaTime;
						if(m_fCheckAgainCounter[i]>c_iTimeToCheckShapeAgain)
						{
							m_bCircleDetected[i] = false;
							m_iMouseSaveCount[i] = 0;
						}
					}
				}
				else
				{
					//spherical
					m_bFirstSphericalWindCreated[i] = false;
					// Clearing the anchor and timer makes the next hold start a fresh chain; the
					// viewport point is refreshed so the first comparison begins at the current
					// position.
					m_pairPreviousSphericalMousePosition[i].first = false;
					m_fSphericalWindMinScreenCurrentTime[i] = 0f;
					m_v2CurrentSphericalScreenPosition[i] = m_camProvided.ScreenToViewportPoint(new UnityEngine.Vector3(m_v3MouseScreenPos[i].x, m_v3MouseScreenPos[i].y, s_iDepthOfWind));
				}
			}

			for(int i = 0; i < m_bMouseButtonLeftDown.Length; ++i)
			{
				if (m_bMouseButtonLeftDown[i])
				{
					m_bMouseButtonLeftDown[i] = false;
					m_v3MouseScreenPosClickStart[i] = m_v3MouseScreenPos[i];
					// Press start in world space; used as the start of the first wind of the
					// chain.
					m_v3LastMouseWorldPos[i] = m_camProvided.ScreenToWorldPoint(new UnityEngine.Vector3(m_v3MouseScreenPos[i].x, m_v3MouseScreenPos[i].y, s_iDepthOfWind));
					m_v2CurrentSphericalScreenPosition[i] = m_camProvided.ScreenToViewportPoint(new UnityEngine.Vector3(m_v3MouseScreenPos[i].x, m_v3MouseScreenPos[i].y, s_iDepthOfWind));

					m_fMouseDownTime[i] = 0;
					// A press on the player arms the brake; the finger id is recorded only for
					// touches, which are the only input the stillness check handles.
					if(hitsBallon(m_v3MouseScreenPosClickStart[i]))
					{
						//store finger id
						if(Input.touches.Length > 0)
						{
							m_iBrakeFingerID = i;
						}
						m_pairBrake.first = true;
						m_pairBrake.second = false;
						// The timer starts at a full step, so the first stillness comparison comes
						// one step after the press.
						m_fBrakeMaxScreenCurrentTime[i] = m_fBrakeMaxScreenTimestep;
						m_v2CurrentBrakeMaxScreenPosition[i] = m_camProvided.ScreenToViewportPoint(new UnityEngine.Vector3(m_v3MouseScreenPos[i].x, m_v3MouseScreenPos[i].y, s_iDepthOfWind));
					}
				}
			}
		

			for(int i = 0; i < m_bMouseButtonLeftUp.Length; ++i)
			{
				// After a pause, release flags from the resuming frame are ignored so a stale
				// release does nothing.
				if(m_bMouseButtonLeftUp[i] && !m_bWasPause)
				{
					//release brake
					if(Input.touches.Length > 0 && m_iBrakeFingerID == i)
					{
						m_pairBrake.first = false;
						m_pairBrake.second = false;
					}
					m_bMouseButtonLeftUp[i] = false;
					m_v3CurrentMouseWorldPos[i] = m_camProvided.ScreenToWorldPoint(new UnityEngine.Vector3(m_v3MouseScreenPos[i].x, m_v3MouseScreenPos[i].y, s_iDepthOfWind));
					m_fMouseCheckTime[i] = 0;
					m_iMouseSaveCount[i] = 0;
					m_fMouseDownDistance[i] = 0f;

					//release spherical
					if((!m_pairPreviousSphericalMousePosition[i].second.Equals(m_v3CurrentSphericalMousePosition[i])))
					{
						//check spherical
						if(m_sphericalWindVisualizerCurrentTarget[i] != null)
						{
							m_sphericalWindVisualizerCurrentTarget[i].Update();
							m_sphericalWindVisualizerCurrentTarget[i].bTarget = false;
							m_sphericalWindVisualizerCurrentTarget[i] = null;
						}
					}

					m_bCircleDetected[i] = false;
					m_bCircleWasDetected[i] = false;
					//raycast
					if(m_fMouseDownTime[i] <= m_fMaxMouseClickDownTime && Vector3.Distance(m_v3MouseScreenPosClickStart[i],m_v3MouseScreenPos[i]) < m_fMaxMouseClickOffset)
					{
						rayCastScreen(m_v3MouseScreenPosClickStart[i]);
					}

				}
				m_fMouseDownTime[i] += Time.deltaTime;
			}
			m_bWasPause = false;

			//brake
			if(m_pairBrake.first && m_pairBrake.second)
			{
				if(s_Player.m_fResetReceivedStaticWindTime <= 0)
				{
					brake();	
					s_Player.m_fResetReceivedStaticWindTime = 0f; //dont allow staticwind behavior
				}
				else
				{
					s_Player.m_fResetReceivedStaticWindTime -= Time.deltaTime;
				}
			}
		}
		else
		{
			m_bWasPause = true;	
		}
	}

	/// <summary>
	/// Lowers speed by force times delta time without reversing direction: speed 5, force 1, delta
	/// 0.02 gives 4.98; zero velocity normalizes to zero and stays zero.
	/// </summary>
	private void brake()
	{
		float _fMag = m_rigidBodyPlayer.velocity.magnitude;
		float _fNewMag = _fMag - m_bBrakeForce*Time.deltaTime;
		_fNewMag = Mathf.Clamp(_fNewMag,0f,_fMag);
		UnityEngine.Vector3 _v3NewVelocity = m_rigidBodyPlayer.velocity.normalized;
		m_rigidBodyPlayer.velocity = _v3NewVelocity*_fNewMag;
	}

	/// <summary>
	/// Sphere cast of radius 4 along the camera ray, reaching twice the negated terrain depth,
	/// against the player mask.
	/// </summary>
	private bool hitsBallon(UnityEngine.Vector3 _v3Pos)
	{
		if(Physics.SphereCast(m_camProvided.ScreenPointToRay(_v3Pos),4, -s_iDepthOfTerrain*2, c_flagPlayer))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Clickable hits look for ReactOnClick on hit.transform, which is the rigidbody's transform
	/// when there is one, then on the collider's own transform, and log an error if neither has it.
	/// </summary>
	private void rayCastScreen(UnityEngine.Vector3 _v3Vec)
	{
		RaycastHit hit;
		if (Physics.Raycast(m_camProvided.ScreenPointToRay(_v3Vec), out hit, -s_iDepthOfTerrain*2, c_flagClickable))
		{
			ReactOnClick reactClick = hit.transform.GetComponent<ReactOnClick>();
			if(reactClick != null)
			{
				reactClick.click();
			}
			else
			{
				reactClick = hit.collider.transform.GetComponent<ReactOnClick>();
				if(reactClick != null)
				{
					reactClick.click();
				}
				else
				{
					UnityEngine.Debug.LogError(hit.transform.gameObject.name+" is on layer clickable but has no ReactOnClick (script)");
				}
			}
		}
	}
	
	/// <summary>
	/// Returns null while the finger is blocked; otherwise takes the next pool slot, centres it
	/// between the two points and sets its strength from spawn distance over time. Rotation comes
	/// from the finger and its anchor, not from the two arguments.
	/// </summary>
	private WindBlowDraw createSphericalWind(UnityEngine.Vector3 _v3LastMouseWorldPos, UnityEngine.Vector3 _v3CurrentMouseWorldPos, float _fMouseDownTime, int _iIndex)
	{
		if(m_fCurrentTwisterBlockTime[_iIndex] > 0)
		{
			return null;
		}
		//get last wind and fade it out if cap is going to exceed
		if( ObjectManager.WindQueue.Count >= m_iMaxWinds)
		{
			//fade out
			ObjectManager.WindQueue.Dequeue().fadeFastOut();
		}

		InGameStats.m_iTotalWind++;
		UnityEngine.Transform wind = m_sphericalWinds[m_currentWind];
		m_currentWind = (m_currentWind+1) % (m_iMaxWinds*c_iMaxFingers);

		wind.position = (_v3LastMouseWorldPos + _v3CurrentMouseWorldPos) / 2f;
		
		WindBlowDraw windDraw = wind.GetComponent<WindBlowDraw>();
		windDraw.reset();
		ObjectManager.WindQueue.Enqueue(windDraw);
		float newStrength = m_fCurrentSphericalSpawnDistance[_iIndex] * m_fWindSpeedMul * m_fSphericalWindSpeedMul / (_fMouseDownTime * c_fWindSpeedTimeMul);
		windDraw.m_fStrength = newStrength;
		windDraw.m_v3Direction = (_v3CurrentMouseWorldPos - _v3LastMouseWorldPos).normalized;
		windDraw.sphericalWindVisualizer = m_sphericalWindVisualizerCurrentTarget[_iIndex];
		wind.eulerAngles = calculateSphericalMouseRotation(_iIndex);
		return windDraw;
	}

	/// <summary>
	/// Yaw from the XZ movement between anchor and finger: dx 1, dz 1 gives atan2 45°, so the
	/// returned Y angle is -45°.
	/// </summary>
	private UnityEngine.Vector3 calculateSphericalMouseRotation(int _iIndex)
	{
		float angle = Mathf.Atan2(m_v3CurrentSphericalMousePosition[_iIndex].z - m_pairPreviousSphericalMousePosition[_iIndex].second.z, m_v3CurrentSphericalMousePosition[_iIndex].x - m_pairPreviousSphericalMousePosition[_iIndex].second.x);
		return new UnityEngine.Vector3(0f, Mathf.Rad2Deg * -angle, 0f);
	}

	//spherical end

	private void saveMousePos(UnityEngine.Vector3 _v3MouseScreenPos, int _iIndex) 
	{
		//mouse stuff
		if (UnityEngine.Screen.width > UnityEngine.Screen.height) 
		{
			// Each axis is quantized to a 128 grid, then the shorter screen axis is scaled by the
			// aspect ratio so both axes use equal units: on 1920x1080, y 540 gives 64 * 0.5625 =
			// 36.
			m_arrayMousePosTexture[_iIndex, m_iMouseSaveCount[_iIndex]].x = (int)(c_itexSize * _v3MouseScreenPos.x / UnityEngine.Screen.width);
			m_arrayMousePosTexture[_iIndex, m_iMouseSaveCount[_iIndex]].y = ((int)(c_itexSize * _v3MouseScreenPos.y / UnityEngine.Screen.height)) * (float)UnityEngine.Screen.height / UnityEngine.Screen.width;
		} 
		else 
		{
			m_arrayMousePosTexture[_iIndex, m_iMouseSaveCount[_iIndex]].x = ((int)(c_itexSize * _v3MouseScreenPos.x / UnityEngine.Screen.width)) * ((float)UnityEngine.Screen.width / UnityEngine.Screen.height);
			m_arrayMousePosTexture[_iIndex, m_iMouseSaveCount[_iIndex]].y = (int)(c_itexSize * _v3MouseScreenPos.y / UnityEngine.Screen.height);
		}


		// Raw screen positions under the same index; createTwister uses them to place the twister.
		m_arrayMousePosScreen[_iIndex, m_iMouseSaveCount[_iIndex]].x = _v3MouseScreenPos.x;
		m_arrayMousePosScreen[_iIndex, m_iMouseSaveCount[_iIndex]].y = _v3MouseScreenPos.y;
	}

	/// <summary>
	/// Rescales the samples to fill the mask texture, rejects the path if any sample lands on a red
	/// pixel or an extreme sample misses black, and counts quadrant changes; with at least four it
	/// spawns a twister and returns true.
	/// </summary>
	private bool checkPaintinAnyShape(int _iIndex)
	{
		UnityEngine.Vector4 v4MaxAndMinX = getMinAndMaxPos(_iIndex);
		float fmaxx = m_arrayMousePosTexture[_iIndex, (int)v4MaxAndMinX.x].x;
		float fminx = m_arrayMousePosTexture[_iIndex, (int)v4MaxAndMinX.y].x;
		
		float fmaxy = m_arrayMousePosTexture[_iIndex, (int)v4MaxAndMinX.z].y;
		
		float fminy = m_arrayMousePosTexture[_iIndex, (int)v4MaxAndMinX.w].y;

		// A flat extent in either axis is rejected, which also keeps the divisions by the extent
		// below from dividing by zero.
		if(fmaxy == fminy)
		{
			return false;
		}
		if(fmaxx == fminx)
		{
			return false;
		}

		{
			float fDistanceSum = fmaxx - fminx;
			float fDistanceSumy = fmaxy - fminy;

			if(Mathf.Max(fDistanceSum, fDistanceSumy) > m_fMaxDrawTwisterSize)
			{
				return false;
			}
		}

		//end extrema
		
		{
			int iNewMaxX=127;
			int iNewMinX=1;
			int iNewMaxY=127;
			int iNewMinY=1;


			{
				float fDistanceSum = fmaxx - fminx;
				float fDistanceSumy = fmaxy - fminy;
				// The longer side is stretched over the full 128 and the shorter one is scaled by
				// the same factor and centred: width 40, height 20 gives factor 3.2, Y span 64,
				// and Y range 32..96.
				float fMul = c_itexSize/fDistanceSum;
				if(fDistanceSum>fDistanceSumy)
				{
					iNewMaxY = (int)(fDistanceSumy * fMul);
					iNewMinY = (c_itexSize - iNewMaxY)/2;
					iNewMaxY += iNewMinY;
				}
				else
				{
					fMul = c_itexSize/fDistanceSumy;
					iNewMaxX = (int)(fDistanceSum * fMul);
					iNewMinX = (c_itexSize - iNewMaxX)/2;
					iNewMaxX += iNewMinX;
				}
			}


			//normalize to 128
			int iNormMaxX = (int)Mathf.Lerp((float)iNewMinX, (float)iNewMaxX, ((m_arrayMousePosTexture[_iIndex, 0].x-fminx)/(fmaxx-fminx)));
			int iNormMaxY = (int)Mathf.Lerp((float)iNewMinY, (float)iNewMaxY, ((m_arrayMousePosTexture[_iIndex, 0].y-fminy)/(fmaxy-fminy)));

			// The first sample's quadrant is the starting point for counting changes.
			int icurrentQuadrant = getTextureQuadrant(iNormMaxX, iNormMaxY);

			int iCompareQuadrant = icurrentQuadrant;
			
			
			int iNumerOfQuadrantChanges = 0;
			float fDirection = 0;
			bool bSuccess1 = true;

			for(int i = 0; i < m_iMouseSaveCount[_iIndex]; ++i)
			{
				int iIx = (int)Mathf.Lerp((float)iNewMinX, (float)iNewMaxX, ((m_arrayMousePosTexture[_iIndex, i].x-fminx)/(fmaxx-fminx)));
				int iIy = (int)Mathf.Lerp((float)iNewMinY, (float)iNewMaxY, ((m_arrayMousePosTexture[_iIndex, i].y-fminy)/(fmaxy-fminy)));

				if(bSuccess1)
				{
					UnityEngine.Color col = m_tex2DCircle.GetPixel(iIx, iIy);
					
					int iNewQuadrant = getTextureQuadrant(iIx, iIy);

					if(iNewQuadrant != iCompareQuadrant)
					{
						iNumerOfQuadrantChanges++;
						// Increasing quadrant numbers, with the wrap from 4 to 1, add +1 and the
						// reverse subtracts, so the sign of fDirection gives the net turning
						// direction passed to the twister.
						if(iNewQuadrant > iCompareQuadrant)
						{
							if(iNewQuadrant == 4 && iCompareQuadrant == 1)
							{
								fDirection -=1;
							}
							else
							{
								fDirection +=1;
							}
						}
						else
						{
							if(iNewQuadrant == 1 && iCompareQuadrant == 4)
							{
								fDirection +=1;
							}
							else
							{
								fDirection -=1;
							}
						}
					}
					
					iCompareQuadrant = iNewQuadrant;
					
					
					// Any sample on a red pixel fails the shape; the four extreme samples must
					// also land on black.
					if(col == UnityEngine.Color.red)
					{
						bSuccess1 = false;
					}
					else if(i == (int)v4MaxAndMinX.x || i == (int)v4MaxAndMinX.y || i == (int)v4MaxAndMinX.z || i == (int)v4MaxAndMinX.w)
					{
						if(col != UnityEngine.Color.black)
						{
							bSuccess1 = false;
						}
					}
				}
				
				if(!bSuccess1)
				{
					return false;
				}
			}
			// One lap, 1→2→3→4→1, gives exactly four changes and is enough.
			if(bSuccess1 && iNumerOfQuadrantChanges >= c_iMinQuadrantChangesForCircle)
			{
				createTwister(v4MaxAndMinX, fDirection, _iIndex);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns sample indices, not coordinates: x = max X, y = min X, z = max Y, w = min Y. Ties
	/// keep the earliest sample, and an empty buffer yields all zeros.
	/// </summary>
	private UnityEngine.Vector4 getMinAndMaxPos(int _iIndex)
	{
		float fMaxX = 0f;
		int iMaxX = 0;

		float fMinX = c_itexSize;
		int iMinX = 0;

		float fMaxY = 0f;
		int iMaxY = 0;

		float fMinY = c_itexSize;
		int iMinY = 0;

		for(int i = 0; i < m_iMouseSaveCount[_iIndex]; ++i)
		{
			if(m_arrayMousePosTexture[_iIndex, i].x  > fMaxX)
			{
				fMaxX = m_arrayMousePosTexture[_iIndex, i].x;
				iMaxX = i;
			}
			if(m_arrayMousePosTexture[_iIndex, i].x < fMinX)
			{
				fMinX = m_arrayMousePosTexture[_iIndex, i].x;
				iMinX = i;
			}

			if(m_arrayMousePosTexture[_iIndex, i].y > fMaxY)
			{
				fMaxY = m_arrayMousePosTexture[_iIndex, i].y;
				iMaxY = i;
			}
			if(m_arrayMousePosTexture[_iIndex, i].y < fMinY)
			{
				fMinY = m_arrayMousePosTexture[_iIndex, i].y;
				iMinY = i;
			}
		}

		return new UnityEngine.Vector4((float)iMaxX, (float)iMinX, (float)iMaxY, (float)iMinY);
	}

	/// <summary>
	/// Quadrants run 1 top-left, 2 top-right, 3 bottom-right, 4 bottom-left; a coordinate of
	/// exactly 64 falls right on X and bottom on Y.
	/// </summary>
	private int getTextureQuadrant(int _iX, int _iY)
	{
		int iReturnValue;
		if(_iX < 64)
		{
			if(_iY >64)
			{
				//top left
				iReturnValue = 1;
			}
			else
			{
				//bottom left
				iReturnValue = 4;
			}
		}
		
		else if(_iY > 64)
		{
			//top right
			iReturnValue = 2;
		}
		else
		{
			//bottom right
			iReturnValue = 3;
		}
		return iReturnValue;
	}


	/// <summary>
	/// Needs a free pool index; with none left it returns and makes no twister.
	/// </summary>
	private void createTwister(UnityEngine.Vector4 _v4Extrema, float _fRotationDirection, int _iIndex)
	{
		int iRefCyl= -1;
		if(ObjectManager.CylinderStack.Count > 0)
		{
			iRefCyl = ObjectManager.CylinderStack.Pop();
			InGameStats.m_iTotalTornados++;
		}
		else
		{
			return;
		}

		// Every queued wind fades out and the queue empties, so a twister replaces the chain.
		foreach(WindBlowDraw wind in ObjectManager.WindQueue)
		{
			//fade out
			wind.fadeFastOut();
		}
		ObjectManager.WindQueue.Clear();

		//block to until no interaction
		m_fCurrentTwisterBlockTime[_iIndex] = m_fTwiserBlockTime;

		m_pairPreviousSphericalMousePosition[_iIndex].first = false;
		if(m_sphericalWindVisualizerCurrentTarget[_iIndex] != null)
		{
			m_sphericalWindVisualizerCurrentTarget[_iIndex].bTarget = false;
			m_sphericalWindVisualizerCurrentTarget[_iIndex] = null;
		}

		UnityEngine.Vector2 v2Pos = UnityEngine.Vector2.zero;
		// The centre is the midpoint of the extreme samples in raw screen space.
		v2Pos.x = (m_arrayMousePosScreen[_iIndex, (int)_v4Extrema.x].x + m_arrayMousePosScreen[_iIndex, (int)_v4Extrema.y].x)/2;
		v2Pos.y = (m_arrayMousePosScreen[_iIndex, (int)_v4Extrema.z].y + m_arrayMousePosScreen[_iIndex, (int)_v4Extrema.w].y)/2;

		UnityEngine.Vector3 v3Global = m_camProvided.ScreenToWorldPoint(new UnityEngine.Vector3(v2Pos.x, v2Pos.y, -s_iDepthOfTerrain));
		UnityEngine.Vector3 v3=v3Global;
		UnityEngine.Vector3 v3Direction = m_camProvided.ScreenToWorldPoint(new UnityEngine.Vector3(v2Pos.x, v2Pos.y, s_iDepthOfWind));
		// Direction from the terrain-depth point toward the wind-depth point along this screen
		// position's ray.
		UnityEngine.Vector3 v3Dir = -1 * (v3Global - v3Direction).normalized;
		
		m_arTwister[iRefCyl].gameObject.SetActive(true);
		Transform refTrans = m_arTwister[iRefCyl].transform;
		RaycastHit _hitGround;
		// Casts from beyond the terrain point back along the ray; on a ground hit the twister sits
		// there and its Y scale is the hit height's share of the player-to-terrain depth range,
		// and without a hit it stays at the terrain-depth point.
		if(Physics.Raycast(v3Global+v3Dir*(-s_iDepthOfTerrain), -v3Dir, out _hitGround,-s_iDepthOfTerrain, c_flagGround))
		{
			refTrans.position = _hitGround.point;
			refTrans.localScale = new UnityEngine.Vector3(refTrans.localScale.x, (_hitGround.point.y - s_iDepthOfPlayer)/ (s_iDepthOfTerrain-s_iDepthOfPlayer), refTrans.localScale.z);
		}
		else
		{
			refTrans.position = v3;
		}

			// Aligns the twister's up axis with the ray direction.
			refTrans.rotation = UnityEngine.Quaternion.FromToRotation(UnityEngine.Vector3.up, v3Dir);
		Twister twister = m_arTwister[iRefCyl].GetComponent<Twister>();
		twister.startTwister(_fRotationDirection);
		twister.v3Direction = v3Dir;
	}
}

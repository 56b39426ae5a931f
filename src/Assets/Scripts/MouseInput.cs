using UnityEngine;

public class MouseInput : GameMonoBehaviour
{
	#region member vars

	//----------------------
	//++++++++Wind++++++++++
	//----------------------
	private int c_iMaxFingers = 3;
	private const float m_fCheckCircleTime = 0.3f; // 0.3 = same as check again time

	private const int c_iMinQuadrantChangesForCircle = 4; // because a circle means every quadrant has to touch
	
	public Vector2 m_v2WindScale = new Vector2(7, 20); // the dimensions of the wind should be somehow related to FOV
	private const float c_fMinWindDistance = 1; // beyond this distance to travel with the mouse the wind blow event is triggered
	public float c_fWindSpeedTimeMul = 33; // scaling factor connecting distance to speed of wind
	private float m_fWindSpeedMul = 1f; // scaling factor connecting distance to speed of wind -> adjusted due to smaller screen with iPhone
	private const float c_fiPhoneWindSpeedMul = 0.5f;
	private float m_fMinCircleDis = 150f; // for circle detection - raised when raising resolution
	public float m_fSaveMouseInterval = 0.01f;
    public float m_fMaxMouseClickDownTime = 0.1f;
    public float m_fMaxMouseClickOffset = 1f;
    private int m_iMaxWinds = 8; // only so much wind can be created because every wind spawns 4 parts so won't hurt the engine

    public float m_bBrakeForce = 1f;
	private bool m_bBrake = false;
	private int m_iBrakeFingerID = -1;
	private Rigidbody m_rigidBodyPlayer;

	private Vector3[] m_v3MouseScreenPos;

	private Vector3[] m_v3CurrentMouseWorldPos;
	private Vector3[] m_v3LastMouseWorldPos;
	private float[] m_fMouseDownTime;

	public Transform m_transWind;		
	//----------------------
	//++++++++Wind++++++++++
	//----------------------
	
	//----------------------
	//++++++++Twister++++++
	//----------------------
	// Tornado vars
	public Transform m_transTwister;
    private Transform[] m_arrayWindCylinder;
    private const int c_iMaxTwister = 10;
	private Camera m_camProvided;
    public bool m_bAllwaysAllowBolt = false;
    private bool m_bLightingReady = false;
    private bool m_bAllowBolt = false;
    const int c_itexSize = 128;

    private float[] m_fMouseDownDistance;
    public Texture2D m_tex2DCircle;
    private Vector2[,] m_arrayMousePosTexture;
	private Vector2[,] m_arrayMousePosScreen;
	private int[] m_iMouseSaveCount;			
	//----------------------
	//++++++++Twister++++++
	//----------------------
    const int c_iMaxMouseSaves = 40;
    const int c_iCompareStart = 4; // compare position +- 1 but not until there are at least 4 saves
    const int c_iPreserveOldSaves = 16; // keep at least 16 saves
    const int c_iOldSavesIterator = 24; // last saves needed for the # of preserved

    const float c_f30fps = 1f / 30f;
    private const float c_fCheckShapeInterval = 0.2f;
    private const float c_fTimeToCheckShapeAgain = 0.3f;
	private float[] m_fCheckAgainCounter;

private bool[] m_bMouseButtonLeft; // : Input.GetMouseButton(0)
	private bool[] m_bMouseButtonLeftUp; // : Input.GetMouseButtonUp(0)
	private bool[] m_bMouseButtonLeftDown; // : Input.GetMouseButtonDown(0);
	private float[] m_fMouseCheckTime; // every 1/10 Sec comparison with the texture comparison begins
	private float[] m_fMouseDeltaTime; // 1/30s need to pass (t = t + dt > amount in s)
	private bool[] m_bCircleDetected; // has painted circle been detected? -> can be used as rayCasting score multiplication
	private bool[] m_bCircleWasDetected; // should not call wind event if circle was detected
	private Vector3[] m_v3MouseScreenPosClickStart;
	private Vector3[] m_v3LastMouseScreenPos;
    private System.Collections.Generic.List<int> m_listTouchIDs;
    private bool m_bWasPause = false;
    #endregion

    public bool bBoltCharged
    {
        get
        {
            return this.m_bLightingReady;
        }
    }

    public bool bAllowBolt
    {
        get
        {
            return this.m_bAllowBolt;
        }
        set
        {
            this.m_bAllowBolt = value;
        }
    }

    public override void Awake()
    {
        m_camProvided = ActivateCorrectMainCamera.instance.camGamepadCamera;

        //init static stuff
        ObjectManager.clearAll();
        InGameStats.reset();
        InGameStats.m_strCurrentLevel = Application.loadedLevelName;
        // The minimum stroke length for a circle is divided by the HD divisor so it follows the
        // resolution.
        m_fMinCircleDis /= GUIHelpers.m_fHDDivisor;
        m_iMaxWinds = PlayerProfile.m_iMaxWinds;
        // c_iMaxFingers is replaced from the profile here, so every per-finger array below must be
        // created after this line.
        c_iMaxFingers = PlayerProfile.m_iMaxFingers;
        m_tex2DCircle.filterMode = FilterMode.Point; // no interpolation

        m_arrayMousePosTexture = new Vector2[c_iMaxFingers, c_iMaxMouseSaves];
        for (int i = 0; i < c_iMaxFingers; i++)
        {
            for (int o = 0; o < c_iMaxMouseSaves; o++)
            {
                m_arrayMousePosTexture[i, o] = Vector2.zero;
            }
        }
        m_arrayMousePosScreen = new Vector2[c_iMaxFingers, c_iMaxMouseSaves];
        for (int i = 0; i < c_iMaxFingers; i++)
        {
            for (int o = 0; o < c_iMaxMouseSaves; o++)
            {
                m_arrayMousePosTexture[i, o] = Vector2.zero;
            }
        }

        // precrate all twister objects
        m_arrayWindCylinder = new Transform[c_iMaxTwister];
        for (int i = 0; i < c_iMaxTwister; ++i)
        {
            // Twisters are pooled. Each one is spawned far above the level, deactivated and told
            // its slot, and that slot is pushed on ObjectManager.CylinderStack for createTwister
            // to pop.
            m_arrayWindCylinder[i] = (Transform)Instantiate(m_transTwister, new Vector3(0, 1000f, 0), Quaternion.identity);
            m_arrayWindCylinder[i].gameObject.SetActive(false);
            m_arrayWindCylinder[i].GetComponent<Twister>().iArrayPos = i;
            ObjectManager.CylinderStack.Push(i);
        }

        // init all arrays in for-loop because of soon max fingers exceeds 5 -> always adding one new element leads to mouse button index out of bounds
        m_v3MouseScreenPos = new Vector3[c_iMaxFingers];
        for (int i = 0; i < c_iMaxFingers; i++)
        {
            m_v3MouseScreenPos[i] = Vector3.zero;
        }

        m_v3CurrentMouseWorldPos = new Vector3[c_iMaxFingers];
        for (int i = 0; i < c_iMaxFingers; ++i)
        {
            m_v3CurrentMouseWorldPos[i] = Vector3.zero;
        }
        m_v3LastMouseWorldPos = new Vector3[c_iMaxFingers];
        for (int i = 0; i < c_iMaxFingers; ++i)
        {
            m_v3LastMouseWorldPos[i] = Vector3.zero;
        }
        m_fMouseDownTime = new float[c_iMaxFingers];
        for (int i = 0; i < c_iMaxFingers; ++i)
        {
            m_fMouseDownTime[i] = 0f;
        }
        m_fMouseDownDistance = new float[c_iMaxFingers];
        for (int i = 0; i < c_iMaxFingers; ++i)
        {
            m_fMouseDownDistance[i] = 0f;
        }
        m_iMouseSaveCount = new int[c_iMaxFingers];
        for (int i = 0; i < c_iMaxFingers; ++i)
        {
            m_iMouseSaveCount[i] = 0;
        }
        m_fMouseCheckTime = new float[c_iMaxFingers];
        for (int i = 0; i < c_iMaxFingers; ++i)
        {
            m_fMouseCheckTime[i] = 0f;
        }
        m_fMouseDeltaTime = new float[c_iMaxFingers];
        for (int i = 0; i < c_iMaxFingers; ++i)
        {
            m_fMouseDeltaTime[i] = 0f;
        }
        m_bMouseButtonLeft = new bool[c_iMaxFingers];
        for (int i = 0; i < c_iMaxFingers; ++i)
        {
            m_bMouseButtonLeft[i] = false;
        }
        m_bMouseButtonLeftUp = new bool[c_iMaxFingers];
        for (int i = 0; i < c_iMaxFingers; ++i)
        {
            m_bMouseButtonLeftUp[i] = false;
        }
        m_bMouseButtonLeftDown = new bool[c_iMaxFingers];
        for (int i = 0; i < c_iMaxFingers; ++i)
        {
            m_bMouseButtonLeftDown[i] = false;
        }
        m_v3MouseScreenPosClickStart = new Vector3[c_iMaxFingers];
        for (int i = 0; i < c_iMaxFingers; ++i)
        {
            m_v3MouseScreenPosClickStart[i] = Vector3.zero;
        }
        m_v3LastMouseScreenPos = new Vector3[c_iMaxFingers];
        for (int i = 0; i < c_iMaxFingers; ++i)
        {
            m_v3LastMouseScreenPos[i] = Vector3.zero;
        }
        m_bCircleDetected = new bool[c_iMaxFingers];
        for (int i = 0; i < c_iMaxFingers; ++i)
        {
            m_bCircleDetected[i] = false;
        }
        m_bCircleWasDetected = new bool[c_iMaxFingers];
        for (int i = 0; i < c_iMaxFingers; ++i)
        {
            m_bCircleWasDetected[i] = false;
        }
        m_fCheckAgainCounter = new float[c_iMaxFingers];
        for (int i = 0; i < c_iMaxFingers; ++i)
        {
            m_fCheckAgainCounter[i] = 0f;
        }
        // precache wind object to avoid lags with the first wind
        Transform tHelp = (Transform)Instantiate(m_transWind, Vector3.zero, Quaternion.identity);
        // Instantiating and destroying one wind here moves its first-use cost out of play.
        Destroy(tHelp.gameObject);

        // Every device other than iPad gets the halved wind speed multiplier.
        if (GUIHelpers.m_deviceType != GUIHelpers.DeviceType.iPad)
        {
            m_fWindSpeedMul = c_fiPhoneWindSpeedMul;
        }

        // get player rigid body
		m_rigidBodyPlayer = s_Player.rigidbody;
	}


    /// <summary>
    /// Runs only while not paused: copy input into the per-finger flags, then 1 sample strokes and
    /// look for circles, 2 handle presses, 3 handle releases, and finally brake.
    /// </summary>
    void Update()
    {
        if (Time.timeScale != 0)
        {
            // Copied before this frame's positions are written, so the distance summed in step 1
            // is the movement since the previous frame.
            m_v3LastMouseScreenPos = m_v3MouseScreenPos.Clone() as Vector3[];
            // get touch positions for all fingers
            for (int i = 0; i < Input.touches.Length; i++)
            {
                Touch t = Input.touches[i];
                int iTouchID = t.fingerId;
                // Fingers with an id at or above c_iMaxFingers are ignored, because every
                // per-finger array has that length.
                if (iTouchID < c_iMaxFingers)
                {
                    Vector3 theVector3 = t.position;
                    m_v3MouseScreenPos[iTouchID] = theVector3;
                    switch (t.phase)
                    {
                        case TouchPhase.Began:
                            {
                                m_bMouseButtonLeftUp[iTouchID] = false;
                                m_bMouseButtonLeft[iTouchID] = false;
                                m_bMouseButtonLeftDown[iTouchID] = true;
                                break;
                            }
                        case TouchPhase.Canceled:
                            {
                                m_bMouseButtonLeftUp[iTouchID] = false;
                                m_bMouseButtonLeft[iTouchID] = false;
                                m_bMouseButtonLeftDown[iTouchID] = false;
                                break;
                            }
                        case TouchPhase.Ended:
                            {
                                m_bMouseButtonLeftUp[iTouchID] = true;
                                m_bMouseButtonLeft[iTouchID] = false;
                                m_bMouseButtonLeftDown[iTouchID] = false;
                                break;
                            }
                        case TouchPhase.Moved:
                            {
                                m_bMouseButtonLeftUp[iTouchID] = false;
                                m_bMouseButtonLeft[iTouchID] = true;
                                m_bMouseButtonLeftDown[iTouchID] = false;
                                break;
                            }
                        case TouchPhase.Stationary:
                            {
                                m_bMouseButtonLeftUp[iTouchID] = false;
                                m_bMouseButtonLeft[iTouchID] = true;
                                m_bMouseButtonLeftDown[iTouchID] = false;
                                break;
                            }

                    }
                }
            }
            // PC
            m_bMouseButtonLeftUp[0] = Input.GetMouseButtonUp(0);
            // Index 0 is overwritten by the mouse state every frame after the touch loop, so the
            // first finger and the mouse share one slot.
            m_bMouseButtonLeft[0] = Input.GetMouseButton(0);
            m_bMouseButtonLeftDown[0] = Input.GetMouseButtonDown(0);
            if (Input.touches.Length == 0)
            {
                m_v3MouseScreenPos[0] = Input.mousePosition;
            }

            // 1. paint
            for (int i = 0; i < m_bMouseButtonLeft.Length; i++)
            {
                if (m_bMouseButtonLeft[i]) // paint the mouse/touch position as a rounded shape
                {
                    // if a circle was not detected, else we would overwrite the detection easily
                    if (!m_bCircleDetected[i])
                    {
                        m_fMouseDeltaTime[i] += Time.deltaTime;
                        // Samples are taken at most every 1/30 s. Resetting to zero instead of
                        // subtracting drops the overshoot, so the real interval runs a little
                        // longer.
                        if (m_fMouseDeltaTime[i] > c_f30fps)
                        {
                            m_fMouseDeltaTime[i] = 0f;

                            // now save position every n secs to stay efficient because this method is O(n²) when we have n mouse positions stored
                            if (m_iMouseSaveCount[i] < c_iMaxMouseSaves)
                            {
                                // Screen pixels, summed only on frames that save, and each time
                                // only the movement since the previous frame.
                                m_fMouseDownDistance[i] += Vector3.Distance(m_v3LastMouseScreenPos[i], m_v3MouseScreenPos[i]);

                                saveMousePos(m_v3MouseScreenPos[i], i);
                                m_iMouseSaveCount[i]++;
                            }
                            else // keep old array stuff and remove the last saves
                            {
                                // The buffer is full. The newest 16 saves (indices 24 to 39) move
                                // to 0 to 15 and saving resumes at 16, so a long stroke is judged
                                // by its recent part. This frame's position is not saved.
                                int iArrayIndex = c_iOldSavesIterator;
                                for (int preserveOldSaves = 0; preserveOldSaves < c_iPreserveOldSaves; preserveOldSaves++)
                                {
                                    m_arrayMousePosTexture[i, preserveOldSaves] = m_arrayMousePosTexture[i, iArrayIndex];
                                    m_arrayMousePosScreen[i, preserveOldSaves] = m_arrayMousePosScreen[i, iArrayIndex];
                                    iArrayIndex++;
                                }
                                m_iMouseSaveCount[i] = c_iPreserveOldSaves;
                            }

                        }
                       // ? because not to be performance sucking, the bool update in shape is called everytime, even if not a lot calculation due to clauses(no blue, ...)
                        if (m_fMouseCheckTime[i] > c_fCheckShapeInterval)
                        {
                            // 1.2 watch out it the area of the watched shape has a threshold for the paint amount within the shape
                            if ((m_fMouseDownDistance[i] > m_fMinCircleDis) && checkPaintinAnyShape(i))
                            {
                                // During a hold, the check runs every 0.2 s once the stroke is
                                // longer than m_fMinCircleDis. m_bCircleWasDetected then stays set
                                // until release, so a stroke that made a twister never also makes
                                // wind.
                                m_bCircleDetected[i] = true;
                                m_bCircleWasDetected[i] = true;
                                m_fCheckAgainCounter[i] = 0f;
                            }

                            m_fMouseCheckTime[i] = 0f;
                        }
                        m_fMouseCheckTime[i] += Time.deltaTime;
                    }
                    else // wait till 0.3sec have passed to detect another time, to have enough time to vanish previous detected shape
                    {
                        // After a detection, sampling for this finger stops for 0.3 s. Then the
                        // saves are dropped and detection starts over, while the summed distance
                        // is kept.
                        m_fCheckAgainCounter[i] += Time.deltaTime;
                        if (m_fCheckAgainCounter[i] > c_fTimeToCheckShapeAgain)
                        {
                            m_bCircleDetected[i] = false;
                            // clear everything if wind was not caused by this last event
                            m_iMouseSaveCount[i] = 0;
                        }
                    }
                }
            }

            // 2. mouse + touch down
            for (int i = 0; i < m_bMouseButtonLeftDown.Length; i++)
            {
                // The flag is cleared here so each press is handled once; a touch sets it again
                // only on TouchPhase.Began.
                if (m_bMouseButtonLeftDown[i])
                {
                    // instanciate the start position of the wind
                    // save mouse position in world space
                    m_bMouseButtonLeftDown[i] = false;
                    m_v3MouseScreenPosClickStart[i] = m_v3MouseScreenPos[i];
                    m_v3LastMouseWorldPos[i] = m_camProvided.ScreenToWorldPoint(new Vector3(m_v3MouseScreenPos[i].x, m_v3MouseScreenPos[i].y, s_iDepthOfWind));
                    m_fMouseDownTime[i] = 0f;

                    // artifical ground bounce for player hit by wind
                    if (hitsBallon(m_v3MouseScreenPosClickStart[i]))
                    {
                        if(Input.touches.Length > 0)
                        {
                            m_iBrakeFingerID = i;
                        }
                        m_bBrake = true;
                    }
                }
            }

            // 3. mouse + touch up
            for (int i = 0; i < m_bMouseButtonLeftUp.Length; i++)
            {
                // On the first frame after a pause, releases are ignored, so letting go after
                // resuming makes neither wind nor a click.
                if (m_bMouseButtonLeftUp[i] && !m_bWasPause)
                {
                    // With touches, only the release of the finger that started the brake ends it;
                    // with the mouse, any release does.
                    if ((Input.touches.Length > 0 && m_iBrakeFingerID == i) || Input.touches.Length == 0)
                    {
                        m_bBrake = false;
                    }
                    m_bMouseButtonLeftUp[i] = false;
                    bool bHasCircleBeenDetected = false; // to prevent that task we check both, but do not call this method twice
                    // instanciate the wind as a cuboid and move it in direction of the 2D wind vector
                    // save mouse position in world space
                    m_v3CurrentMouseWorldPos[i] = m_camProvided.ScreenToWorldPoint(new Vector3(m_v3MouseScreenPos[i].x, m_v3MouseScreenPos[i].y, s_iDepthOfWind));

                    // 1.2 watch out it the area of the watched shape has a threshold for the paint amount within the shape
                    if (!m_bCircleDetected[i] && (m_iMouseSaveCount[i] >= c_iCompareStart) && (m_fMouseDownDistance[i] > m_fMinCircleDis))
                    {
                        bHasCircleBeenDetected = checkPaintinAnyShape(i);
                    }

                    m_fMouseCheckTime[i] = 0f;
                    m_iMouseSaveCount[i] = 0;
                    m_fMouseDownDistance[i] = 0;

                    // there was no wind-circle detected
                    if (!bHasCircleBeenDetected && (!m_bCircleDetected[i]) && (!m_bCircleWasDetected[i]) && (!m_v3LastMouseWorldPos[i].Equals(m_v3CurrentMouseWorldPos[i])))
                    {
                        // Wind also needs the world start and end to differ. createWind further
                        // drops strokes shorter than c_fMinWindDistance or with no hold time.
                        createWind(m_v3LastMouseWorldPos[i], m_v3CurrentMouseWorldPos[i], m_fMouseDownTime[i], i);
                    }
                    m_bCircleDetected[i] = false;
                    m_bCircleWasDetected[i] = false;

                    // A click is a press held at most m_fMaxMouseClickDownTime and moved less than
                    // m_fMaxMouseClickOffset screen pixels.
                    if ((m_fMouseDownTime[i] <= m_fMaxMouseClickDownTime) && Vector3.Distance(m_v3MouseScreenPosClickStart[i], m_v3MouseScreenPos[i]) < m_fMaxMouseClickOffset)
                    {
                        // click event first
                        rayCastScreen(m_v3MouseScreenPosClickStart[i]);
                    }
                }
                // increase counter on every update
                m_fMouseDownTime[i] += Time.deltaTime;
            }
            // if game was paused befor and mouse still pressed counst as click in (!m_bWasPause) before
            m_bWasPause = false;

			// apply brake if wind was touched
			if(m_bBrake)
			{
				brake();
			}
        }
        else
        {
            m_bWasPause = true;
        }
    }

    private void brake()
    {
		// always back to zero in very small timeinterval
		float fMagnitude = m_rigidBodyPlayer.velocity.magnitude;
		// Speed drops by m_bBrakeForce per second, and the clamp stops it at zero without
		// reversing; the direction is kept. Example: speed 5, force 1 and a 0.02 s frame give
		// 4.98.
		float fNewMag = fMagnitude - m_bBrakeForce * Time.deltaTime;
		fNewMag = Mathf.Clamp(fNewMag, 0, fMagnitude);
		Vector3 v3NormalizedVelo = m_rigidBodyPlayer.velocity.normalized;
		
		// set new velocity
		m_rigidBodyPlayer.velocity = v3NormalizedVelo * fNewMag;
    }
	
	/// <summary>
	/// A sphere of radius 4 is cast instead of a ray, so a press near the player still counts and
	/// starts the brake.
	/// </summary>
	private bool hitsBallon(Vector3 _v3Pos)
	{
		Ray ray = m_camProvided.ScreenPointToRay(_v3Pos);
		// use sphere cast and sphere collider instead of raycast for bigger hit area -> but not here.. this would lead to problemes with touching at a path
		// getting off is in cylinder.cs only, to all the other stuff for level won
		if (Physics.SphereCast(ray, 4f, -s_iDepthOfTerrain*2, c_flagPlayer))
		{
			return true;
		}
		return false;
	}

	private void rayCastScreen(Vector3 _v3Pos)
	{
		// ray at posSignal to initial game
		Ray ray = m_camProvided.ScreenPointToRay(_v3Pos);
			
		RaycastHit hr;
		if(Physics.Raycast(ray, out hr, -s_iDepthOfTerrain*2, c_flagClickable))
		{
			// hr.transform is the rigidbody's transform when the collider has one, so the
			// collider's own object is tried second.
			ReactOnClick roc = hr.transform.GetComponent<ReactOnClick>();
			if(roc != null)
			{
				roc.click();
			}
			else
			{
				// check for collider override
				roc = hr.collider.transform.GetComponent<ReactOnClick>();
				if(roc != null)
				{
					roc.click();
				}
				else
				{
					Debug.LogError(hr.transform.gameObject.name + " is on layer clickable but has no ReactOnClick (script)");
				}
			}
		}
	}

    private void createWind(Vector3 _v3LastMouseWorldPos, Vector3 _v3CurrentMouseWorldPos, float _fMouseDownTime, int _iIndex)
    {
		// calculate distance for wind strength
		float fDistance = Vector3.Distance(_v3LastMouseWorldPos,_v3CurrentMouseWorldPos);
		
		// Returning when the hold time is zero or less also keeps the speed division below from
		// dividing by zero.
		if(fDistance < c_fMinWindDistance || _fMouseDownTime <= 0)
		{	// it's just a click or minimum distance not reached
			return;
		}
		
		// DEQUEUE least elapsed cuboid-wind by destroying the last element of the wind queue
		if (ObjectManager.WindQueue.Count >= m_iMaxWinds)
        {
            // At the cap, the oldest wind fades out before the new one is queued, so the queue
            // never holds more than m_iMaxWinds.
            ObjectManager.WindQueue.Dequeue().fadeFastOut();
		} 
		InGameStats.m_iTotalWind++;
		// create cuboid-wind object dynamically in context of the mouse positions in world space
        Transform transWindHelpVar = (Transform)Instantiate(m_transWind, (_v3LastMouseWorldPos + _v3CurrentMouseWorldPos) / 2, Quaternion.identity);
		WindBlowDraw windBlowDraw = transWindHelpVar.GetComponent<WindBlowDraw>();
		windBlowDraw.reset();
        ObjectManager.WindQueue.Enqueue(windBlowDraw);

        // calculate speed
        float fHelpSpeed = fDistance * m_fWindSpeedMul / (_fMouseDownTime * c_fWindSpeedTimeMul);

        // Example: distance 10, m_fWindSpeedMul 0.5 and a 0.5 s hold give 10 * 0.5 / (0.5 * 33) ≈
        // 0.30, so faster strokes blow harder.
        windBlowDraw.m_fStrength = fHelpSpeed;
        windBlowDraw.m_v3Direction = (_v3CurrentMouseWorldPos - _v3LastMouseWorldPos).normalized;
        // The cuboid is as long as the stroke along local x and is then turned so that axis
        // follows the drag.
        transWindHelpVar.localScale = new Vector3(fDistance, m_v2WindScale.y, m_v2WindScale.x);
        transWindHelpVar.transform.Rotate(calculateMouseRotation(_iIndex), Space.World);
    }

    public Vector3 calculateNewObjectPos(int _iIndex)
    {
        // This is the midpoint of the last stroke in x and z, at height -s_iDepthOfWind. Example:
        // x,z of (0,0) and (4,2) give (2, -s_iDepthOfWind, 1).
        Vector3 v3Zentrum = new Vector3(((m_v3LastMouseWorldPos[_iIndex].x - m_v3CurrentMouseWorldPos[_iIndex].x) * 0.5f + m_v3CurrentMouseWorldPos[_iIndex].x),
        -s_iDepthOfWind, ((m_v3LastMouseWorldPos[_iIndex].z - m_v3CurrentMouseWorldPos[_iIndex].z) * 0.5f + m_v3CurrentMouseWorldPos[_iIndex].z));
        return v3Zentrum;
    }

	private Vector3 calculateMouseRotation(int _iIndex)
	{
		float alpha = Mathf.Atan2(m_v3CurrentMouseWorldPos[_iIndex].z - m_v3LastMouseWorldPos[_iIndex].z, m_v3CurrentMouseWorldPos[_iIndex].x - m_v3LastMouseWorldPos[_iIndex].x);//Mathf::Atan2 returns angle in radians
		// Atan2 measures counter-clockwise from +x in the x-z plane, while a positive Unity y
		// rotation turns clockwise seen from above, hence the sign flip. Example: a drag along +z
		// gives 90 degrees and a rotation of -90, pointing local x along +z.
		Vector3 v3Alpha = new Vector3(0, Mathf.Rad2Deg*-alpha, 0);
		return v3Alpha;
	}

	/// <summary>
	/// Writes slot m_iMouseSaveCount, which the caller keeps below c_iMaxMouseSaves and increments
	/// afterwards.
	/// </summary>
	private void saveMousePos(Vector3 _v3MouseScreenPos, int _iIndex)
	{
        // Both axes are scaled by the longer screen side so the shape keeps its proportions.
        // Example at 1024 by 768: point (512, 384) gives x 64 and y 64 * 0.75 = 48, so y only
        // spans 0..96.
        if (Screen.width > Screen.height)
        {
            // iPad, PC
            m_arrayMousePosTexture[_iIndex, m_iMouseSaveCount[_iIndex]].x = (int)(c_itexSize * _v3MouseScreenPos.x / Screen.width);
			m_arrayMousePosTexture[_iIndex, m_iMouseSaveCount[_iIndex]].y = ((int)(c_itexSize * _v3MouseScreenPos.y / Screen.height)) * (float)Screen.height / Screen.width;
        }
        else
        {
            m_arrayMousePosTexture[_iIndex, m_iMouseSaveCount[_iIndex]].x = ((int)(c_itexSize * _v3MouseScreenPos.x / Screen.width)) * (float)Screen.width / Screen.height;
            m_arrayMousePosTexture[_iIndex, m_iMouseSaveCount[_iIndex]].y = (int)(c_itexSize * _v3MouseScreenPos.y / Screen.height);
        }
        
		m_arrayMousePosScreen[_iIndex, m_iMouseSaveCount[_iIndex]].x = _v3MouseScreenPos.x;
		m_arrayMousePosScreen[_iIndex, m_iMouseSaveCount[_iIndex]].y = _v3MouseScreenPos.y;
	}
	
	// checks if the wind is creating a wind-cylinker
	// it checks if the cuboid-wind of the mouse movements has a circle, spherical, oval..., - only circular shape is detected, so
	// the form is only watched in combination between the x and z-axis but not y.
	// therefore any other rotation but z-axis (from top, when in "horizontal" mode) doesn't cause problems
	// worst case scenario, when on a spherical side, ergo when the z-axis has a 3D rotation - one can't tell if it's a circle
	// but the idea is that the saved mouse positions are much lower in their range in the z-axis-fraction than on the x-one, due to the projection
	// so it can be said, what the size in x must be to have a certain percentage range in the z-axis, if this is as big as expected =>
	// you can say with 95% certainty that it is a circle on the spherical form!
	// BUT one has to keep in mind that on the spherical side, the circle will always look like the same as on the middle horizontal level
	// because of the screen-space painting system, as if the Wind-Cuboid went around the whole ball and the tornado appears always on the opposite side
	// so caused by this camera projection, the user will always see it at the same place
	private bool checkPaintinAnyShape(int _iIndex)
	{
		Vector4 v4ExtremaIndex = getMinAndMaxPos(_iIndex); 
		
		// getMinAndMaxPos packs the index of the largest x into x and the index of the smallest x
		// into y. So fXMin here holds the largest x value and fXMax the smallest, which keeps
		// fWidth and fHeight below positive.
		float fXMin = m_arrayMousePosTexture[_iIndex, (int)v4ExtremaIndex.x].x;
		float fXMax = m_arrayMousePosTexture[_iIndex, (int)v4ExtremaIndex.y].x;
		float fYMax = m_arrayMousePosTexture[_iIndex, (int)v4ExtremaIndex.z].y;
		float fYMin = m_arrayMousePosTexture[_iIndex, (int)v4ExtremaIndex.w].y;
		
		// A stroke that is flat in either axis cannot be a circle. Returning here also keeps the
		// divisions by fWidth and fHeight away from zero.
		if(fYMin == fYMax)
		{
			return false;
		}
		
		if(fXMin == fXMax)
		{
			return false;
		}
		float fWidth = fXMin-fXMax;
		float fHeight = fYMax-fYMin;
		

		int iDimensionMaxXTexture = 127;
		int iDimensionMinXTexture = 1;

		int iDimensionMaxYTexture = 127;
		int iDimensionMinYTexture = 1;
		float fMulBox;
		// Fits the bounding box into the texture while keeping its aspect: the longer side spans
		// 1..127 and the shorter side is centred. Example: width 40 and height 20 give fMulBox 3.2
		// and a y span of 64, centred as 32..96.
		if(fWidth > fHeight)
		{
			fMulBox = (float)c_itexSize/fWidth;
			iDimensionMaxYTexture = (int)(fHeight*fMulBox);
			iDimensionMinYTexture = (c_itexSize-iDimensionMaxYTexture)/2;
			iDimensionMaxYTexture = iDimensionMaxYTexture + iDimensionMinYTexture;
		}
		else
		{
			fMulBox = (float)c_itexSize/fHeight;
			iDimensionMaxXTexture = (int)(fWidth*fMulBox);
			iDimensionMinXTexture = (c_itexSize-iDimensionMaxXTexture)/2;
			iDimensionMaxXTexture = iDimensionMaxXTexture + iDimensionMinXTexture;
		}

		// (value - smallest) / extent maps each saved point to 0..1 across the stroke's bounding
		// box. Mathf.Lerp clamps that to the fitted range, so indices stay inside the 128 by 128
		// texture.
		int iXStart = (int)Mathf.Lerp((float)iDimensionMinXTexture, (float)iDimensionMaxXTexture, (m_arrayMousePosTexture[_iIndex, 0].x-fXMax)/(fWidth));
		int iYStart = (int)Mathf.Lerp((float)iDimensionMinYTexture, (float)iDimensionMaxYTexture, (m_arrayMousePosTexture[_iIndex, 0].y-fYMin)/(fHeight));
		int iFirstQuadrant = getTextureQuadrant(iXStart, iYStart);
		int iLastQuadrant = iFirstQuadrant;
		int iQuadrantChanges = 0;
		float fRotationDirection = 0;// positiv if right, negativ if wrong
		bool bCheckShape = true;
		
		int iX, iY;
		
		for(int e=0; e<m_iMouseSaveCount[_iIndex]; e++)
		{
			// get painted texture information from custom created 128*128 Pixels sized texture (absolute value)
			iX = (int)Mathf.Lerp((float)iDimensionMinXTexture, (float)iDimensionMaxXTexture, (m_arrayMousePosTexture[_iIndex, e].x-fXMax)/(fWidth));
			iY = (int)Mathf.Lerp((float)iDimensionMinYTexture, (float)iDimensionMaxYTexture, (m_arrayMousePosTexture[_iIndex, e].y-fYMin)/(fHeight));
			if(bCheckShape)
			{
				// check quadrant for different idea of cirlce-checking
				Color cPainted = m_tex2DCircle.GetPixel(iX, iY);
				// Quadrants run 1 top-left, 2 top-right, 3 bottom-right, 4 bottom-left. Rising
				// numbers and the wrap from 4 to 1 count as clockwise and raise
				// fRotationDirection; falling numbers and 1 to 4 lower it. A jump across two
				// quadrants still counts as one change.
				int iNewQuadrant = getTextureQuadrant(iX, iY);
				if(iNewQuadrant != iLastQuadrant)
				{
					// there was a quadrant change = circle detection
					iQuadrantChanges++;
					// to increase detection preciple change direction
					if(iNewQuadrant > iLastQuadrant)
					{
						if(iNewQuadrant == 4 && iLastQuadrant == 1)
						{	// ! special case because of transit 1 <-> 4; end of circle shape to detect right or left continuity
							// end for clockwise is 2nd phase-out-quadrant, if you start with 4 end is 1st, all other cases be aware it can change during whole loop
							fRotationDirection--;
						}
						else
						{
							// normal clockwise
							fRotationDirection++;
						}
					}
					else
					{
						if(iNewQuadrant == 1 && iLastQuadrant == 4)
						{
							fRotationDirection++;
						}
						else
						{
							fRotationDirection--;
						}
					}
				}
				
				iLastQuadrant = iNewQuadrant;
				// A red pixel under any saved point ends the check with false. At the four extreme
				// points the pixel must be black, or the check also fails.
				if(cPainted == Color.red)
				{	// in the area encircled by the shape
					// If there is the painting detected it's obvious that this is no shape in which one could build up a wind-cuboid - so it can be up to 
					// 95% sure that the shape is a closed solid shape - an interdependency between the size must be given (x-size == z-size within exact perspective and a margin of error
					// so on a horizontal":7"-wind it can be that this was detected in an shape like when painting on the side of a ball (perspective) but the exact shape is circular
					bCheckShape = false;	
				}
				else if((e == (int)v4ExtremaIndex.x) || (e == (int)v4ExtremaIndex.y) || (e == (int)v4ExtremaIndex.z) || (e == (int)v4ExtremaIndex.w))
				{	// at the edges of the wind-cuboids length 
					if(cPainted != Color.black)
					{	// when the pixel is not black and the painted cuboid was so small, that it is at the edges but not black
						bCheckShape = false;	
					}	
				}
			}
			
			if(!bCheckShape)
			{
				return false;
			}
		}	
		
		// Four changes are needed so that every quadrant is passed, e.g. 1,2,3,4,1. The sign of
		// fRotationDirection gives the spin handed to the twister.
		if(bCheckShape && (iQuadrantChanges>=c_iMinQuadrantChangesForCircle))
		{
			createTwister(v4ExtremaIndex, fRotationDirection, _iIndex);
			return true;
		}
		return false;
	}
	
	private Vector4 getMinAndMaxPos(int _iIndex)
	{
		float xMax = 0;
		int iXMaxIndex = 0;
		float xMin = c_itexSize;
		int iXMinIndex = 0;
		
		float yMax = 0;
		int iYMaxIndex = 0;
		float yMin = c_itexSize;
		int iYMinIndex = 0;
		
		// Strict comparisons keep the first of equal values. With no saves, every returned index
		// is 0.
		for(int i = 0; i < m_iMouseSaveCount[_iIndex]; i++)
		{
			if(m_arrayMousePosTexture[_iIndex, i].x > xMax)
			{
				xMax = m_arrayMousePosTexture[_iIndex, i].x;
				iXMaxIndex = i;
			}
			if(m_arrayMousePosTexture[_iIndex, i].x < xMin)
			{
				xMin = m_arrayMousePosTexture[_iIndex, i].x;
				iXMinIndex = i;
			}
			
			if(m_arrayMousePosTexture[_iIndex, i].y > yMax)
			{
				yMax = m_arrayMousePosTexture[_iIndex, i].y;
				iYMaxIndex = i;
			}
			if(m_arrayMousePosTexture[_iIndex, i].y < yMin)
			{
				yMin = m_arrayMousePosTexture[_iIndex, i].y;
				iYMinIndex = i;
			}
		}
		return new Vector4(iXMaxIndex, iXMinIndex, iYMaxIndex, iYMinIndex);
	}

	/// <summary>
	/// A point exactly on a centre line counts as right or bottom.
	/// </summary>
	private int getTextureQuadrant(int _iX, int _iY)
	{
		int iQuadrant = 0;
		if(_iX < c_itexSize/2f)
		{	// left
			if(_iY > c_itexSize/2f)
			{	// top
				iQuadrant = 1;
			}
			else
			{	// bottom
				iQuadrant = 4;
			}	
		}
		else
		{	// right
			if(_iY > c_itexSize/2f)
			{	// top
				iQuadrant = 2;
			}
			else
			{	// bottom
				iQuadrant = 3;
			}
		}
		return iQuadrant;
	}

    private void createTwister(Vector4 _v4Extrema, float _fRotationDirection, int _iIndex)
    {
		int i;
		// With the pool empty no twister appears, yet checkPaintinAnyShape still reports the
		// circle as detected.
		if(ObjectManager.CylinderStack.Count > 0)
		{
			i = ObjectManager.CylinderStack.Pop();
			InGameStats.m_iTotalTornados++;
		}
		else
		{	// no more twisters left
			return;
		}

        // calculate own rotation
        Vector2 v2BoxCenter = Vector2.zero;
        v2BoxCenter.x = (m_arrayMousePosScreen[_iIndex, (int)_v4Extrema.x].x + m_arrayMousePosScreen[_iIndex, (int)_v4Extrema.y].x) / 2;
		v2BoxCenter.y = (m_arrayMousePosScreen[_iIndex, (int)_v4Extrema.z].y + m_arrayMousePosScreen[_iIndex, (int)_v4Extrema.w].y) / 2;
		Vector3 v3GroundPos = m_camProvided.ScreenToWorldPoint(new Vector3(v2BoxCenter.x, v2BoxCenter.y, -s_iDepthOfTerrain));
		Vector3 v3SkyPos = m_camProvided.ScreenToWorldPoint(new Vector3(v2BoxCenter.x, v2BoxCenter.y, s_iDepthOfWind));
		// Points from the ground point toward the sky point, i.e. back toward the camera along the
		// view ray through the box centre.
		Vector3 normalToCamera = -1 * (v3GroundPos-v3SkyPos).normalized;

		m_arrayWindCylinder[i].gameObject.SetActiveRecursively(true);

        Transform transHelp = m_arrayWindCylinder[i].transform;
	
        RaycastHit hr;
        // set cylinders position to the touched/shot surface
		if (Physics.Raycast((v3GroundPos + normalToCamera*(-s_iDepthOfTerrain)), -normalToCamera, out hr, -s_iDepthOfTerrain, c_flagGround))
        {
		  transHelp.position = hr.point;
          // The height scale is where the hit lies between player depth and terrain depth: 1 at
          // terrain depth, 0 at player depth.
          transHelp.localScale = new Vector3(transHelp.localScale.x, (hr.point.y - s_iDepthOfPlayer) / (s_iDepthOfTerrain - s_iDepthOfPlayer), transHelp.localScale.z);
        }
        else
        {
            transHelp.position = v3GroundPos;
        }
        // The cylinder's up axis is turned toward the camera, and startTwister receives the
        // clockwise-positive direction sum.
        transHelp.rotation = Quaternion.FromToRotation(Vector3.up, normalToCamera);
        Twister twistTheCylinder = m_arrayWindCylinder[i].GetComponent<Twister>();
        // transport rotation of final wind
		twistTheCylinder.startTwister(_fRotationDirection);
        twistTheCylinder.v3Direction = normalToCamera;
	}
	
	public void resetCreated()
	{
	}
}

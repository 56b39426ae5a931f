/*
 * A pooled tornado effect. startTwister arms a run, and Update then drives one shared fade factor
 * through fade-in, full strength and fade-out. That factor feeds the material alpha and the audio
 * volume. When the run ends, the object deactivates and pushes its pool index back onto
 * ObjectManager.CylinderStack. FixedUpdate raycasts down at intervals to fit height and y-scale to
 * the ground and to pick which particle system plays, depending on the layer below. Trigger
 * callbacks lift liftable objects, twist blowable rigidbodies and make the older of two touching
 * twisters fade out early. Awake must run before startTwister, because turning direction is
 * written into the materials fetched there.
 */
using UnityEngine;

/*
 * Twister
 * 
 * The Tornado. Every Twister is from the prefab and is saved in the Twister class.
 * remark: Twister
 *    blow forward plus a rotation
 * 
 */
public class Twister : GameMonoBehaviour {


    /// <summary>
    /// setTurnAroundDirection gives each of these animations a speed whose sign matches the
    /// rotation direction.
    /// </summary>
    public CmdTurnAroundAxis[] m_arCmdTurnAroundAxis;

    public ParticleSystem m_particleSystemGround;
    public ParticleSystem m_particleSystemWater;
    public ParticleSystem m_particleSystemEnvironment;
    public ParticleSystem m_particleSystemPlants;
    public ParticleEmitter m_particleGround;
    public ParticleEmitter m_particleWater;
    public ParticleEmitter m_particleEnvironment;
    public ParticleEmitter m_particlePlants;

    public AudioSource m_audioSource;
    /// <summary>
    /// Wrapper built in Awake around m_audioSource; volume and stop are applied to both, and the
    /// wrapper plays clips.
    /// </summary>
    private MiAudioSource m_miAudioSource;
    public AudioClip[] m_arraySfxTwister;
    public AudioClip m_audioClipWaterHit;

    #region variable
    /// <summary>
    /// Pool slot of this twister, returned to ObjectManager.CylinderStack when the run expires.
    /// </summary>
    private int m_iArrayPos;
    public int iArrayPos
    {
        get { return m_iArrayPos; }
        set { m_iArrayPos = value; }
    }
    /// <summary>
    /// Blow direction handed to lifted objects, scaled by m_fForceFactor.
    /// </summary>
    private Vector3 m_v3Direction = Vector3.up;
    public Vector3 v3Direction
    {
        get { return m_v3Direction; }
        set { m_v3Direction = value; }
    }
    public float m_fForceFactor = 1f;

    private LiftableObject m_liftableObjectHit;

    private RaycastHit m_rayHitGround;

    /// <summary>
    /// With the defaults 1.5 and 8, fade-in ends at 1.5 s, fade-out starts at 6.5 s, the twister is
    /// moved away after 7.9 s and deactivated after 8 s.
    /// </summary>
    public float m_fFadeBlowTime = 1.5f;
    public float m_fMaxBlowTime = 8f;

    public float m_fRotationSpeed = 800.0f;
    /// <summary>
    /// Always +1 or -1, because startTwister stores it through Mathf.Sign.
    /// </summary>
    private float m_fRotationDirection = 1.0f;

    public float fRotationDirection
    {
        get { return m_fRotationDirection; }
    }

    public float m_fRotationForce = 100f;

    private float m_fFadeInBlowTime;
    private float m_fFadeOutBlowTime;
    private float m_fNewMaxBlowTime;
    /// <summary>
    /// Fade factor used as material alpha and audio volume; 0 when invisible and silent, 1 at full
    /// strength.
    /// </summary>
    private float m_fTimeScale;
    private float m_fCurrentTime;

    public float fCurrentTime
    {
        get { return m_fCurrentTime; }
    }

    private Material m_matWindBlow1;
    private Material m_matWindBlow2;
    private Color m_colorBox = Color.white;
    public Vector4 m_v4TwisterMatSpeeds = new Vector4(0.4f, 0.8f, 0.3f, 0.9f);
    /// <summary>
    /// FixedUpdate raycasts only once per this many physics steps.
    /// </summary>
    public int m_iUpdatePosInterval = 6;
    private int m_iUpdateCount;

    public Renderer m_rendererTwister1;
    public Renderer m_rendererTwister2;

    /// <summary>
    /// Set on the first fade-out frame. It stops particles from restarting and objects from being
    /// lifted, though exits are still reported.
    /// </summary>
    private bool m_bFadeOut;
    #endregion variable

    public override void Awake() {
        base.Awake();

        m_miAudioSource = MiAudioSource.miAudioSource(gameObject, m_audioSource);
        m_miAudioSource.setGamePadAudio(false); // audio ignores audio settings

        m_matWindBlow1 = m_rendererTwister1.material;
        m_matWindBlow2 = m_rendererTwister2.material;

        // m_fTimeScale still holds its default 0 here, so both materials start fully transparent.
        m_colorBox = new Color(1f, 1f, 1f, m_fTimeScale);
        m_matWindBlow1.SetColor("_Color", m_colorBox);
        m_matWindBlow2.SetColor("_Color", m_colorBox);

        m_fFadeInBlowTime = m_fFadeBlowTime; // End of fade in
        m_fFadeOutBlowTime = m_fMaxBlowTime - m_fFadeBlowTime; // start of fade out

        m_fNewMaxBlowTime = m_fMaxBlowTime;
    }

    /*
     * startTwister
     * 
     * called when starting a new Twister.
     * rotation direction = needed direction.
     */
    public void startTwister(float _fRotationDirection) {
        // start values

        m_fRotationDirection = Mathf.Sign(_fRotationDirection);
        // Uses the materials fetched in Awake.
        setTurnAroundDirection(m_fRotationDirection);

        m_fFadeInBlowTime = m_fFadeBlowTime; // End of fade in
        m_fFadeOutBlowTime = m_fMaxBlowTime - m_fFadeBlowTime; // start of fade out
        m_fNewMaxBlowTime = m_fMaxBlowTime;

        m_fCurrentTime = 0f;  // init fading
        m_fTimeScale = 0f;    // init fading
        m_bFadeOut = false;

        // Random.Range with int arguments excludes the upper bound, so any clip can be picked; the
        // array needs at least one clip.
        m_audioSource.clip = m_arraySfxTwister[Random.Range(0, m_arraySfxTwister.Length)];
        m_miAudioSource.play();

        // Volume starts at 0 and is raised by Update's fade-in.
        m_audioSource.volume = 0; // init fading
        m_miAudioSource.audioSource.volume = 0;
    }

    /*
     * Update
     * 
     * set color depending on time fading [0, 1]
     * Twister is away at his max time + 0.1s.
     * The 0.1s are for active and inactive particles. 
     */
    void Update() {
        // FadeInTime
        m_fCurrentTime += Time.deltaTime;

        // FadeIn 
        if (m_fCurrentTime < m_fFadeInBlowTime) {
            // fade in

            m_fTimeScale += Time.deltaTime / m_fFadeInBlowTime;

            // Example: with a 1.5 s fade and 0.02 s frames, the alpha grows by about 0.0133 per
            // frame.
            m_colorBox = new Color(1f, 1f, 1f, m_fTimeScale);
            m_matWindBlow1.SetColor("_Color", m_colorBox);
            m_matWindBlow2.SetColor("_Color", m_colorBox);

            m_audioSource.volume = m_fTimeScale;
            m_miAudioSource.audioSource.volume = m_fTimeScale;

            // check
            if (m_fTimeScale > 1f) {
                m_fTimeScale = 1f;
            }
        }

        // too old and away
        if (m_fCurrentTime > m_fNewMaxBlowTime) {

            // The branches are checked from the latest time down, so only one of expiry, parking
            // or fade-out runs per frame.
            m_audioSource.Stop();
            m_miAudioSource.audioSource.Stop();

            // The object is deactivated rather than destroyed, so startTwister can reuse it from
            // the pool.
            gameObject.SetActive(false);

            // update pool array
            ObjectManager.CylinderStack.Push(m_iArrayPos);

        } else if (m_fCurrentTime > (m_fNewMaxBlowTime - 0.1f)) {

            // away
            m_transThis.position = new Vector3(0, 1000, 0);

        } else if (m_fCurrentTime > m_fFadeOutBlowTime) {
            // if fade out time and not fade out yet - stop ground particel if exist

            if (m_bFadeOut == false) {
                // Particle systems are stopped only on the first fade-out frame; m_bFadeOut blocks
                // repeats.
                if (m_particleSystemGround) {
                    m_particleSystemGround.Stop();
                }
                if (m_particleSystemEnvironment) {
                    m_particleSystemEnvironment.Stop();
                }
                if (m_particleSystemWater) {
                    m_particleSystemWater.Stop();
                }
                if (m_particleSystemPlants) {
                    m_particleSystemPlants.Stop();
                }
            }
            m_bFadeOut = true;

            // fade out
            m_fTimeScale -= Time.deltaTime / (m_fNewMaxBlowTime - m_fFadeOutBlowTime);

            // Example: fade-out spans 6.5 s to 8 s, so the factor drops by 1/1.5 per second. It is
            // still about 0.07 when the parking branch takes over at 7.9 s.
            m_colorBox = new Color(1f, 1f, 1f, m_fTimeScale);
            m_matWindBlow1.SetColor("_Color", m_colorBox);
            m_matWindBlow2.SetColor("_Color", m_colorBox);

            m_audioSource.volume = m_fTimeScale;
            m_miAudioSource.audioSource.volume = m_fTimeScale;
        }
    }

    /*
     * FixedUpdate
     * 
     * get position of the ground
     * fit collider to ground
     * switch particle depending on type of ground below 
     * update only in small interval
     */
    void FixedUpdate() {
        // The counter goes to 0 and then straight to 1, so with the default 6 a raycast happens
        // every sixth physics step.
        if (m_iUpdateCount >= m_iUpdatePosInterval) { 
            // use raycast to adjust the scale for the surface topology
            if (Physics.Raycast(
                m_transThis.position + m_transThis.up * -s_iDepthOfTerrain,
                -m_transThis.up,
                out m_rayHitGround,
                -s_iDepthOfTerrain,
                c_flagTwisterGround
                )) {

                // The layer of the hit object decides between ground fitting and a particle change
                // only.
                switch (m_rayHitGround.transform.gameObject.layer) {
                    // ground - low y-scale
                    case (int)GameLayer.Ground:
                        // position and scale because of Ground - y = y + 5 for heightmap
                        m_transThis.position = new Vector3(m_transThis.position.x, m_rayHitGround.point.y + 5f, m_transThis.position.z);
                        // The y-scale is the hit height mapped linearly, giving 0 at
                        // s_iDepthOfPlayer and 1 at s_iDepthOfTerrain.
                        m_transThis.localScale = new Vector3(m_transThis.localScale.x, (m_rayHitGround.point.y - s_iDepthOfPlayer) / (s_iDepthOfTerrain - s_iDepthOfPlayer), m_transThis.localScale.z);

                        // During fade-out no particle system is restarted.
                        if (!m_bFadeOut) {
                            if (m_particleSystemGround) {
                                m_particleSystemGround.Play();
                            }
                            if (m_particleSystemEnvironment) {
                                m_particleSystemEnvironment.Stop();
                            }
                            if (m_particleSystemWater) {
                                m_particleSystemWater.Stop();
                            }
                            if (m_particleSystemPlants) {
                                m_particleSystemPlants.Stop();
                            }
                        }
                        break;

                    // else environment, water or plants - switch particles only
                    default:
                        if (!m_bFadeOut) {
                            // A hit layer outside these three cases leaves every particle system
                            // as it is.
                            switch (m_rayHitGround.transform.gameObject.layer) {
                                case (int)enumLayer.environment:
                                    if (m_particleSystemGround) {
                                        m_particleSystemGround.Stop();
                                    }
                                    if (m_particleSystemEnvironment) {
                                        m_particleSystemEnvironment.Play();
                                    }
                                    if (m_particleSystemWater) {
                                        m_particleSystemWater.Stop();
                                    }
                                    if (m_particleSystemPlants) {
                                        m_particleSystemPlants.Stop();
                                    }
                                    break;

                                case (int)enumLayer.water:
                                    if (m_particleSystemGround) {
                                        m_particleSystemGround.Stop();
                                    }
                                    if (m_particleSystemEnvironment) {
                                        m_particleSystemEnvironment.Stop();
                                    }
                                    if (m_particleSystemWater) {
                                        m_particleSystemWater.Play();
                                    }
                                    if (m_particleSystemPlants) {
                                        m_particleSystemPlants.Stop();
                                    }
                                    break;

                                case (int)enumLayer.plant:
                                    if (m_particleSystemGround) {
                                        m_particleSystemGround.Stop();
                                    }
                                    if (m_particleSystemEnvironment) {
                                        m_particleSystemEnvironment.Stop();
                                    }
                                    if (m_particleSystemWater) {
                                        m_particleSystemWater.Stop();
                                    }
                                    if (m_particleSystemPlants) {
                                        m_particleSystemPlants.Play();
                                    }
                                    break;
                            }
                        }
                        break;
                }
            }
            m_iUpdateCount = 0;
        }
        m_iUpdateCount++;
    }

    /*
     * OnTriggerEnter
     * 
     * lookup for hited liftable object and go up.
     */
    void OnTriggerEnter(Collider _collider) {
        // Bitmask test: true when the collider's layer bit is set in c_flagLiftable.
        if ((c_flagLiftable & 1 << _collider.gameObject.layer) != 0) {
            if (!m_bFadeOut) {
                m_liftableObjectHit = _collider.GetComponent<LiftableObject>();
                if (m_liftableObjectHit != null) {
                    // The cast turns the stored ±1 rotation direction into an int.
                    m_liftableObjectHit.hitByWindCylinder(m_v3Direction * m_fForceFactor, (int)m_fRotationDirection, m_transThis.position);
                }
            }
        } else if (_collider.gameObject.layer == (int)enumLayer.twister) { // faster destroy for each other

            Twister scriptTwister = _collider.GetComponent<Twister>();
            // Only the older twister of a pair reacts. It jumps to its fade-out start, and Max
            // keeps it from going back if it is already fading. Example: at 3 s it jumps to 6.5 s.
            if (scriptTwister.fCurrentTime < m_fCurrentTime) {
                m_fCurrentTime = Mathf.Max(m_fCurrentTime, m_fFadeOutBlowTime);
            }
        } else if (_collider.gameObject.layer == (int)enumLayer.water) {
            // Entering water plays the hit clip once, on top of the looping sound.
            m_miAudioSource.PlayOneShot(m_audioClipWaterHit);
        }
    }

    /*
     * OnTriggerExit
     * 
     * lookup for hited liftable object and go down.
     */
    void OnTriggerExit(Collider _collider) {
        if ((c_flagLiftable & 1 << _collider.gameObject.layer) != 0) {
            // search for liftable object
            m_liftableObjectHit = _collider.GetComponent<LiftableObject>();
            if (m_liftableObjectHit != null) {
                // Exit is reported even during fade-out, so objects lifted earlier are always
                // released.
                m_liftableObjectHit.exitWindCylinder();
            }
        }
    }

    /*
     * OnTriggerStay
     * 
     * add some twister depending force for rigidbodies
     */
    void OnTriggerStay(Collider _collider) {
        // No torque while the game is paused.
        if (Time.timeScale == 0f) {
            return;
        }
        if ((c_flagBlowable & 1 << _collider.gameObject.layer) != 0) {
            Rigidbody rb = _collider.rigidbody;
            if (rb != null) {
                // add the force
                rb.AddTorque(
                    _collider.transform.up * m_fRotationForce * m_fRotationDirection,
                    ForceMode.Force);
            }
        }
    }

    /*
     * setTurnAroundDirection
     * 
     * changes the direction fo the both mapping materials and 
     * the wind blow turn around animation
     * 
     */
    private void setTurnAroundDirection(float _fDirection) {
        // turn around animation
        for (int iX = 0; iX < m_arCmdTurnAroundAxis.Length; iX++) {
            // Taking Abs before multiplying makes repeated calls set the sign rather than flip it.
            m_arCmdTurnAroundAxis[iX].m_fSpeed = Mathf.Abs(m_arCmdTurnAroundAxis[iX].m_fSpeed) * _fDirection;
        }

        // Only the x and z speeds take the sign. Example: x 0.4 with direction -1 becomes -0.4,
        // while y and w stay as set.
        float fX = m_v4TwisterMatSpeeds.x * _fDirection;
        float fZ = m_v4TwisterMatSpeeds.z * _fDirection;

        // animations for the heightmap (=wind source and wind blow)
        m_matWindBlow1.SetVector("_Settings", new Vector4(fX, m_v4TwisterMatSpeeds.y, fZ, m_v4TwisterMatSpeeds.w));
        // Both materials get identical settings, so the two layers scroll in step.
        m_matWindBlow2.SetVector("_Settings", new Vector4(fX, m_v4TwisterMatSpeeds.y, fZ, m_v4TwisterMatSpeeds.w));

    }

}

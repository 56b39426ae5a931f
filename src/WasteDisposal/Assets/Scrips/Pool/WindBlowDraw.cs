/*
 * A pooled wind gust that pushes rigidbodies by force. reset arms an instance, which Awake leaves
 * inactive. Update counts time, and after m_fFadeBlowTime it lowers a fade factor and decays the
 * strength. At m_fMaxBlowTime it removes an entry from ObjectManager.WindQueue, releases its
 * visualizer point and parks itself with disable. OnTriggerEnter gives a strong one-off push after
 * damping velocity. OnTriggerStay keeps pushing below a speed cap, and the player gets extra help
 * when slow and during the first hits. Static timing defaults are taken from the first instance so
 * that reset can undo fadeFastOut.
 */
using UnityEngine;

public class WindBlowDraw : GameMonoBehaviour {

    private const float c_minOffsetV = 0.01f;
    private const float c_maxOffsetV = 0.05f;

    #region constants

    /// <summary>
    /// Captured once from the first instance's Awake; reset copies them back, because fadeFastOut
    /// overwrites the per-instance times.
    /// </summary>
    private static float s_fFadeBlowTime;
    private static float s_fMaxBlowTime;
    private static float s_fFastFadeTime;

    #endregion constants


    #region variable

    private float m_fCurrentTime;
    /// <summary>
    /// Fade factor, starting at 1 and lowered by Update after m_fFadeBlowTime.
    /// </summary>
    private float fTimeScale = 1.0f;

    /// <summary>
    /// Player push count. OnTriggerEnter pushes only while it is 0; OnTriggerStay uses the boosted
    /// force while it is at most m_iMaxFirstHits.
    /// </summary>
    private int m_iHits = 0;

    public float m_fFadeBlowTime = 3f;
    public float m_fMaxBlowTime = 5f;
    public float m_fFastFadeTime = 0.3f;

    public Vector3 m_v3Direction = Vector3.zero;

    public float m_fStrength;
    public float m_fStrengthMax = 20;

    public float m_fFirstHitStrenghMul = 50f;
    public float m_fKeepVelocityMul = 0.75f;
    public float m_fForceFactor = 1f;
    public float m_fPlayerForceFactor = 1f;

    /// <summary>
    /// Static, so it is shared by all gusts; while true, layers in c_flagBrakeable are not blown.
    /// </summary>
    public static bool m_bBrake = false;

    private float m_fAlpha = 1f;

    public int m_iMaxFirstHits = 5;

    /// <summary>
    /// Mirrors the component's enabled flag, so deactivating also stops Unity calling Update.
    /// </summary>
    private bool m_bActive
    {
        get { return enabled; }
        set { enabled = value; }
    }

    public float fCurrentTime
    {
        get { return m_fCurrentTime; }
        set { m_fCurrentTime = value; }
    }

    public float fStrength
    {
        get { return Mathf.Max(0f, m_fStrength); }
        // Setting clamps to the range 0 to m_fStrengthMax. Example: 25 with the default max of 20
        // stores 20.
        set { m_fStrength = Mathf.Clamp(value, 0f, m_fStrengthMax); }
    }

    public float fAlpha
    {
        get { return m_fAlpha * fTimeScale; }
    }

    public float m_fVolume = 1.0f;
    public float m_fAudioSpeedMul = 0.1f;
    public float m_fAudioFadeInTime = 0.5f;
    public AudioSource m_audioSource;
    public AudioClip[] m_arraySfxWind;

    public float m_fMaxPlayerSpeedup = 5f;
    public float m_fMaxPlayerSpeedupMultiplier = 10f;

    private bool m_bDequeued;
    private SphericalWindVisualizer.Point m_sphericalWindVisualizerPoint;
    private SphericalWindVisualizer m_sphericalWindVisualizer;

    public SphericalWindVisualizer sphericalWindVisualizer
    {
        get { return m_sphericalWindVisualizer; }
        set
        {
            // Falls back to 100 when no player exists.
            float fMaxVelocity = (GameMonoBehaviour.s_Player != null)? GameMonoBehaviour.s_Player.m_fMaxSpeed : 100f;

            const float fMinOpacity = 0.007829978f;
            const float fMaxOpacity = 0.25f;
            float fMaxPower = 20.0f;
            // Example: strength 10 gives 10/20 = 0.5, and InverseLerp(0, 100, 0.5) = 0.005. That
            // is below fMinOpacity, so the minimum is used.
            float fPowerFactor = Mathf.Max(Mathf.InverseLerp(0.0f, fMaxVelocity, m_fStrength / fMaxPower), fMinOpacity);
            float fOpacity = fPowerFactor * fMaxOpacity;

            m_sphericalWindVisualizer = value;
            // The computed opacity is only used for the enqueue; the point's opacity is then
            // overwritten with the current fAlpha.
            m_sphericalWindVisualizerPoint = m_sphericalWindVisualizer.enqueue(m_transThis.position, fOpacity);
            m_sphericalWindVisualizerPoint.fOpacity = this.fAlpha;
        }
    }


    #endregion variable

    #region update
    /*
     * reset
     * 
     * Reset from pool => First place in object manager = array
     */
    public void reset() {
        m_fAlpha = 1f;
        fTimeScale = 1f;
        m_fCurrentTime = 0f;
        m_bDequeued = false;

        m_bActive = true;

        m_fFadeBlowTime = s_fFadeBlowTime;
        m_fMaxBlowTime = s_fMaxBlowTime;
        m_fFastFadeTime = s_fFastFadeTime;

        m_iHits = 0;

        m_v3Direction = m_transThis.right;

        // Releases the previous visualizer point before the pooled object is reused.
        if(m_sphericalWindVisualizer != null) {
            m_sphericalWindVisualizer.dequeue(m_sphericalWindVisualizerPoint);
            m_sphericalWindVisualizer = null;
        }

        // Recomputes the alpha from the current scale.
        Start();
    }

    #endregion

    /**
     * Awake
     * 
     * get components for the blow mm.
     */
    private static bool s_init = false;
    public override void Awake() {
        base.Awake();
        // Only the first instance to wake sets the shared defaults.
        if(!s_init) {
            s_fFadeBlowTime = m_fFadeBlowTime;
            s_fMaxBlowTime = m_fMaxBlowTime;
            s_fFastFadeTime = m_fFastFadeTime;
            s_init = true;
        }

        m_v3Direction = m_transThis.right;

        // Stays idle until reset is called.
        m_bActive = false;
    }

    /**
     * Start
     * 
     * set alpha in dependency of the windforce strength
     */
    void Start() {
        // Example: x-scale 8 gives 0.8, x-scale 3 gives 0.3 which clamps up to 0.6, and x-scale 15
        // clamps down to 1.
        m_fAlpha = m_transThis.localScale.x * 0.1f; // its average 
        m_fAlpha = Mathf.Clamp(m_fAlpha, 0.6f, 1f);
    }

    /*
     * Update updating by context, if active
     */
    void Update() {
        if(!m_bActive) {
            return;
        }

        // start values
        if(Time.timeScale > 0.0f) {
            m_fCurrentTime += Time.deltaTime;

            // fading
            if(m_fCurrentTime > m_fFadeBlowTime) {
                // With defaults 3 and 5 the factor drops by 1/2 per second. Strength is multiplied
                // by the shrinking factor every frame, so it decays faster than the factor itself.
                fTimeScale -= Time.deltaTime / (m_fMaxBlowTime - m_fFadeBlowTime);
                fStrength *= fTimeScale;
            }

            // fading is finished
            if(m_fCurrentTime > m_fMaxBlowTime) {
                // Removes the front entry of the shared queue; this is skipped after fadeFastOut
                // has set m_bDequeued.
                if(!m_bDequeued && ObjectManager.WindQueue.Count > 0) {
                    ObjectManager.WindQueue.Dequeue();
                }
                if(m_sphericalWindVisualizer != null) {
                    m_sphericalWindVisualizer.dequeue(m_sphericalWindVisualizerPoint);
                    m_sphericalWindVisualizer = null;
                }
                disable();
            }
        }
    }


    public void disable() {
        // Parks the gust 1000 below the origin, keeping x and z, so its trigger no longer touches
        // anything.
        var v3 = trans.position;
        v3.y = -1000f;
        trans.position = v3;
        m_bActive = false;
    }

    public void fadeFastOut() {
        // Puts the timer at the fade start, so fading begins at once. Example: with
        // m_fFastFadeTime 0.3 it ends at 1.3 s, 0.3 s later.
        m_fFadeBlowTime = 1.0f;
        m_fCurrentTime = 1.0f;
        m_fMaxBlowTime = m_fFastFadeTime + 1.0f;
        // Marks the gust so that Update's end step does not remove a WindQueue entry.
        m_bDequeued = true;
    }

    /*
     * OnTriggerStay
     * 
     * Add the force to each rigid body.
     * The player has nothing special, just in case.
     * The wind boxes too but with the force a little higher.
     */
    void OnTriggerStay(Collider _collider) {
        if(Time.timeScale == 0f) {
            return;
        }

        int iLayerHit = _collider.gameObject.layer;

        if( (c_flagBlowable & 1<<iLayerHit) != 0) {
            // When braking is on, only layers outside c_flagBrakeable are pushed.
            if(!m_bBrake || (c_flagBrakeable & 1<<iLayerHit) == 0) {
                Rigidbody rb = _collider.attachedRigidbody;
                if(rb != null) {
                    if(s_Player != null && _collider.transform == s_Player.m_transPlayer) {
                        // player
                        if(s_Player.m_fIgnoreWindTime <= 0.0f) {
                            // Extra push that shrinks as the player speeds up. Example: with max
                            // speedup 5 and multiplier 10, speed 2 gives (5-2)/5*10 = 6, and speed
                            // 5 or more gives 0.
                            float fAirMagnification = (m_fMaxPlayerSpeedup - (Mathf.Min(m_fMaxPlayerSpeedup, rb.velocity.magnitude))) / m_fMaxPlayerSpeedup * m_fMaxPlayerSpeedupMultiplier;

                            // The count only rises on frames where the speed cap lets a push
                            // through, so slowed-down frames don't use up the boosted hits.
                            if(m_iHits <= m_iMaxFirstHits) {
                                // first hit is the best (& not max_vel)
                                if(rb.velocity.magnitude < s_Player.m_fMaxSpeed) {
                                    m_iHits++;
                                    rb.AddForce(m_v3Direction * m_fStrength * m_fPlayerForceFactor * m_fFirstHitStrenghMul + m_v3Direction * fAirMagnification, ForceMode.Force);
                                }

                            } else {
                                // normal hits (make a lot with the same factor)
                                if(rb.velocity.magnitude < s_Player.m_fMaxSpeed) {
                                    rb.AddForce(m_v3Direction * m_fStrength * m_fPlayerForceFactor + m_v3Direction * fAirMagnification, ForceMode.Force);

                                }
                            }
                        }
                    } else {
                        // normal rigidbody
                        if(iLayerHit != (int)enumLayer.kite) {
                            // Non-player bodies are capped at s_fMaxWindSpeed, and kites are never
                            // blown.
                            if(rb.velocity.magnitude < s_fMaxWindSpeed) {
                                rb.AddForce(m_v3Direction * m_fStrength * m_fForceFactor, ForceMode.Force);

                            }
                        }
                    }
                }
            }
        }
    }

    /*
     * OnTriggerEnter
     * 
     * Add the force to each rigid body.
     * The player has nothing special, just in case.
     * The wind boxes too but with the force a little higher.
     */
    void OnTriggerEnter(Collider _collider) {
        int iLayerHit = _collider.gameObject.layer;

        if( (c_flagBlowable & 1<<iLayerHit) != 0) {
            if(!m_bBrake || (c_flagBrakeable & 1<<iLayerHit) == 0) {
                Rigidbody rb = _collider.attachedRigidbody;
                if(rb != null) {

                    if(s_Player != null && _collider.transform == s_Player.m_transPlayer) {
                        // player

                        if(s_Player.m_fIgnoreWindTime <= 0f) {
                            float fAirMagnification = (m_fMaxPlayerSpeedup - (Mathf.Min(m_fMaxPlayerSpeedup, rb.velocity.magnitude))) / m_fMaxPlayerSpeedup * m_fMaxPlayerSpeedupMultiplier;

                            /*
                             * nur beim ersten mal
                             */
                            if(m_iHits < 1) {
                                // Shares the counter with OnTriggerStay, so the enter push also
                                // counts toward m_iMaxFirstHits.
                                m_iHits++;

                                // Keeps 75% of the current velocity with the default, so the push
                                // is not simply added to earlier motion.
                                rb.velocity *= m_fKeepVelocityMul;

                                rb.AddForce(m_v3Direction * (m_fStrength) * m_fPlayerForceFactor * m_fFirstHitStrenghMul + m_v3Direction * fAirMagnification, ForceMode.Force);

                            }

                        }
                    } else {
                        // normal rigidbody
                        if(iLayerHit != (int)enumLayer.kite) {
                            // Unlike the player, every non-kite body gets this damped boost on
                            // each entry.
                            rb.velocity *= m_fKeepVelocityMul;

                            rb.AddForce(m_v3Direction * (m_fStrength) * m_fForceFactor * m_fFirstHitStrenghMul, ForceMode.Force);
                        }
                    }
                }
            }
        }
    }
}

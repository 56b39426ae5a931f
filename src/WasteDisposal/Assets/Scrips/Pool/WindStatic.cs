using UnityEngine;

/*
 * WindStatic
 * 
 * A static fan. Mesh or sprite or not visible.
 * The fan ables FADE IN, ON, FADE OUT and OFF is the default.
 * The fan blows rigidbodies in a short static (no movement) direction. (enter, stay)
 */
public class WindStatic : ReactOn
{
	private const float c_minOffsetV = 0.01f;
	private const float c_maxOffsetV = 0.05f;
    private const float c_fWindScale = 0.005f;
    private const float c_fDisableBrakeTime = 0.1f;

	// material animation as uv per velocity in WindBlow-class
	public bool m_bUpdateDirection = false;
    public bool m_bAnimate = false;
    public bool m_bStopingForce = false;

    private float m_fLastTimeChanged = 0f;
    private float m_fCurrentTime = 0f;
    public float m_fStrength;
    private int m_iHits = 0;

    /// <summary>
    /// Colour with all channels at zero, used to blank the material.
    /// </summary>
    private Color c_ColorBlack = new Color(0f, 0f, 0f, 0f);

    private ReactionData m_reactionData = new ReactionData();

	#region animate variables
	
	public bool m_bActive = true;
	
	public enum enumState
{
		FadIn = 0,
		On = 1,
		FadeOut = 2, 
		Off = 3
	}
	
	public enumState m_enumState = enumState.On;
	
    public float m_fTimeOn = 3f;
    public float m_fTimeOff = 3f;
    public float m_fTimeFade = 1f;
	
    public float m_fFadeBlowTime = 3f;
    public float m_fMaxBlowTime = 5f;

    public float m_fSecondHitsStrenghMul = 0.0075f;

	
	public Vector3 m_v3Direction = Vector3.zero; // Blow direction
	
	public float m_fForceFactor = 1f;
	
	// color = alpha = ratio
    private Color m_colorBox = Color.white;
    private Material m_matWindBlow;

	private Vector2 m_v2UVAnim = Vector2.zero;
	
	private bool m_bMoving = true;
	
	#endregion animate variables
	
	#region init + update animation

	public float fCurrentTime
    {
        get { return m_fCurrentTime; }
        set { m_fCurrentTime = value; }
    }

    /*
     * Awake
     * 
     * initializing the wind blow animation and material.
     * checking the values of times and types
     */
    public override void Awake() {
        base.Awake();

        m_v3Direction = transform.right;

		// material animation
		m_matWindBlow = gameObject.GetComponent<MeshRenderer>().material;

        // A fan that is Off or inactive starts hidden and pushes nothing.
        if(m_enumState == enumState.Off || !m_bActive) {
            renderer.enabled = false;
            m_bMoving = false;
            m_fForceFactor = 0f;
        }
		
  
        // Keeps the fade time above zero so fadeIn and fadeOut never divide by zero. The on and
        // off times are then held at least one fade long. For example, on 0.5 with fade 1 becomes
        // 1.
        if(m_fTimeFade <= 0f) {
			m_fTimeFade = 0.00001f;
		}
		
		if(m_fTimeOn < m_fTimeFade) {
			m_fTimeOn = m_fTimeFade;
		}
		
		if(m_fTimeOff < m_fTimeFade) {
			m_fTimeOff = m_fTimeFade;
		}

        m_reactionData.m_fValue = m_fForceFactor;
        setReactionValues(m_reactionData);
    }

    /*
     * Start
     * 
     * setting the animation with the strength value and deactivation.
     * reaction activation (switch)
     */
    void Start() {
        m_fLastTimeChanged = 0f;

        if(m_bStopingForce) {
            // Requires s_Player to be set before Start. A stopping fan reaches the max offset 0.05
            // at strength equal to max speed. Other fans need strength 3 × max speed.
            m_v2UVAnim = new Vector2(0f, Mathf.InverseLerp(0f, s_Player.m_fMaxSpeed, m_fStrength)*c_maxOffsetV);
		} else {
            float speed = Mathf.InverseLerp(0f, s_Player.m_fMaxSpeed*1.5f, m_fStrength/2);
            m_v2UVAnim = new Vector2(0f, speed * c_maxOffsetV);
        }

        if(!m_bActive) {
            enabled = false;
        }
    }

	/*
	 * animate
	 * 
	 * update the color and change the fade in and fade out velocity every n seconds.
	 */
    private void animate() {
        // The clock does not advance while the game is paused.
        if(Time.timeScale > 0) {
		m_fLastTimeChanged += Time.deltaTime;

		// switch current state
		switch(m_enumState) {
		case enumState.FadIn:
			// fade in color
			
			fadeIn();
			
			break;
		case enumState.On:

			// wait till off
			if(m_bAnimate) {
				// Fade-out starts one fade before TimeOn, so on 3 and fade 1 fades from 2 s to 3
				// s.
				if(m_fLastTimeChanged > m_fTimeOn - m_fTimeFade) {
					startFadeOut();
					
				}
			}
			break;
		case enumState.FadeOut:
			// color goes to black
			fadeOut();
			
			break;
		case enumState.Off:
			// wait till next activation
			if(m_bAnimate) {
				if(m_fLastTimeChanged > m_fTimeOff) {
					startFadeIn();
					
				}
			}
			
			break;
		}
		
		// if direction changable
		if(m_bUpdateDirection) {
            m_v3Direction = transform.right;
        }

        m_reactionData.m_fValue = m_fForceFactor;
        }
    }
    #endregion animate

	#region ReactOn
    /*
     * default process method, if there is not connected with any button
     */
    protected override bool check() {
        animate();
        // Returns false after a fade-out completes, until the next fade-in.
        return m_bMoving;
    }

    #endregion ReactOn

    #region wind force

    /*
     * OnTriggerStay
     * 
     * Add the force to each rigid body.
     * The player has nothing special, just in case.
     */
    void OnTriggerStay(Collider _collider) {
        if(Time.timeScale == 0f) {
            return;
        }
        if( (c_flagBlowable & 1<<_collider.gameObject.layer) != 0) {

            Rigidbody rb = _collider.attachedRigidbody;
            // Needs s_Player even for non-player bodies, and a force factor above zero.
            if(rb != null && m_fForceFactor > 0f && s_Player != null) {
                if(m_bStopingForce && _collider.transform == s_Player.m_transPlayer) {
                    // player
                    s_Player.m_fResetReceivedStaticWindTime = c_fDisableBrakeTime;

                    Vector3 v3VelocityDirection = new Vector3(rb.velocity.x, 0f, rb.velocity.z).normalized;
                    // Player moving more than 45° off the blow direction: each further stay frame
                    // adds a larger velocity change. For example, strength 10 and factor 1 give 10
                    // × 4 × 0.0075 = 0.3 on the 4th frame.
                    if(Vector3.Angle(m_transThis.right, v3VelocityDirection) > 45f) {
                        if(rb.velocity.magnitude < s_Player.m_fMaxSpeed*2f) {
                            m_iHits++;
                            rb.AddForce(m_v3Direction * m_fStrength * m_fForceFactor * (float)m_iHits * m_fSecondHitsStrenghMul, ForceMode.VelocityChange);

                        }

                    } else {
                        if(rb.velocity.magnitude < s_Player.m_fMaxSpeed*1.5f) {
                            rb.AddForce(m_v3Direction * m_fStrength * m_fForceFactor, ForceMode.Force);
                        }
                    }
                } else if( _collider.transform == s_Player.m_transPlayer) {
                    // player
                    s_Player.m_fResetReceivedStaticWindTime = c_fDisableBrakeTime;

                    if(rb.velocity.magnitude < s_Player.m_fMaxSpeed*1.5f) {
                        rb.AddForce(m_v3Direction * m_fStrength * m_fForceFactor, ForceMode.Force);
                    }
                    
                } else {
                    // normal rigidbody
                    if(rb.velocity.magnitude < s_fMaxWindSpeed*1.5f) {
                        rb.AddForce(m_v3Direction * m_fStrength * m_fForceFactor, ForceMode.Force);
                    }

                }
            }
        }
    }

    /*
     * OnTriggerExit
     * 
     * forget the count of hit, if the player left the wind area
     */
    void OnTriggerExit(Collider _collider) {
        if( (c_flagBlowable & 1<<_collider.gameObject.layer) != 0) {
            Rigidbody rb = _collider.attachedRigidbody;
            if(rb != null && s_Player != null && _collider.transform == s_Player.m_transPlayer) {
                // The escalating hit count restarts when the player leaves.
                m_iHits = 0;
            }
        }
    }

    #endregion wind force

    #region state change

    /*
     * fadeIn
     * 
     * fade in of the alpha[0.0, 1.0]
     */
    void fadeIn() {
		// With fade 1 at t 0.25 the factor is 0.25. The same value is used for colour and alpha.
		m_fForceFactor = m_fLastTimeChanged / m_fTimeFade;
		
		m_colorBox = new Color(m_fForceFactor, m_fForceFactor, m_fForceFactor, m_fForceFactor);
        m_matWindBlow.color = m_colorBox;
		
		if(m_fLastTimeChanged > m_fTimeFade) {
			m_colorBox = Color.white;
			
			m_fForceFactor = 1f;
			
			m_enumState = enumState.On;
		}
	}
	
	/*
	 * fadeOut
	 * 
	 * fade out the alpha [1.0, 0.0]
	 */
	void fadeOut() {
		// The clock starts at TimeOn - TimeFade, so the factor starts at 1. With on 3 and fade 1,
		// t 2.5 gives 0.5, and the factor reaches 0 at TimeOn.
		m_fForceFactor = 1f - (m_fLastTimeChanged - m_fTimeOn + m_fTimeFade) / m_fTimeFade;
		
		m_colorBox = new Color(m_fForceFactor, m_fForceFactor, m_fForceFactor, m_fForceFactor);
        m_matWindBlow.color = m_colorBox;
		
		if(m_fLastTimeChanged > m_fTimeOn) {
			m_fForceFactor = 0f;

            m_matWindBlow.color = c_ColorBlack;

            renderer.enabled = false;
			
			// Restarting the clock makes the off time count from here.
			m_fLastTimeChanged = 0f;
			
			m_enumState = enumState.Off;
			
			m_bMoving = false;
		}
	}
	
	public void startFadeIn() {
		m_enumState = enumState.FadIn;
        m_matWindBlow.color = c_ColorBlack;
        renderer.enabled = true;
		m_fLastTimeChanged = 0f;
		
		m_bMoving = true;

        // Re-enables a fan that Start disabled because it was inactive.
        if(!enabled) {
            enabled = true;
        }
	}

    /*
     * switchFade
     * 
     * start fade out or fade in
     */
    public void switchFade(){
        // A fan still fading in counts as on and is faded out.
        if(m_enumState == enumState.On || m_enumState == enumState.FadIn) {
            startFadeOut();
        } else {
            startFadeIn();
        }
    }

    public void startFadeOut() {
        m_enumState = enumState.FadeOut;
        // Puts the clock at the start of the fade-out window, so fadeOut starts at factor 1 even
        // when called mid fade-in.
        m_fLastTimeChanged = (m_fTimeOn - m_fTimeFade);
    }
    #endregion state change


    #region material animation

    /*
     * animateUV
     * 
     * Mapping the texture with constant manner by direction in Update()
     */
    private void animateUV() {
	}
    #endregion material animation

}

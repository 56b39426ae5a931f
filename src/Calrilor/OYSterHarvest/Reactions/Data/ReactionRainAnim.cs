/*
 * Each react toggles a rain effect. Starting shows the renderer and resets height and scale, then
 * grows the object and fades the material in over m_fScaleTime. Stopping lowers the object toward
 * m_fTargetHeight and fades it out over m_fMoveTime, then hides the renderer and disables the
 * component. While enabled, Update also scrolls the texture offset every frame, and m_fCurrentTime
 * serves as the one clock for both phases, reset at each switch.
 */
using UnityEngine;

public class ReactionRainAnim : Reaction{

	public Material 	m_matAnim;
	public Renderer	m_renderAnim;

	public Vector2		v2Offset = Vector2.zero;
	public Vector3		m_v3Scale = Vector3.zero;

	public Transform 	m_transToScale;

	public float		m_fTargetHeight = -80f;             //target height 
	public float		m_fScaleTime = 1.0f;
	public float		m_fMoveTime = 1.0f;
    
    private Color 		m_color = new Color(0,0,0,0);     //the start color  (transparency)

	private float		m_fCurrentTime = 0;

	private Vector3		m_v3StartScale = Vector3.one;
	private Vector2 	v2StartOffset = Vector2.zero;	
	private float		m_fStartHeight = 0;

	private bool 		m_bActive = false;


	public override void Awake() 
	{
		base.Awake();

		// Renderer.material returns this renderer's own material instance, so the offset and color
		// changes stay local to it.
		m_matAnim = m_renderAnim.material;

		v2StartOffset = m_matAnim.mainTextureOffset;

		m_v3StartScale = m_transToScale.localScale;
		m_fStartHeight = m_transToScale.position.y;

		enabled = false;
	}

	public override void react() {
		if (!m_bActive) {
			m_bActive = true;
			StartRain();
		} else {
			m_bActive = false;
			StopRain();
		}	
	}
			
	private void StartRain() {
		if(!enabled)
			enabled = true;
		if(!m_renderAnim.enabled)
			m_renderAnim.enabled = true;

		m_transToScale.position = new Vector3(m_transToScale.position.x, m_fStartHeight, m_transToScale.position.z); 
		m_transToScale.localScale = m_v3StartScale;
		m_fCurrentTime = 0;
	}

	private void StopRain() {
		Debug.Log("StopRain");
		m_fCurrentTime = 0;
		m_bActive = false;
	}

	private void Update() {
		m_matAnim.mainTextureOffset += v2Offset * Time.deltaTime;

		if (m_bActive) {
			// Example: with m_fScaleTime 1 and deltaTime 0.25, the fraction goes 0.25, 0.5, 0.75,
			// 1. Growth then stops, but scrolling continues while the rain is active.
			if (m_fCurrentTime< m_fScaleTime) {
				m_fCurrentTime += Time.deltaTime;
				scale ();
			}
		} else {
			// StopRain reset the clock to 0, so the fade-out runs its full m_fMoveTime.
			if (m_fCurrentTime < m_fMoveTime) {
				m_fCurrentTime += Time.deltaTime;
				move ();
			} else {
				enabled = false;
				m_renderAnim.enabled = false;
			}
		}
	}
	
	private void scale() {
		m_transToScale.localScale = Vector3.Lerp( m_v3StartScale, m_v3Scale, m_fCurrentTime / m_fScaleTime );
        m_matAnim.color = Color.Lerp(m_color, Color.white, m_fCurrentTime / m_fScaleTime);
	}
	
	
	private void move() {
		m_transToScale.position = new Vector3(m_transToScale.position.x, Mathf.Lerp( m_fStartHeight, m_fTargetHeight, m_fCurrentTime / m_fMoveTime ), m_transToScale.position.z); 

        m_matAnim.color = Color.Lerp(Color.white, m_color, m_fCurrentTime / m_fMoveTime);
	}

	/// <summary>
	/// Puts the offset and color back to their start values on quit.
	/// </summary>
	private void OnApplicationQuit() {
		m_matAnim.mainTextureOffset = v2StartOffset;
        m_matAnim.color = Color.white;
	}

	/// <summary>
	/// Forces the inactive state. If the rain was already fading out, the renderer is hidden at
	/// once; if it was active, Update then runs the fade-out from time 0.
	/// </summary>
	public void Stop() {
		if (!m_bActive && enabled) {
			enabled = false;
			m_renderAnim.enabled = false;
		}

		m_bActive = false;
		m_fCurrentTime = 0;
	}
}

/*
 * Pushes the main camera when this object's screen position leaves a centred rectangle covering a
 * fraction of the screen, and lets the camera coast with decaying velocity otherwise. The
 * rectangle and screen centre are built in Start and rebuilt in LateUpdate when the resolution
 * changes. Moving in LateUpdate applies after the frame's Update calls. m_camToMove does the
 * projection, while the transform that moves comes from ActivateCorrectMainCamera.
 */
using UnityEngine;

public class MoveWithPlayer : GameMonoBehaviour {
	/// <summary>
	/// Fraction of the screen width inside which the object may move freely; 0.9 leaves a 5% margin
	/// on each side.
	/// </summary>
	public float m_fSizeOfScreenX = 0.9f;
	public float m_fSizeOfScreenY = 0.9f;
	/// <summary>
	/// Per-frame multiplier on the coasting velocity; at 0.9, ten frames leave about 35% of it.
	/// </summary>
	public float m_fCamKeepVelocity = 0.9f;
	public Camera m_camToMove;
	
	private int m_iScreenWidth;
	private int m_iScreenHeight;
	private Vector3 m_v3ScreenMiddlePoint;
	private Vector3 m_v3ScreenMiddlePointWorld;
	private Vector3 m_v3ThisOnScreenPos;
	private Rect m_rectScreen;
	private Rigidbody m_rigidBodyThis;
	
	private Vector3 m_v3CamVelocity = Vector3.zero;
	
	Transform m_transCam {
		get { return ActivateCorrectMainCamera.transCamMain; }
	}
	
	public override void Awake () {
		base.Awake ();
		
		if( m_transCam == null ) {
			Debug.Log( gameObject.name + " m_transCam not set" );
		}
		m_rigidBodyThis = rigidbody;
		if( m_rigidBodyThis == null ) {
			Debug.Log( gameObject.name + " has no rigidbody" );
		}
	}
	
	void Start () {
		m_iScreenWidth = Screen.width;
		m_iScreenHeight = Screen.height;
		
		m_rectScreen = createOnScreenRect( m_fSizeOfScreenX, m_fSizeOfScreenY );
		// Integer division; e.g. a width of 1281 gives a centre x of 640.
		m_v3ScreenMiddlePoint = new Vector3( m_iScreenWidth/2, m_iScreenHeight/2, 0.0f );
	}
	
	void LateUpdate () {
		if( m_iScreenWidth != Screen.width || m_iScreenHeight != Screen.height ) {
			m_iScreenWidth = Screen.width;
			m_iScreenHeight = Screen.height;
			m_rectScreen = createOnScreenRect( m_fSizeOfScreenX, m_fSizeOfScreenY );
			m_v3ScreenMiddlePoint = new Vector3( m_iScreenWidth/2, m_iScreenHeight/2, 0.0f );
		}
		
		moveCam();
	}
	
	Rect createOnScreenRect( float _fSizeOfScreenX, float _fSizeOfScreenY ) {
		// E.g. 1280x720 at 0.9 gives a 1152x648 rectangle at (64,36).
		int iWidth = Mathf.RoundToInt( m_iScreenWidth * _fSizeOfScreenX );
		int iHeight = Mathf.RoundToInt( m_iScreenHeight * _fSizeOfScreenY );
		int iPosx = (m_iScreenWidth - iWidth)/2;
		int iPosy = (m_iScreenHeight - iHeight)/2;
	
		return new Rect( iPosx, iPosy, iWidth, iHeight );
	}
	
	void moveCam() {
		//damped position with velocity
		m_v3ThisOnScreenPos = m_camToMove.WorldToScreenPoint( m_transThis.position );
		if( !m_rectScreen.Contains( new Vector2( m_v3ThisOnScreenPos.x, m_v3ThisOnScreenPos.y ) ) ) { //player is moving off screen
			m_v3ScreenMiddlePointWorld = m_camToMove.ScreenToWorldPoint( m_v3ScreenMiddlePoint );
			// Setting the centre to the object's height keeps the vertical component out of the
			// outward direction.
			m_v3ScreenMiddlePointWorld.y = m_transThis.position.y;
			m_v3ThisOnScreenPos.z = 0;
			Vector3 v3DirectionFromMiddle = (m_transThis.position - m_v3ScreenMiddlePointWorld).normalized;
			// Under 90 degrees the rigidbody moves away from the screen centre, so the camera
			// copies its velocity and holds the object at the rectangle edge.
			if( Vector3.Angle( m_rigidBodyThis.velocity, v3DirectionFromMiddle ) < 90 ) { //player is going back
				m_v3CamVelocity = m_rigidBodyThis.velocity;
				m_transCam.position += (m_rigidBodyThis.velocity * Time.deltaTime);
			}
			else { //player is again fast enough -> negative angle -> player is going in right direction
				m_v3CamVelocity *= m_fCamKeepVelocity;
				m_transCam.position += (m_v3CamVelocity * Time.deltaTime);
			}
		}
		else {
			m_v3CamVelocity *= m_fCamKeepVelocity;
			m_transCam.position += (m_v3CamVelocity * Time.deltaTime);
		}
	}
}

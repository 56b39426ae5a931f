using UnityEngine;

/// <summary>
/// Keeps this object inside m_rectMove and damps its velocity while it sits outside the central
/// screen rect. Only motion heading further from the screen centre is slowed; nothing pushes the
/// object back.
/// </summary>
public class KeepOnScreenCloud : GameMonoBehaviour 
{
	public float m_fSizeOfScreenX = 0.9f;   // size of rectangle that forces this transform to stay on screen compared to screen resolution 
	public float m_fSizeOfScreenY = 0.9f;   
	public float m_fVelocityKeep = 0.9f;

	private int m_iScreenWidth; // screen width
	private int m_iScreenHeight; //screen height
	private Vector3 m_v3ThisOnScreenPos; // position of this transform on screen
	private Rect m_rectKeepScreen; // rect of screen area in which this transform is kept
	private Rect m_rectMove; // area of the level this transform may move in
	private Rigidbody m_rigidBodyThis;
	
	public CalcCamMoveRect m_calcCamMoveRect;
	private float m_fStartHeight;
    private Camera m_camMain { get { return ActivateCorrectMainCamera.cameraMain; } }
    public override void Awake() 
	{
		base.Awake();
		// Recorded once. Every clamp in keepInMoveArea resets y to this height.
		m_fStartHeight = m_transThis.position.y;
	}

	void Start () 
	{
		if (m_calcCamMoveRect== null)
			Debug.LogError(gameObject.name + " m_calcCamMoveRect not set");
		m_rectMove = m_calcCamMoveRect.m_rectMove;
		m_iScreenWidth = Screen.width; // get screen width
		m_iScreenHeight = Screen.height; // get screen height
		m_rectKeepScreen = createOnScreenRect (m_fSizeOfScreenX, m_fSizeOfScreenY); // rect of screen area wit a size in accordance to args percentually to screen size
		m_rigidBodyThis = rigidbody;
		if (m_rigidBodyThis == null)
			Debug.Log(gameObject.name + " has no rigidbody");
	}

	private Rect createOnScreenRect(float _fSizeOfScreenX, float _fSizeOfScreenY) // create the rect for onScreen check function, with values _fSizeOfScreenX etc. in percentage values
	{ // e.g. if you want rect with 75% of the size of camera, then _fSizeOfScreenX = _fSizeOfScreenY = 0.75f
		int width = Mathf.RoundToInt (m_iScreenWidth * _fSizeOfScreenX); // create for x axis
		int height = Mathf.RoundToInt (m_iScreenHeight * _fSizeOfScreenY); // and y axis
		
		// Centres the rect. For 1920x1080 at 0.9: width 1728, height 972, x = 96, y = 54.
		int x = (m_iScreenWidth - width) / 2; // finds min x vector to create screen, insures middle point is on screen middle
		int y = (m_iScreenHeight - height) / 2; // finds min y vector to create screen, insures middle point is on screen middle
		
		return new Rect (x, y, width, height); // new screen rect
	}

	void Update () 
	{
		// Clamping runs first, so the screen position below is taken from the clamped world
		// position.
		keepInMoveArea ();
		m_v3ThisOnScreenPos = m_camMain.WorldToScreenPoint(m_transThis.position); // get the screen position of target
		if(m_v3ThisOnScreenPos.x < m_rectKeepScreen.xMin || m_v3ThisOnScreenPos.x > m_rectKeepScreen.xMax) // if target is outside of screen rect, move target back to screen
		{
			moveBackToScreenX();
		}
		if(m_v3ThisOnScreenPos.y < m_rectKeepScreen.yMin || m_v3ThisOnScreenPos.y > m_rectKeepScreen.yMax) // if target is outside of screen rect, move target back to screen
		{
			moveBackToScreenY();
		}
	}

	private void moveBackToScreenX()
	{ // move target back to screen
		// Only a velocity pointing away from the centre is scaled. With m_fVelocityKeep 0.9 it
		// loses 10% each frame the object stays outside. A point exactly on the centre line
		// matches neither branch.
		if (m_v3ThisOnScreenPos.x < m_iScreenWidth * 0.5f ) // move right
		{  
			if(m_rigidBodyThis.velocity.x < 0)
			{
				m_rigidBodyThis.velocity = new Vector3 (m_rigidBodyThis.velocity.x * m_fVelocityKeep, m_rigidBodyThis.velocity.y, m_rigidBodyThis.velocity.z * m_fVelocityKeep);  
			}
		}
		else if(m_v3ThisOnScreenPos.x > m_iScreenWidth * 0.5f ) // move left
		{ 
			if(m_rigidBodyThis.velocity.x > 0)
			{
				m_rigidBodyThis.velocity = new Vector3 (m_rigidBodyThis.velocity.x * m_fVelocityKeep, m_rigidBodyThis.velocity.y, m_rigidBodyThis.velocity.z * m_fVelocityKeep);  
			}
		}
	}

	private void moveBackToScreenY()
	{
		// Screen y is answered with world z velocity. Both x and z are scaled and y is kept.
		if (m_v3ThisOnScreenPos.y < m_iScreenHeight * 0.5f ) // too close
		{  
			if(m_rigidBodyThis.velocity.z < 0)
			{
				m_rigidBodyThis.velocity = new Vector3 (m_rigidBodyThis.velocity.x * m_fVelocityKeep, m_rigidBodyThis.velocity.y, m_rigidBodyThis.velocity.z * m_fVelocityKeep);  
			}
		}
		else if(m_v3ThisOnScreenPos.y > m_iScreenHeight * 0.5f ) // too close
		{  
			if(m_rigidBodyThis.velocity.z > 0)
			{
				m_rigidBodyThis.velocity = new Vector3 (m_rigidBodyThis.velocity.x * m_fVelocityKeep, m_rigidBodyThis.velocity.y, m_rigidBodyThis.velocity.z * m_fVelocityKeep);  
			}
		}
	}
	/// <summary>
	/// The x range of m_rectMove bounds world x, and its y range bounds world z. Any correction on
	/// either axis also snaps y back to m_fStartHeight.
	/// </summary>
	private void keepInMoveArea()
	{
		if (m_transThis.position.x < m_rectMove.xMin) // prevent from reaching an area outside level field
			{
			m_transThis.position = new Vector3 (m_rectMove.xMin, m_fStartHeight, m_transThis.position.z);
			}
		else if (m_transThis.position.x > m_rectMove.xMax) // prevent from reaching an area outside level field
			{
			m_transThis.position = new Vector3 (m_rectMove.xMax, m_fStartHeight, m_transThis.position.z);
			}
		
				if(m_transThis.position.z > m_rectMove.yMax) // prevent from reaching an area outside level field
				{
						m_transThis.position = new Vector3 (m_transThis.position.x, m_fStartHeight, m_rectMove.yMax);
				}
				else if (m_transThis.position.z < m_rectMove.yMin) // prevent from reaching an area outside level field
				{
						m_transThis.position = new Vector3 (m_transThis.position.x, m_fStartHeight, m_rectMove.yMin);
				}
	}
}

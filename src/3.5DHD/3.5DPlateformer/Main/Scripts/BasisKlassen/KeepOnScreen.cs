using UnityEngine;

/// <summary>
/// Moves the camera towards a look-ahead point while it has room inside m_rectCam. Once the camera
/// is at the border, it overwrites the target's velocity to push the target back inward. It also
/// drives the field of view.
/// </summary>
public class KeepOnScreen : GameMonoBehaviour 
{
	public float m_fSizeOfScreenX = 0.9f;   // size of rectangle that forces this transform to stay on screen compared to screen resolution 
	public float m_fSizeOfScreenY = 0.9f; 
	public float m_fSizeOfScreenScrollX = 0.5f;
	public float m_fSizeOfScreenScrollY = 0.5f;
	public float m_fSizeOfScreenScroll = 50f;   // size of screen in which camera stay's where it was
	public float m_fIntensity = 0.1f;  // to what intensity the velocity of the transform changes, when transform gets to edge of screen 
	public float m_fCamSpeed = 2f;  // how fast the camera moves, to get an transfrom on screen 
	public float m_fCamSpeedExp = 1.2f;
	public  float m_fCamSpeedIgnore = 0.1f;
	public float m_fCamForward = 30f;   // how much the camera should look around
	public float m_fCamZoomSpeed = 2f;
	public Vector2 m_v2CamStartZoomScale = Vector2.one;
	public AnimationCurve m_acCamStartZoom;
	private float m_fCamStartZoomTime;
	public float m_fCamZoomOutFOV = 80f;
	private float m_fCamZoomInFOV;
	private bool m_bZoom;
	public bool bZoom
	{
		get { return m_bZoom;}
		set
		{
			m_bZoom = value;
		}
	}

	private int m_iScreenWidth; // screen width
	private int m_iScreenHeight; //screen height
	private Vector3 m_v3ScreenMiddlePoint; // middle point of screen
	private Vector3 m_v3ScreenMiddlePointWorld; // middle point of screen
	private Vector3 m_v3ThisOnScreenPos; // position of this transform on screen
	private Rect m_rectKeepScreen; // rect of screen area in which target stays without influencing camera, the camera moves if target is outside of this rect 
	private Rect m_rectCam; // area of the level the camera may move in
	private Vector3 m_v3DesiredCamPos = Vector3.zero; 
	private Rigidbody m_rigidBodyThis;
	
	public CalcCamMoveRect m_alcCamMoveRect;
	private Camera m_camMain {get { return ActivateCorrectMainCamera.cameraMain; } }
    private Transform m_transCam { get { return ActivateCorrectMainCamera.transCamMain; } }
    public override void Awake() 
	{
		base.Awake();
		// Only x and z of the desired position are ever set, so moveCam also pulls camera height
		// towards 0.
		m_v3DesiredCamPos.y = 0f;
	}

	void Start () 
	{
		if (m_alcCamMoveRect == null)
			Debug.LogError(gameObject.name + " m_alcCamMoveRect not set");
		m_rectCam = m_alcCamMoveRect.m_rectCam;
		m_fCamZoomInFOV = m_camMain.fieldOfView;
		m_iScreenWidth = 1920;
		m_iScreenHeight = 1080;
		// Sizes come from the camera's pixel rect, so the keep rect and middle point follow the
		// viewport rather than the window.
		m_iScreenWidth = (int) (ActivateCorrectMainCamera.cameraMain.pixelWidth);
		m_iScreenHeight = (int) (ActivateCorrectMainCamera.cameraMain.pixelHeight);
		m_rectKeepScreen = createOnScreenRect (m_fSizeOfScreenX, m_fSizeOfScreenY); // rect of screen area wit a size in accordance to args percentually to screen size
		// Integer division: a width of 1921 gives 960.
		m_v3ScreenMiddlePoint = new Vector3 (m_iScreenWidth/2, m_iScreenHeight/2, 0); // vector of the middle point of screen
		m_rigidBodyThis = rigidbody;
		if (m_rigidBodyThis == null)
			Debug.Log(gameObject.name + " has no rigidbody");
	}

	private Rect createOnScreenRect(float _fSizeOfScreenX, float _fSizeOfScreenY) // create the rect for onScreen check function, with values _fSizeOfScreenX etc. in percentage values
	{ // e.g. if you want rect with 75% of the size of camera, then _fSizeOfScreenX = _fSizeOfScreenY = 0.75f
		int width = Mathf.RoundToInt (m_iScreenWidth * _fSizeOfScreenX); // create for x axis
		int height = Mathf.RoundToInt (m_iScreenHeight * _fSizeOfScreenY); // and y axis

		int x = (m_iScreenWidth - width) / 2; // finds min x vector to create screen, insures middle point is on screen middle
		int y = (m_iScreenHeight - height) / 2; // finds min y vector to create screen, insures middle point is on screen middle

		return new Rect (x, y, width, height); // new screen rect
	}

	void LateUpdate () 
	{	
		m_v3ThisOnScreenPos = m_camMain.WorldToScreenPoint(m_transThis.position); // get the screen position of target
		m_v3ScreenMiddlePointWorld = m_camMain.ScreenToWorldPoint(m_v3ScreenMiddlePoint); // get the world screen position of the camera
		// The start zoom runs once over m_v2CamStartZoomScale.x seconds. Pinning the time at that
		// limit keeps the curve from restarting after bZoom turns false again.
		if (bZoom || m_fCamStartZoomTime >= m_v2CamStartZoomScale.x )
		{
			m_fCamStartZoomTime = m_v2CamStartZoomScale.x;
			float l_fTargetZoom = (bZoom)? m_fCamZoomOutFOV : m_fCamZoomInFOV;
			// Step = |diff|^exp * sign * dt * speed. A 20 degree gap with exp 1.2, speed 2 and dt
			// 0.02 gives 36.4 * 0.04 ≈ 1.46 degrees.
			m_camMain.fieldOfView += Mathf.Pow(Mathf.Abs(l_fTargetZoom - m_camMain.fieldOfView), m_fCamSpeedExp) *
				Mathf.Sign(l_fTargetZoom - m_camMain.fieldOfView) * Time.deltaTime* m_fCamZoomSpeed;
		}
		else
		{
			m_fCamStartZoomTime = Mathf.Clamp (m_fCamStartZoomTime + Time.deltaTime, 0f, m_v2CamStartZoomScale.x);
			// The curve is sampled on 0..1. A value of 0 gives the zoom-in FOV and 1 gives
			// m_v2CamStartZoomScale.y.
			m_camMain.fieldOfView = m_acCamStartZoom.Evaluate(m_fCamStartZoomTime/m_v2CamStartZoomScale.x)  
				* (m_v2CamStartZoomScale.y - m_fCamZoomInFOV) + m_fCamZoomInFOV;
		}
		// Pixel dead zone: within 50 px of the middle neither the camera target nor the velocity
		// changes. The Vector2 conversion drops the screen depth.
		if (Vector2.Distance(m_v3ThisOnScreenPos, m_v3ScreenMiddlePoint) > m_fSizeOfScreenScroll ) // if target is too close to middle point, ignore	 
		{
			// The 0.001 margin makes a camera clamped exactly on the border count as unable to
			// move that way.
			if(((m_transCam.position.x > m_rectCam.xMin + 0.001f) && (m_v3ThisOnScreenPos.x < m_rectKeepScreen.xMax)) ||
				((m_transCam.position.x < m_rectCam.xMax - 0.001f) && (m_v3ThisOnScreenPos.x > m_rectKeepScreen.xMin )))
			{// if target gets close to a screen border as specified in m_rectKeepScreen, the camera follows it
				setDesiredCamPosX(); // set desired position of camera
			}
			// if not move target back to screen
			else if(m_v3ThisOnScreenPos.x < m_rectKeepScreen.xMin || m_v3ThisOnScreenPos.x > m_rectKeepScreen.xMax) // if target is outside of screen rect, move target back to screen
			{
				moveBackToScreenX();
			}

            // Screen y corresponds to camera z.
            if ((m_transCam.position.z > m_rectCam.yMax + 0.001f && m_v3ThisOnScreenPos.y < m_rectKeepScreen.yMax) ||
				(m_transCam.position.z < m_rectCam.yMin - 0.001f && m_v3ThisOnScreenPos.y > m_rectKeepScreen.yMin ) )
			{// if target gets close to a screen border as specified in m_rectKeepScreen, the camera follows it
				setDesiredCamPosY(); // set desired position of camera
			}
			// if not move target back to screen
			else if(m_v3ThisOnScreenPos.y < m_rectKeepScreen.yMin || m_v3ThisOnScreenPos.y > m_rectKeepScreen.yMax) // if target is outside of screen rect, move target back to screen
			{
				moveBackToScreenY();
			}
		}
		moveCam ();
	}

	private void moveBackToScreenX()
	{ // move target back to screen
		// With 1920 width at 0.9 (xMax 1824) and target x 50, the factor is |50 - 960 + 96| / 960
		// ≈ 0.848. The force is then 0.1 * 0.848^0.1 ≈ 0.098.
		float l_fPosFactor = Mathf.Abs ((m_v3ThisOnScreenPos.x - m_v3ScreenMiddlePoint.x + (m_iScreenWidth - m_rectKeepScreen.xMax))/ m_iScreenWidth * 2);
		if (m_v3ThisOnScreenPos.x < m_iScreenWidth * 0.5f ) // move right
		{
			float l_fForce = m_fIntensity * Mathf.Pow (l_fPosFactor, m_fIntensity);

			// Replaces the x velocity rather than adding to it.
			m_rigidBodyThis.velocity = new Vector3 (l_fForce, m_rigidBodyThis.velocity.y, m_rigidBodyThis.velocity.z);
		}
		else if(m_v3ThisOnScreenPos.x > m_iScreenWidth * 0.5f ) // move left
		{
			float l_fForce = -(m_fIntensity * Mathf.Pow (l_fPosFactor, m_fIntensity));	
			m_rigidBodyThis.velocity = new Vector3 (l_fForce, m_rigidBodyThis.velocity.y, m_rigidBodyThis.velocity.z);
		}
	}

	private void moveBackToScreenY()
	{
		float l_fPosFactor = Mathf.Abs ((m_v3ThisOnScreenPos.y - m_v3ScreenMiddlePoint.y + (m_iScreenHeight - m_rectKeepScreen.yMax))/ m_iScreenHeight * 2);
		if (m_v3ThisOnScreenPos.y < m_iScreenHeight * 0.5f ) // too close
		{
			float l_fForce = m_fIntensity * Mathf.Pow (l_fPosFactor, m_fIntensity);
			m_rigidBodyThis.velocity = new Vector3 (m_rigidBodyThis.velocity.x, m_rigidBodyThis.velocity.y, l_fForce);
		}
		else if(m_v3ThisOnScreenPos.y > m_iScreenHeight * 0.5f ) // too close
		{
			float l_fForce = -(m_fIntensity * Mathf.Pow (l_fPosFactor, m_fIntensity));
			m_rigidBodyThis.velocity = new Vector3 (m_rigidBodyThis.velocity.x, m_rigidBodyThis.velocity.y, l_fForce);
		}
	}

	private void setDesiredCamPosX()
	{ // with every forward tick we look more ahead
		m_v3DesiredCamPos.x = m_transThis.position.x;
		// Look-ahead: a velocity of 0.2 with m_fCamForward 30 puts the camera target 6 units
		// ahead.
		m_v3DesiredCamPos.x += m_rigidBodyThis.velocity.x * m_fCamForward;
	}

	private void setDesiredCamPosY()
	{ // with every forward tick we look more ahead
		m_v3DesiredCamPos.z = m_transThis.position.z;
		m_v3DesiredCamPos.z += m_rigidBodyThis.velocity.z * m_fCamForward;
	}

	private void moveCam()
	{ // move to desired camera position, slowly
		// Step = dist^exp * dir * dt * speed. A distance of 10 with exp 1.2, speed 2 and dt 0.02
		// moves about 0.63 units. The desired position starts at the origin until one of the
		// setters runs.
		Vector3 l_v3Move = Mathf.Pow (Vector3.Distance(m_v3DesiredCamPos, m_transCam.position), m_fCamSpeedExp) // this allows it to go fast, if very distant from desired pos -> used for start
						* (m_v3DesiredCamPos - m_transCam.position).normalized * Time.deltaTime * m_fCamSpeed;
		m_transCam.position += l_v3Move;
		
		// Clamping follows the move, so the camera never ends a frame outside m_rectCam on x.
		if (m_transCam.position.x < m_rectCam.xMin) // prevent from reaching an area outside level field
		{
			m_transCam.position = new Vector3 (m_rectCam.xMin, m_transCam.position.y, m_transCam.position.z);
		}
		else if (m_transCam.position.x > m_rectCam.xMax) // prevent from reaching an area outside level field
		{
			m_transCam.position = new Vector3 (m_rectCam.xMax, m_transCam.position.y , m_transCam.position.z);
		}
		
		// The z clamp uses the rect's y values: z below yMax is set to yMax, otherwise z above
		// yMin is set to yMin.
		if(m_transCam.position.z < m_rectCam.yMax) // prevent from reaching an area outside level field
		{
			m_transCam.position = new Vector3 (m_transCam.position.x , m_transCam.position.y, m_rectCam.yMax);
		}
		else if (m_transCam.position.z > m_rectCam.yMin) // prevent from reaching an area outside level field
		{
			m_transCam.position = new Vector3 (m_transCam.position.x , m_transCam.position.y, m_rectCam.yMin);
		}
	}
}

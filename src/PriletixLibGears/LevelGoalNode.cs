/*
 * Marks a level goal with an on-screen pointer. Awake spawns the pointer prefab as a child and
 * fills a static slot. Each Update projects this node and the player into the gamepad camera's
 * viewport: on screen, the pointer sits over the node; off screen, it is placed where the line
 * from the player to the goal leaves the screen. The resulting Location, the visibility mode,
 * bActive and the shared global flag decide bVisible. Changes to bVisible start alpha fades and
 * fire the Reaction arrays, and disabling while visible waits for the fade-out before
 * deactivating.
 */
using UnityEngine;

public class LevelGoalNode : GameMonoBehaviour {
	
	public enum VisibilityMode {
		AlwaysVisible,
		HideInsideScreen,
		HideInsideNearScreen,
		HideOutsideScreen,
		HideOutsideNearScreen,
	};
	
	public enum Location {
		OutsideScreen,
		InsideNearScreen,
		InsideScreen,
	};
	
	private enum FadeState {
		In,
		None,
		Out,
		OutToDisabled,
	};
	
	/// <summary>
	/// Empty arrays by default let the foreach loops run without null checks.
	/// </summary>
	public Reaction[] m_arReactionsOnShow = new Reaction[0];
	public Reaction[] m_arReactionsOnHide = new Reaction[0];
	
	public Reaction[] m_arReactionsOnEnable = new Reaction[0];
	public Reaction[] m_arReactionsOnDisable = new Reaction[0];
	
	/// <summary>
	/// This flag is shared by all nodes. While it is false every node hides, and
	/// LevelGoalNodeController sets it.
	/// </summary>
	public static bool s_bGlobalActive = false;
	
	private FadeState m_fadeStateCurrent;
	/// <summary>
	/// Pointer alpha, kept between 0 and 1 by Update.
	/// </summary>
	private float m_fCurrentFadeTime;
		
	public VisibilityMode m_visibilityMode;
	
	public float m_fFadeTime;
	public float m_fZUIPos;
	public Camera m_camOverride;
	public GameObject m_goPointerPrefab;
	public Transform m_transPointerAnchor;
	public Vector2 m_v2InitialPointerRotation;
	public float m_fPointerToNodeDistance;
	public float m_fNearScreenDistance;
	public bool m_bActiveOnStart;
	public bool m_bIsGoal;
	public bool m_bIsStaticGoal;
	/// <summary>
	/// When set, the bActive getter reports that node's state, but the setter still writes this
	/// node's own field.
	/// </summary>
	public LevelGoalNode m_levelGoalNodeOverrideActive;
	
	private LevelGoalPointer m_levelGoalPointer;
	private Transform m_transPointer;
	private GameObject m_goPointer;
	private Transform m_transPlayer;
	private GameObject m_goThis;
	
	/// <summary>
	/// Each Awake with m_bIsGoal or m_bIsStaticGoal overwrites its slot, so the last such node to
	/// wake is the one referenced.
	/// </summary>
	public static LevelGoalNode s_levelGoalNode;
	public static LevelGoalNode s_levelGoalNodeStatic;
	
	private bool m_bActive;
	/// <summary>
	/// Null means never set. The first assignment, even false, therefore counts as a change and
	/// fires onShow or onHide.
	/// </summary>
	private bool? m_bVisible;
	
	private Location m_location;
	
	public Transform transPointer {
		get {
			return m_transPointer;
		}
	}
	
	private Camera m_camera {
		get {
			return ActivateCorrectMainCamera.instance.camGamepadCamera;
		}
	}
	
	public Camera cameraPointer {
		get {
			return m_cameraUI;
		}
	}
	
	private Camera m_cameraUI {
		get {
			// The minimap camera is used when UICamera has no main camera.
			Camera cam = UICamera.mainCamera;
			if(cam == null) {
				return ActivateCorrectMainCamera.instance.camMinimapCamera;				
			}
			return cam;
		}
	}
	
	private void onShow() {
		foreach(Reaction reaction in m_arReactionsOnShow)
			reaction.react();
	}
	
	private void onHide() {
		foreach(Reaction reaction in m_arReactionsOnHide)
			reaction.react();
	}
	
	private void onEnable() {
		foreach(Reaction reaction in m_arReactionsOnEnable)
			reaction.react();
	}
	
	private void onDisable() {
		foreach(Reaction reaction in m_arReactionsOnDisable)
			reaction.react();
	}
	
	public bool bActive {
		get {
			if(m_levelGoalNodeOverrideActive == null) {
				return m_bActive;
			} else {
				return m_levelGoalNodeOverrideActive.bActive;
			}
		}
		set {
			if(m_bActive != value) {
				if(value) {
					// A fade-in starts here only if the node is already visible; otherwise the
					// next location update decides.
					if(bVisible) {
						m_fadeStateCurrent = FadeState.In;
						onShow();
					}
					m_goPointer.SetActive(true);
					m_goThis.SetActive(true);
					onEnable();
				} else {
					// When visible, the objects stay active until Update finishes the
					// OutToDisabled fade. When hidden, they are deactivated at once.
					if(bVisible) {
						onHide();
						m_fadeStateCurrent = FadeState.OutToDisabled;
						// The field is written directly so the bVisible setter does not replace
						// OutToDisabled with Out.
						m_bVisible = false;
					} else {
						m_goPointer.SetActive(false);
						m_goThis.SetActive(false);
					}
					onDisable();
				}
				m_bActive = value;
			}
		}
	}
	
	public bool bVisible {
		get {
			return m_bVisible == true;
		}
		set {
			if(m_bVisible != value) {
				if(value) {
					m_fadeStateCurrent = FadeState.In;
					onShow();
				} else {
					m_fadeStateCurrent = FadeState.Out;
					onHide();
				}
				m_bVisible = value;
			}
		}
	}
	
	public Location location {
		get {
			return m_location;
		}
		set {
			// By the branches below, HideOutsideScreen shows only inside the screen,
			// HideInsideNearScreen only outside it, HideInsideScreen near and outside, and
			// HideOutsideNearScreen inside and near.
			if(!bActive || !s_bGlobalActive) {
				bVisible = false;
			} else if(value == Location.InsideScreen) {
				bVisible = m_visibilityMode == VisibilityMode.AlwaysVisible || 
						   m_visibilityMode == VisibilityMode.HideOutsideScreen || 
						   m_visibilityMode == VisibilityMode.HideOutsideNearScreen;
			} else if(value == Location.InsideNearScreen) {
				bVisible = m_visibilityMode != VisibilityMode.HideInsideNearScreen &&
						   m_visibilityMode != VisibilityMode.HideOutsideScreen;
				
			} else {
				bVisible = m_visibilityMode != VisibilityMode.HideOutsideNearScreen &&
						   m_visibilityMode != VisibilityMode.HideOutsideScreen;
			}
			
			m_location = value;
		}
	}
	
	public Vector2 v2PointerPosition {
		set {
			// The gamepad camera's viewport point becomes screen pixels, then a world point for
			// the UI camera at depth m_fZUIPos. The anchor follows the pointer.
			m_transPointer.position = m_cameraUI.ScreenToWorldPoint(m_camera.ViewportToScreenPoint(new Vector3(value.x, value.y, m_fZUIPos)));
			m_transPointerAnchor.position = m_transPointer.position;
		}
	}
	
	public Vector2 v2PointerDirection {
		set {
			// Viewport x maps to world x and viewport y to world z for the look rotation, with a
			// 270° tilt about X.
			m_levelGoalPointer.setRotation(Quaternion.Euler(270, 0, 0), Quaternion.LookRotation(new Vector3(value.x, 0, value.y)));					
			// m_goPointer's transform is m_transPointer, so this shifts the pointer from the spot
			// v2PointerPosition just set, back toward the player by m_fPointerToNodeDistance in
			// viewport units. updateLocation sets the position first, so the shift happens once
			// per update.
			m_transPointer.position = m_cameraUI.ViewportToWorldPoint(m_cameraUI.WorldToViewportPoint(m_goPointer.transform.position) - (Vector3)value * m_fPointerToNodeDistance);
			m_transPointerAnchor.rotation = m_transPointer.rotation;
			m_transPointerAnchor.position = m_transPointer.position;
		}
	}
	
	public void playParticleSystem() {
		// Location is refreshed first so bVisible reflects the current view.
		updateLocation();
		if(bVisible) {
			// Stopping, simulating a tiny step and playing again restarts the effect even if it is
			// already running.
			m_levelGoalPointer.m_particleSystem.Stop();
			m_levelGoalPointer.m_particleSystem.Simulate(0.005f);
			m_levelGoalPointer.m_particleSystem.Play();
		}
	}
	
	public override void Awake() {
		
		base.Awake();
		
		m_goThis = this.gameObject;
		
		// s_Player must already be set when this Awake runs.
		m_transPlayer = s_Player.transform;
		
		m_goPointer = (GameObject)GameObject.Instantiate(m_goPointerPrefab);
		m_transPointer = m_goPointer.transform;
		m_transPointer.parent = m_transThis;
		
		m_goPointer.SetLayerRecursive(30);
		
		m_transPointer.localScale = new Vector3(0.03f, 0.03f, 0.03f);
		
		m_levelGoalPointer = m_goPointer.GetComponent<LevelGoalPointer>();
		
		// The initial state is applied directly, with no fade and no reactions.
		m_goPointer.SetActive(m_bActiveOnStart);
		m_goThis.SetActive(m_bActiveOnStart);
		m_bActive = m_bActiveOnStart;
		
		if(m_bIsGoal) {
			s_levelGoalNode = this;
		} else if(m_bIsStaticGoal) {
			s_levelGoalNodeStatic = this;
		}
		
		updateLocation();
	}
	
	void Update () {
		//aktive Node updaten
		
		bVisible = bVisible && bActive && s_bGlobalActive;
		
		if(m_fadeStateCurrent == FadeState.In) {
			// With m_fFadeTime 0.5 at 60 fps, each frame adds about 1/30, so the fade takes about
			// 15 frames. A fade time of 0 jumps straight to full alpha.
			if(m_fFadeTime != 0) {
				m_fCurrentFadeTime += Time.deltaTime / m_fFadeTime;
			} else {
				m_fCurrentFadeTime = 1f;
			}
			if(m_fCurrentFadeTime >= 1) {
				m_fadeStateCurrent = FadeState.None;
				m_fCurrentFadeTime = 1;
			}
			m_levelGoalPointer.fAlpha = m_fCurrentFadeTime;
		} else if(m_fadeStateCurrent == FadeState.Out || m_fadeStateCurrent == FadeState.OutToDisabled) {
			if(m_fFadeTime != 0) {
				m_fCurrentFadeTime -= Time.deltaTime / m_fFadeTime;
			} else {
				m_fCurrentFadeTime = 0f;
			}
			if(m_fCurrentFadeTime <= 0) {
				// Only OutToDisabled deactivates the objects, after which this Update no longer
				// runs.
				if(m_fadeStateCurrent == FadeState.OutToDisabled) {
					m_goPointer.SetActive(false);
					m_goThis.SetActive(false);
				}
				m_fadeStateCurrent = FadeState.None;
				m_fCurrentFadeTime = 0;
			}
			m_levelGoalPointer.fAlpha = m_fCurrentFadeTime;
		}
		// Refreshing the location every frame can change bVisible again before the next fade step.
		updateLocation();
	}
	
	private void updateLocation() {
		Vector3 v3LevelGoalViewportPos = m_camera.WorldToViewportPoint(m_transThis.position);
		Vector3 v3PointerSourceViewportPos = m_camera.WorldToViewportPoint(m_transPlayer.position);
			
		// The node counts as on screen when its viewport x and y both lie within 0 to 1.
		if(v3LevelGoalViewportPos.x < 0 || v3LevelGoalViewportPos.x > 1 || v3LevelGoalViewportPos.y < 0 || v3LevelGoalViewportPos.y > 1) {
			var v3ScreenBorderPoint = doOutsideScreenTransition(v3PointerSourceViewportPos, v3LevelGoalViewportPos);
			doRotation(v3PointerSourceViewportPos, v3LevelGoalViewportPos);
			
			// This compares squared world distances between the node and the border point's world
			// position, which avoids a square root.
			if((m_transThis.position - m_camera.ViewportToWorldPoint(v3ScreenBorderPoint)).sqrMagnitude < m_fNearScreenDistance * m_fNearScreenDistance) {
				location = Location.InsideNearScreen;
			} else {
				location = Location.OutsideScreen;
			}
			
		} else {
			v2PointerPosition = v3LevelGoalViewportPos;
			doRotation(v3PointerSourceViewportPos, v3LevelGoalViewportPos);
			location = Location.InsideScreen;
		}		
	}
	
	/// <summary>
	/// Casts a ray from the player's viewport position toward the goal and finds its parameter at
	/// x=0, x=1, y=0 and y=1. It accepts the first non-negative hit whose other coordinate lies
	/// strictly inside 0 to 1. For player (0.5,0.5) and goal (1.5,0.5): fXMin is -0.5 and is
	/// rejected, fXMax is 0.5, and the border point is (1,0.5).
	/// </summary>
	private Vector3 doOutsideScreenTransition(Vector3 _v3PointerSourceViewportPos, Vector3 _v3LevelGoalViewportPos) {
		var v3ScreenBorderPoint = Vector3.zero;
		var v2Direction = ((Vector2)_v3LevelGoalViewportPos - (Vector2)_v3PointerSourceViewportPos).normalized;
					
		var fXMin = (-_v3PointerSourceViewportPos.x) / v2Direction.x;
		var fXMax = (1 - _v3PointerSourceViewportPos.x) / v2Direction.x;
		
		var fYMin = (-_v3PointerSourceViewportPos.y) / v2Direction.y;
		var fYMax = (1 - _v3PointerSourceViewportPos.y) / v2Direction.y;
		
		var fXMinY = _v3PointerSourceViewportPos.y + fXMin * v2Direction.y;
		
		// A zero direction component makes these parameters infinite and the crossing coordinate
		// NaN or infinite. The comparisons then fail and the next edge is tried.
		if(fXMin >= 0 && 0 < fXMinY && fXMinY < 1) {
			v3ScreenBorderPoint = _v3PointerSourceViewportPos + fXMin * (Vector3)v2Direction;
			v2PointerPosition = v3ScreenBorderPoint;
			return v3ScreenBorderPoint;
		}
		
		var fXMaxY = _v3PointerSourceViewportPos.y + fXMax * v2Direction.y;
		
		if(fXMax >= 0 && 0 < fXMaxY && fXMaxY < 1) {
			v3ScreenBorderPoint = _v3PointerSourceViewportPos + fXMax * (Vector3)v2Direction;
			v2PointerPosition = v3ScreenBorderPoint;
			return v3ScreenBorderPoint;
		}
		
		var fYMinX = _v3PointerSourceViewportPos.x + fYMin * v2Direction.x;
		
		if(fYMin >= 0 && 0 < fYMinX && fYMinX < 1) {
			v3ScreenBorderPoint = _v3PointerSourceViewportPos + fYMin * (Vector3)v2Direction;
			v2PointerPosition = v3ScreenBorderPoint;
			return v3ScreenBorderPoint;
		}
		
		var fYMaxX = _v3PointerSourceViewportPos.x + fYMax * v2Direction.x;
		
		if(fYMax >= 0 && 0 < fYMaxX && fYMaxX < 1) {
			v3ScreenBorderPoint = _v3PointerSourceViewportPos + fYMax * (Vector3)v2Direction;
			v2PointerPosition = v3ScreenBorderPoint;
			return v3ScreenBorderPoint;
		}
		
		// If no edge matches, zero is returned and the pointer position is left unchanged.
		return v3ScreenBorderPoint;		
	}
	
	private void doRotation(Vector3 _v3PointerSourceViewportPos, Vector3 _v3LevelGoalViewportPos) {
		var v2Direction = ((Vector2)_v3LevelGoalViewportPos - (Vector2)_v3PointerSourceViewportPos).normalized;
		
		v2PointerDirection = v2Direction;
	}
}

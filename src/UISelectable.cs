using UnityEngine;

/// <summary>
/// Each selectable needs a collider so that the OverlapSphere in other selectables' Awake finds it.
/// </summary>
[RequireComponent(typeof(SphereCollider))]
public class UISelectable : MiBehaviour {
	
	//Widget of same prefab, which is used for this object.
	public GameObject m_goUIWidget;
	
	//Safes, if this object is currently selected.
	public bool selected = false;
	
	//Save all objects of type UIWidget in the Sphere associated to this object.
	public UISelectable[] m_arUISelectablesNear;
	
	//Maximum angle between direction of selection and direction of new selected object.
	public float m_fMaxAngle = 90f;
	
	//Time until next Selection of a UIWidget of Type UISelectable
	public float m_fSelectTime = 0.5f;
	/// <summary>
	/// Static, so one delay is shared by all selectables: after a move, the newly selected one also
	/// waits m_fSelectTime.
	/// </summary>
	private static float m_fLastSelect = 0;
	
	//RangeOfSphere in Meters
	public float m_fRange = 1.0f;
	
	//Initialize
	protected override void Awake() {
		
		base.Awake();
		
		//Find nearby gameObjects
		Collider[] colliders =  Physics.OverlapSphere(m_transThis.position, m_fRange);
		// The neighbours are found once. Selectables that are moved or created later are not in
		// the list, and this object is left out.
		m_arUISelectablesNear = colliders.FindElementsOfType<UISelectable>(this);
		
		
	}
	
	// Update is called once per frame
	void Update () {
		// Real time ignores Time.timeScale, so the selection still moves while the game is paused.
		if(bIsSelected() && Time.realtimeSinceStartup > m_fLastSelect + m_fSelectTime) {
			
			Vector3 v3ViewDirection = Vector3.zero;
			
		    //Get live Input from thumbstickone
			float horiz = 0.0f;
	        float vert = 0.0f;
			
	        horiz += Input.GetAxis("Horizontal");
	        vert += Input.GetAxis("Vertical");
			
			// Dead zone: the sum of both axes must exceed 0.1, e.g. 0.06 + 0.05 passes.
			if(Mathf.Abs(horiz) + Mathf.Abs(vert) > 0.1f) {
				
				v3ViewDirection = new Vector3(horiz, vert, 0.0f);
				
				//get view direction
				v3ViewDirection = m_transThis.localToWorldMatrix * v3ViewDirection;
				
				selectInDirection(v3ViewDirection);
			}
			
		}	
	}
	
	private bool bIsSelected() {
		if(UICamera.selectedObject) {
			// The comparison is with the widget object, not this one; with no widget set, this is
			// never selected.
			return UICamera.selectedObject.Equals(m_goUIWidget);
		}
		return false;
	}
	
	private void selectInDirection(Vector3 _v3Direction) {
		if(m_fLastSelect + m_fSelectTime < Time.realtimeSinceStartup) {
			
			var target = MiExtensions.FindClosestToDirection<UISelectable>(m_transThis, m_arUISelectablesNear, _v3Direction, m_fMaxAngle);
			
			if(target) {
				// The flag is cleared only when the selection moves away from here; select() sets
				// it on the target.
				selected = false;
				m_fLastSelect = Time.realtimeSinceStartup;
				target.select();
			}
		}
	}
	
	public void select() {
		selected = true;
		
		UICamera.currentScheme = UICamera.ControlScheme.Controller;
		UICamera.selectedObject = m_goUIWidget;
	}
	
	public bool bIsOnScreen() {
		var cam = UICamera.mainCamera;
		var v3PointOnScreen = cam.WorldToScreenPoint(m_transThis.position);
		// Pixel coordinates are checked against the camera's pixel size; a point exactly on an
		// edge counts as off screen.
		return v3PointOnScreen.x > 0 && v3PointOnScreen.x < cam.pixelWidth && (v3PointOnScreen.y > 0 && v3PointOnScreen.y < cam.pixelHeight);
	}
	
	void OnDrawGizmosSelected() {
		var c = Color.cyan;
		c.a = 0.25f;
		Gizmos.color = c;
		Gizmos.DrawSphere(transform.position, m_fRange);
	}
}

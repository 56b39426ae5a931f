// Replacement for NGUI's UICamera (UI package): keeps the selected object and notifies it, forwards arrow keys to it as OnKey and the submit keys as OnClick; a mouse click on a collider sends it OnClick.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ControlScheme
	{
		Mouse,
		Controller,
	}

	public static ControlScheme currentScheme = ControlScheme.Mouse;
	static List<UICamera> s_listCameras = new List<UICamera>();
	static GameObject s_goSelected;
	static readonly KeyCode[] c_arKeys = { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.Return, KeyCode.KeypadEnter, KeyCode.JoystickButton0 };

	// the camera of the first UICamera, else the main camera
	public static Camera mainCamera
	{
		get
		{
			UICamera first = firstCamera;
			return first != null ? first.GetComponent<Camera>() : Camera.main;
		}
	}

	public static GameObject selectedObject
	{
		get { return s_goSelected; }
		set
		{
			if (s_goSelected == value) return;
			GameObject goOld = s_goSelected;
			s_goSelected = value;
			if (goOld != null) Notify(goOld, "OnSelect", false);
			if (value != null) Notify(value, "OnSelect", true);
		}
	}

	static UICamera firstCamera
	{
		get
		{
			s_listCameras.RemoveAll(c => c == null);
			return s_listCameras.Count > 0 ? s_listCameras[0] : null;
		}
	}

	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy)
		{
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
	}

	GameObject m_goPressed;

	GameObject goHovered()
	{
		Camera cam = GetComponent<Camera>();
		RaycastHit hit;
		return cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity, cam.cullingMask) ? hit.collider.gameObject : null;
	}

	void OnEnable()
	{
		if (!s_listCameras.Contains(this)) s_listCameras.Add(this);
	}

	void OnDisable()
	{
		s_listCameras.Remove(this);
	}

	// a mouse press and release over the same collider is a click on its object
	void Update()
	{
		if (firstCamera != this) return;
		if (Input.GetMouseButtonDown(0)) m_goPressed = goHovered();
		if (Input.GetMouseButtonUp(0))
		{
			if (m_goPressed != null && m_goPressed == goHovered()) Notify(m_goPressed, "OnClick", null);
			m_goPressed = null;
		}
		if (s_goSelected == null) return;
		for (int i = 0; i < c_arKeys.Length; ++i)
		{
			if (!Input.GetKeyDown(c_arKeys[i])) continue;
			if (i < 4) Notify(s_goSelected, "OnKey", c_arKeys[i]);
			else Notify(s_goSelected, "OnClick", null);	// as in NGUI the camera clicks, once, whatever keys components the object has
		}
	}
}

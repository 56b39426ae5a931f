/*
 * Keeps one static instance whose flying camera serves as the main camera. When nothing is stored,
 * the getter searches the scene and calls the first match's Awake by hand, so it works before
 * Unity's Awake. Without an instance, cameraMain falls back to Camera.main.
 */
using UnityEngine;

public class ActivateCorrectMainCamera : MonoBehaviour
{
	private static ActivateCorrectMainCamera s_instance;

	public Camera camGamepadCamera;		// the camera the level is flown with
	public Camera camMinimapCamera;		// the camera of the minimap / goal pointers

	public static ActivateCorrectMainCamera instance
	{
		get
		{
			if(s_instance == null)
			{
				Object[] arObjects = FindObjectsOfType(typeof(ActivateCorrectMainCamera));
				if(arObjects.Length > 0)
				{
					((ActivateCorrectMainCamera)arObjects[0]).Awake();
				}
			}
			return s_instance;
		}
	}

	public static Camera cameraMain
	{
		get
		{
			return instance != null ? s_instance.camGamepadCamera : Camera.main;
		}
	}

	public static Transform transCamMain
	{
		get
		{
			Camera cam = cameraMain;
			return cam != null ? cam.transform : null;
		}
	}

	private void Awake()
	{
		s_instance = this;
		if(camGamepadCamera == null)
		{
			camGamepadCamera = Camera.main;
		}
		// Camera.main can also be null.
		if(camGamepadCamera != null)
		{
			camGamepadCamera.enabled = true;
		}
	}
}

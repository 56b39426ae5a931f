/*
 * Hides cloud groups over map areas the player has reached. When a new area was reached since the
 * last map visit, it reveals that area with a delay, a camera move to the area's buttons and a
 * fade of the preceding cloud group. The static s_iArea keeps the last revealed area across scene
 * loads: Awake sets group visibility from it, and Start compares it with the current area.
 * bZoomReady turns true once no reveal is pending or when the fade ends.
 */
using UnityEngine;
using System.Collections;

public class CloudManager : MiSingletonMortal<CloudManager> {

	public GameObject[] m_arGoCloudGroups;
	private int m_iArea;
	private bool m_bZoomReady = false;
	public float m_fFadeSpeed = 1.0f;

	public static int s_iArea = -1;

	public bool bZoomReady
	{
		get
		{
			return m_bZoomReady;
		}
	}

	protected override void Awake()
	{
		base.Awake();

		m_iArea = LevelOrder.iAreaOfLevel(PlayerProfile.m_arrayIntLevelProgress[0]);
		// Clamped to the group count so group indexes derived from it stay in range once every
		// area is reached.
		m_iArea = Mathf.Min(m_iArea, m_arGoCloudGroups.Length);
		// While s_iArea is still -1, the current area is taken as already revealed, so nothing is
		// animated.
		if(s_iArea == -1)
		{
			s_iArea = m_iArea;
		}

		for(int i = 0; i < s_iArea; ++i)
		{
			m_arGoCloudGroups[i].SetActive(false);
		}
		for(int i = s_iArea; i < m_arGoCloudGroups.Length; ++i)
		{
			m_arGoCloudGroups[i].SetActive(true);
		}
	}

	private void Start()
	{
		if(m_iArea > s_iArea)
		{
			s_iArea = m_iArea;
			// Hides groups below the last one to fade; group m_iArea-1 stays visible for
			// fadeCloudGroup. For example, moving from area 1 to 3 hides groups 0 and 1 and leaves
			// group 2 to fade.
			for(int i = 0; i < s_iArea - 1; ++i)
			{
				m_arGoCloudGroups[i].SetActive(false);
			}

			StartCoroutine(zoomWithDelay(0.5f));
		}
		else
		{
			m_bZoomReady = true;
		}
	}

	private IEnumerator zoomWithDelay(float _fDelay)
	{
		MapCamController.s_instance.stopCam();
		yield return new WaitForSeconds(_fDelay);

		// Sums the lengths of earlier areas to find the first button of area m_iArea. With area
		// lengths 10 and 12, area 2 starts at index 22. The camera then moves to those buttons'
		// parents and calls startFade when done.
		int iStartIndex = 0;
		for(int i = 0; i < m_iArea; ++i)
		{
			iStartIndex += LevelOrder.instance.m_arIntAreaLength[i];
		}
		MapButtonNGUI[] arMapButtons = DrawMapButtonLines.instance.m_listMapButtons.GetRange(iStartIndex, LevelOrder.instance.m_arIntAreaLength[m_iArea]).ToArray();

		Transform[] arTrans = new Transform[arMapButtons.Length];
		for(int i = 0; i < arMapButtons.Length; ++i)
		{
			arTrans[i] = arMapButtons[i].transform.parent;
		}

		MapCamController.s_instance.moveCamToPOI(arTrans,
		                                         1.0f,
		                                         AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f),
		                                         startFade);
	}

	private void startFade()
	{
		MapCamController.s_instance.continueCam();
		int iLastArea = m_iArea - 1;
		StartCoroutine(fadeCloudGroup(iLastArea));
	}

	private IEnumerator fadeCloudGroup(int _iArea)
	{
		GameObject goArea = m_arGoCloudGroups[_iArea];
		Cloud[] arClouds = goArea.GetComponentsInChildren<Cloud>();
		float fTime = 0.0f;
		// Alpha falls linearly from 1 toward 0 over m_fFadeSpeed seconds. The group is then
		// deactivated, so the last alpha set need not reach 0.
		while(fTime < m_fFadeSpeed)
		{
			float fAlpha = 1.0f - fTime/m_fFadeSpeed;
			for(int i = 0; i < arClouds.Length; ++i)
			{
				arClouds[i].fade(fAlpha);
			}
			fTime += Time.deltaTime;
			yield return null;
		}
		goArea.SetActive(false);
		m_bZoomReady = true;
	}

	// Center of a cloudGroup
	private Vector3 v3Centroid(MonoBehaviour[] _arClouds, out Vector3 _v3Min, out Vector3 _v3Max)
	{
		// Seeds min and max from the first cloud, so the array must be non-empty. The result is
		// the middle of the bounding box, not the average position.
		_v3Min = _arClouds[0].transform.position;
		_v3Max = _v3Min;
		for(int i = 0; i < _arClouds.Length; ++i)
		{
			Vector3 v3 = _arClouds[i].transform.position;

			_v3Min = Vector3.Min(_v3Min, v3);
			_v3Max = Vector3.Max(_v3Max, v3);
		}

		Vector3 v3Centroid = (_v3Min + _v3Max)/2.0f;
		return v3Centroid;
	}
}

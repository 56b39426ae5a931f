using UnityEngine;

// the level field (x, z) from two corners, and the area the main camera may move in so that it shows no more than the field
public class CalcCamMoveRect : MonoBehaviour
{
	public Transform m_transCornerA;
	public Transform m_transCornerB;

	[HideInInspector]
	public Rect m_rectMove;		// the level field: xMin..xMax, yMin..yMax = z from low to high
	[HideInInspector]
	public Rect m_rectCam;		// camera area: xMin..xMax, z from yMax (low) to yMin (high)

	private void Awake()
	{
		Vector3 v3A = m_transCornerA.position;
		Vector3 v3B = m_transCornerB.position;
		m_rectMove = new Rect(Mathf.Min(v3A.x, v3B.x), Mathf.Min(v3A.z, v3B.z), Mathf.Abs(v3A.x - v3B.x), Mathf.Abs(v3A.z - v3B.z));

		// half of what the camera sees on the field's plane
		Vector2 v2HalfView = Vector2.zero;
		Camera cam = ActivateCorrectMainCamera.cameraMain;
		if(cam != null)
		{
			float fDistance = Mathf.Abs(cam.transform.position.y - v3A.y);
			Vector3 v3Min = cam.ViewportToWorldPoint(new Vector3(0f, 0f, fDistance));
			Vector3 v3Max = cam.ViewportToWorldPoint(new Vector3(1f, 1f, fDistance));
			v2HalfView = new Vector2(Mathf.Abs(v3Max.x - v3Min.x) * 0.5f, Mathf.Abs(v3Max.z - v3Min.z) * 0.5f);
		}

		float fXMin = m_rectMove.xMin + v2HalfView.x;
		float fXMax = m_rectMove.xMax - v2HalfView.x;
		float fZLow = m_rectMove.yMin + v2HalfView.y;
		float fZHigh = m_rectMove.yMax - v2HalfView.y;
		if(fXMin > fXMax)
		{
			fXMin = fXMax = (m_rectMove.xMin + m_rectMove.xMax) * 0.5f;
		}
		if(fZLow > fZHigh)
		{
			fZLow = fZHigh = (m_rectMove.yMin + m_rectMove.yMax) * 0.5f;
		}
		m_rectCam = new Rect(fXMin, fZHigh, fXMax - fXMin, fZLow - fZHigh);
	}
}

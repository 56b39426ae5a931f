/*
 * On awake, moves the left border 2.5 units right and the right border 2.5 units left along x,
 * which narrows the gap between them by 5 units.
 */
using UnityEngine;

public class MapBorderAspectRatio : MonoBehaviour {
	public Transform m_transLeftBorder;
	public Transform m_transRightBorder;
	public void Awake()
	{
		m_transLeftBorder.position = new Vector3(m_transLeftBorder.position.x + 2.5f, m_transLeftBorder.position.y, m_transLeftBorder.position.z);
		m_transRightBorder.position = new Vector3(m_transRightBorder.position.x - 2.5f, m_transRightBorder.position.y, m_transRightBorder.position.z);
	}
}

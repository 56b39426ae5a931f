/*
 * Holds a reference to one grow point game object.
 */
using UnityEngine;

public class GrowPoint : MonoBehaviour {

	public GameObject m_gobjGrowPoint;
}

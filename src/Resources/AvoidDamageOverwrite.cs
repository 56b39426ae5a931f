/*
 * Holds a single inspector float and has no behaviour of its own.
 */
using UnityEngine;

public class AvoidDamageOverwrite : MonoBehaviour {
	public float m_fValue;
}

/*
 * Stores one public integer mask on a game object, zero by default.
 */
using UnityEngine;

public class TriggerMask : MonoBehaviour {
    public int m_iMask = 0;
}

/*
 * An empty component whose Start and Update have no body.
 */
using UnityEngine;

public class GPGSLoadHelper : MonoBehaviour {
	void Start () {
	}
	
	void Update () {
	}
}

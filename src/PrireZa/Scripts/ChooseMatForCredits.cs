/*
 * Swaps in the finished material once main-map progress in the profile reaches 49.
 */
using UnityEngine;

public class ChooseMatForCredits : MonoBehaviour {
	public Material m_matFinished;
	
	public void Awake() {
		if( PlayerProfile.m_arrayIntLevelProgress[ (int)eLevelWorld.enumMainMap ] >= 49 ) {
			GetComponent<MeshRenderer>().material = m_matFinished;	
		}
	}
}

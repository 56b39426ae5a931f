/*
 * Debug GUI whose button loads the "PlayerProfile" cloud slot and pastes the result straight into
 * the profile, with no merge.
 */
using UnityEngine;
using System.Xml.Serialization;

public class TestCloudLoad : MonoBehaviour {

	void Start () {
	}
	
	void Update () {
	}
	
	void OnGUI() {
		if( GUI.Button( new Rect( 0, 0, 200, 200 ), "Load Cloud" ) ) {
			loadCloud();
		}
	}
	
	void loadCloud() {
		GPGSSaveLoad.Load<SaveDataPlayer>( "PlayerProfile", PlayerProfile.pasteData );
	}
}

/*
 * On Awake, starts a cloud merge-and-save of the player profile unless a cloud request is already
 * running.
 */
using UnityEngine;

public class CloudSynch : MonoBehaviour {

	void Awake () {
		if( !GPGSAcitvityManager.bActive() ) {
			GPGSSaveLoad.MergeAndSave<SaveDataPlayer>( PlayerProfile.copyData(), "PlayerProfile", false );
		}
	}
}

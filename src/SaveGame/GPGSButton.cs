/*
 * On click, opens the achievements screen when signed in; otherwise it authenticates and passes
 * the result to LoadPlayerProfile.processUserAuth.
 */
using UnityEngine;

public class GPGSButton : MonoBehaviour {
	void Awake () {
	}

	void OnClick() {
		if( Social.localUser.authenticated ) {
			Social.ShowAchievementsUI();
		}
		else {
			Social.localUser.Authenticate((bool success) => {
				LoadPlayerProfile.processUserAuth(success);
			});
		}
	}
}

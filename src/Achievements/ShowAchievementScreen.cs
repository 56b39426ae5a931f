using UnityEngine;

public class ShowAchievementScreen : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI()
	{
		// Top-left button, a tenth of screen width by a twentieth of screen height.
		if (GUI.Button(new Rect(0, 0, Screen.width/10, Screen.height/20), "AchievementsUI"))
		{
			Social.ShowAchievementsUI();
		}
	}
}

/*
 * On start, loads the named in-game menu scene additively on top of the current scene.
 */
using UnityEngine;

public class InGameMenuLauncher : MonoBehaviour {

	public string m_strInGameMenuLevelName;

	void Start () {
		Application.LoadLevelAdditive(m_strInGameMenuLevelName);
	}
}

using UnityEngine;

public class Goal : GameMonoBehaviour {

	// Use this for initialization
	void Awake () 
	{
		base.Awake();
		// Each Goal overwrites the shared current goal on Awake, so the last one awakened wins.
		s_transCurrentGoal = m_transThis;
	}
}

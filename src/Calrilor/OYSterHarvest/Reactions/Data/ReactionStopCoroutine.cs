/*
 * On react, stops every coroutine running on each listed MonoBehaviour, in list order.
 */
using UnityEngine;

public class ReactionStopCoroutine : Reaction{

	public MonoBehaviour[]  m_arrayMonoBehaviour;

	public override void Awake() 
	{
		base.Awake();
	}
	
	public override void react() 
	{
		execute();
	}

	private void execute() 
	{
		for (int i = 0; i < m_arrayMonoBehaviour.Length; i++) {
			m_arrayMonoBehaviour[i].StopAllCoroutines() ;
		}
	}

		
}

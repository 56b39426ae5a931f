// Stands in for UnityEngine.MonoBehaviour: the game's scripts; message-call state and coroutines.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_bAwoken;
		internal bool m_bOnEnabled;
		internal bool m_bStarted;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutines(this);
		}
	}
}

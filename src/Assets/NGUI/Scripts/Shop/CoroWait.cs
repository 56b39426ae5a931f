using UnityEngine;
using System.Collections;

// calls a delegate after a time, in a coroutine of the given MonoBehaviour
public class CoroWait
{
	public delegate void delegateCall();

	public void start(MonoBehaviour _monoBehaviour, delegateCall _delCall, float _fTime, MiTime.TimeMode _timeMode)
	{
		_monoBehaviour.StartCoroutine(wait(_delCall, _fTime, _timeMode));
	}

	private IEnumerator wait(delegateCall _delCall, float _fTime, MiTime.TimeMode _timeMode)
	{
		float fEnd = MiTime.fTime(_timeMode) + _fTime;
		while(MiTime.fTime(_timeMode) < fEnd)
		{
			yield return null;
		}
		_delCall();
	}
}

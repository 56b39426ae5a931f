using UnityEngine;
using System.Collections;

// lerps a value from..to through an AnimationCurve, in a coroutine of the given MonoBehaviour
public class CoroLerp
{
	public delegate void delegateLerp(float _fValue);
	public delegate void delegateEnd();

	private int m_iRun;		// a new start ends the lerp that runs

	// _fSpeed: 1 / duration in seconds
	public void start(MonoBehaviour _monoBehaviour, AnimationCurve _animCurve, float _fFrom, float _fTo, delegateLerp _delLerp, delegateEnd _delEnd, float _fSpeed, MiTime.TimeMode _timeMode)
	{
		++m_iRun;
		_monoBehaviour.StartCoroutine(lerp(m_iRun, _animCurve, _fFrom, _fTo, _delLerp, _delEnd, _fSpeed, _timeMode));
	}

	private IEnumerator lerp(int _iRun, AnimationCurve _animCurve, float _fFrom, float _fTo, delegateLerp _delLerp, delegateEnd _delEnd, float _fSpeed, MiTime.TimeMode _timeMode)
	{
		float fProgress = 0f;
		float fLastTime = MiTime.fTime(_timeMode);
		while(fProgress < 1f)
		{
			_delLerp(_fFrom + (_fTo - _fFrom) * _animCurve.Evaluate(fProgress));
			yield return null;
			if(_iRun != m_iRun)
			{
				yield break;
			}
			float fNow = MiTime.fTime(_timeMode);
			fProgress += (fNow - fLastTime) * _fSpeed;
			fLastTime = fNow;
		}
		_delLerp(_fFrom + (_fTo - _fFrom) * _animCurve.Evaluate(1f));
		if(_delEnd != null)
		{
			_delEnd();
		}
	}
}

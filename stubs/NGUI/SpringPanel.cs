// Replacement for NGUI's SpringPanel (UI package): moves a panel's local position to a target over the next frames.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	/// <summary>
	/// Only localPosition moves here; NGUI's SpringPanel also shifts the panel's clip offset to
	/// match.
	/// </summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Transform trans = transform;
		float fFactor = 1f - (float)System.Math.Exp(-strength * RealTime.deltaTime);
		Vector3 pos = Vector3.Lerp(trans.localPosition, target, fFactor);
		if ((pos - target).sqrMagnitude < 0.0001f)
		{
			pos = target;
			enabled = false;
		}
		trans.localPosition = pos;
	}
}

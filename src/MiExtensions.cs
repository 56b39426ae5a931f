/*
 * Extension and helper methods for vectors, game objects, arrays and colliders. setX and setZ
 * change a copy of the vector and return it, so the caller must assign the result.
 */
using UnityEngine;
using System.Collections.Generic;

public static class MiExtensions
{
	public static Vector3 setX(this Vector3 _v3, float _fX)
	{
		_v3.x = _fX;
		return _v3;
	}

	public static Vector3 setZ(this Vector3 _v3, float _fZ)
	{
		_v3.z = _fZ;
		return _v3;
	}

	public static void SetLayerRecursive(this GameObject _go, int _iLayer)
	{
		// GetComponentsInChildren includes the object itself but skips inactive children, so those
		// keep their layer.
		Transform[] arTrans = _go.GetComponentsInChildren<Transform>();
		for(int i = 0; i < arTrans.Length; i++)
		{
			arTrans[i].gameObject.layer = _iLayer;
		}
	}

	public static int IndexOf<T>(this T[] _array, T _element)
	{
		return System.Array.IndexOf(_array, _element);
	}

	// the components T of the colliders' objects, each once, without _exclude
	public static T[] FindElementsOfType<T>(this Collider[] _arColliders, Component _exclude) where T : Component
	{
		List<T> listElements = new List<T>();
		for(int i = 0; i < _arColliders.Length; i++)
		{
			T element = _arColliders[i].GetComponent<T>();
			// Several colliders of one object give the same component, so Contains keeps each
			// component only once.
			if(element != null && element != _exclude && !listElements.Contains(element))
			{
				listElements.Add(element);
			}
		}
		return listElements.ToArray();
	}

	// of the elements within _fMaxAngle of _v3Direction as seen from _transFrom, the one with the smallest angle
	public static T FindClosestToDirection<T>(Transform _transFrom, T[] _arElements, Vector3 _v3Direction, float _fMaxAngle) where T : Component
	{
		T closest = null;
		// Starting at the maximum makes it an inclusive limit: with nothing inside it the result
		// is null, and on equal angles the later element wins because of <=.
		float fClosestAngle = _fMaxAngle;
		for(int i = 0; i < _arElements.Length; i++)
		{
			if(_arElements[i] == null)
			{
				continue;
			}
			float fAngle = Vector3.Angle(_v3Direction, _arElements[i].transform.position - _transFrom.position);
			if(fAngle <= fClosestAngle)
			{
				fClosestAngle = fAngle;
				closest = _arElements[i];
			}
		}
		return closest;
	}
}

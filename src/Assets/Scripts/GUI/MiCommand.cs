using UnityEngine;

// a command that other scripts set off
public class MiCommand : MonoBehaviour
{
	public virtual void trigger(float _fOffset)
	{
	}
}

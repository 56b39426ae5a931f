/*
 * Base of all reactions; react does nothing until a subclass overrides it.
 */
using UnityEngine;

public class Reaction : GameMonoBehaviour
{
    public override void Awake()
    {
        base.Awake();
    }

    public virtual void react()
    {
    }
}

using System;
using UnityEngine;

public class ReactionDestroyObject : Reaction
{
    public override void react()
    {
        UnityEngine.Object.Destroy(base.gameObject);
    }
}

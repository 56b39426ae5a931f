/*
 * Destroys this whole GameObject, with all its components, when triggered.
 */
using UnityEngine;

public class ReactionDestroyObject : Reaction
{
    public override void react()
    {
        Destroy(gameObject);
    }
}

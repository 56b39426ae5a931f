/*
 * Replaces this object's renderer material with m_material on react.
 */
using UnityEngine;

public class ReactionChangeMaterial : Reaction
{
    public Material m_material;

    public override void react()
    {
        renderer.material = m_material;
    }
}

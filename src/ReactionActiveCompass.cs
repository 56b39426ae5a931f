/*
 * Writes m_bValue into the static CompassRotation.bEnabled flag on react.
 */
using UnityEngine;

public class ReactionActiveCompass : Reaction
{
    public bool m_bValue;

    public override void react()
    {
        CompassRotation.bEnabled = m_bValue;
    }
}

/*
 * Calls its single reaction each time this component or its object becomes disabled.
 */
using UnityEngine;

public class ReactOnDisable : MonoBehaviour
{
    public Reaction m_reaction;

    void OnDisable()
    {
        m_reaction.react();
    }
}

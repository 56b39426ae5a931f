/*
 * Calls its single reaction each time this component or its object becomes enabled, including the
 * first activation.
 */
using UnityEngine;

public class ReactOnEnable : MonoBehaviour
{
    public Reaction m_reaction;

    void OnEnable()
    {
        m_reaction.react();
    }
}

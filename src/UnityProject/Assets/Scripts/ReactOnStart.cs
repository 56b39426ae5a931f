/*
 * Calls its single reaction once, in Start, before this component's first Update.
 */
using UnityEngine;

public class ReactOnStart : MonoBehaviour
{
    public Reaction m_reaction;

    void Start()
    {
        m_reaction.react();
    }
}

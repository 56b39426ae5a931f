/*
 * Value holder that is shared by reference: a float, and a flag that defaults to true.
 */
using UnityEngine;

public class ReactionData
{
    public float m_fValue;
    public bool m_bValue = true;
}

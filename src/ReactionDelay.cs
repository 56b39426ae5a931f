/*
 * Runs the listed reactions in order after m_fTimeDelay seconds; every react starts its own timer,
 * so several triggers within the delay cause several later runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReactionDelay : Reaction
{
    public Reaction[] m_arrayReactions;
    public float m_fTimeDelay = 3f;

    public override void Awake()
    {
        base.Awake();
    }

    public override void react()
    {
        StartCoroutine(execute());
    }

    private IEnumerator execute()
    {
        yield return new WaitForSeconds(m_fTimeDelay);
        for (int i = 0; i < m_arrayReactions.Length; i++)
        {
            m_arrayReactions[i].react();
        }
    }
}

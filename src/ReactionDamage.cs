/*
 * Keeps this object on IgnoreAll except for one physics step after each react, when the layer it
 * had at Awake is restored for that step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReactionDamage : Reaction
{
    private int m_iLayer;
    public float m_fDamage = 50f;

    public override void Awake()
    {
        base.Awake();
        m_iLayer = gameObject.layer;
        gameObject.layer = (int)enumLayer.IgnoreAll;
    }

    public override void react()
    {
        gameObject.layer = m_iLayer;
        StartCoroutine(waitForHits());
    }

    private IEnumerator waitForHits()
    {
        yield return new WaitForFixedUpdate();
        gameObject.layer = (int)enumLayer.IgnoreAll;
    }
}

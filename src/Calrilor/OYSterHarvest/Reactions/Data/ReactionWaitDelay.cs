/*
 * On react, runs its reaction list at once, then ignores further reacts for m_fTimeDelay seconds.
 */
using UnityEngine;
using System.Collections;

public class ReactionWaitDelay : Reaction{
	public Reaction[]   m_arrayReactions;

    public float m_fTimeDelay = 3.0f;
 	private bool m_bWait  = false;

    public override void Awake()
    {
        base.Awake();

    }
    
    public override void react()
    {
        if (!m_bWait)
        {
           StartCoroutine(execute());
        }
    }
    

    IEnumerator execute()
    {
        for (int i = 0; i < m_arrayReactions.Length; i++)
        {
            m_arrayReactions[i].react();
        }
        
        // The flag is raised only after the list has run, so a child that calls back into this
        // reaction synchronously can still start another pass.
        m_bWait = true;
        
        yield return new WaitForSeconds( m_fTimeDelay);
             
        m_bWait = false;
        
    }
}

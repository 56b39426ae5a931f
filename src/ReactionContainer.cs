/*
 * Calls react on each listed reaction in order, so a group of reactions can be triggered as one.
 */
using UnityEngine;

public class ReactionContainer : Reaction
{
    public Reaction[] m_arrayReactions;

    public override void react()
    {
        execute();
    }

    private void execute()
    {
        int i = 0;
        while (i < m_arrayReactions.Length)
        {
            m_arrayReactions[i].react();
            i++;
        }
    }
}

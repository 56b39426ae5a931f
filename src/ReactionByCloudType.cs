/*
 * Routes a trigger to the rain or the bolt reaction list according to the cloud type read at that
 * moment; any other type does nothing.
 */
using UnityEngine;

public class ReactionByCloudType : Reaction
{
    public CloudType m_cloudType;
    public Reaction[] m_arrayReactionsRain;
    public Reaction[] m_arrayReactionsBolt;

    public override void Awake()
    {
        base.Awake();
        if (m_cloudType == null)
        {
            Debug.LogError(gameObject.name + ": m_cloudType is not set");
        }
    }

    public override void react()
    {
        // The type is read on every react, so a changed cloud type takes effect at the next
        // trigger.
        switch (m_cloudType.m_enumCloudeType)
        {
            case CloudType.enumCloudeType.Rain:
                rain();
                break;
            case CloudType.enumCloudeType.Bolt:
                bolt();
                break;
        }
    }

    private void rain()
    {
        int i = 0;
        while (i < m_arrayReactionsRain.Length)
        {
            m_arrayReactionsRain[i].react();
            i++;
        }
    }

    private void bolt()
    {
        int i = 0;
        while (i < m_arrayReactionsBolt.Length)
        {
            m_arrayReactionsBolt[i].react();
            i++;
        }
    }
}

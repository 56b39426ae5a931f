using UnityEngine;

// what a cloud brings: rain or bolts
public class CloudType : MonoBehaviour
{
	public enum enumCloudeType
	{
		Rain,
		Bolt
	}

	public enumCloudeType m_enumCloudeType = enumCloudeType.Rain;
}

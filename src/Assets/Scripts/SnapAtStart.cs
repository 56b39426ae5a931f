using UnityEngine;

public class SnapAtStart : MonoBehaviour
{
	/// <summary>
	/// Snaps every widget on this object to its pixel-perfect size once at startup.
	/// </summary>
	void Awake()
	{
		UIWidget[] arWidgets = GetComponents<UIWidget>();

		for(int i=0; i<arWidgets.Length; ++i)
		{
			arWidgets[i].MakePixelPerfect();
		}
	}

	// in editor mode (important to get proper results for pixel perfect atlases)
	void OnDrawGizmos()
    {
		UIWidget[] arWidgets = GetComponents<UIWidget>();
		
		for(int i=0; i<arWidgets.Length; ++i)
		{
			arWidgets[i].MakePixelPerfect();
		}
    }
}

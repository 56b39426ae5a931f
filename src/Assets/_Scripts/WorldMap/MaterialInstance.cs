using UnityEngine;

// works on its own instance of its renderer's material
public class MaterialInstance : MonoBehaviour
{
	protected Material m_material;
	protected Transform m_transThis;

	protected virtual void Awake()
	{
		m_transThis = transform;
		m_material = renderer.material;
	}
}

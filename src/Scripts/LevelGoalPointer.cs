/*
 * Orients a pointer and fades its renderers. Awake caches the visual child's starting local
 * rotation and a material instance for each renderer. The fAlpha setter and setRotation then work
 * on those cached values, so both depend on Awake having run first.
 */
using UnityEngine;

public class LevelGoalPointer : MiBehaviour
{
	public bool m_bIgnoreVisualRotation;
	public Transform m_transVisualTransform;
	private Quaternion m_quaternionVisualLocalStartRotation;
	
	public ParticleSystem m_particleSystem;
	
	public Renderer[] m_arRenderer = new Renderer[0];
	private Material[] m_arMaterials = new Material[0];
	
	public float fAlpha{ 
		set{
			foreach( Material mat in m_arMaterials ){
				
				// Scaling white by the alpha dims RGB along with A, so 0.5 gives
				// (0.5,0.5,0.5,0.5).
				mat.color = Color.white * value;
			}
		}
	}
	
	public void setRotation( Quaternion _quaternionOverride, Quaternion _quaternionPointerRotation ){
		if( m_bIgnoreVisualRotation && m_transVisualTransform != null ){
			m_transThis.rotation = _quaternionOverride * _quaternionPointerRotation;
			
			m_transVisualTransform.rotation = _quaternionOverride * m_quaternionVisualLocalStartRotation;
			
		}else{
			m_transThis.rotation = _quaternionOverride * _quaternionPointerRotation;
		}
		
	}
	
	void Awake(){
		base.Awake();
		
		if( m_transVisualTransform != null ){
			m_quaternionVisualLocalStartRotation = m_transVisualTransform.localRotation;
		}
		
		m_arMaterials = new Material[ m_arRenderer.Length ];
		
		for( int i=0; i<m_arRenderer.Length; ++i ){
			m_arMaterials[i] = m_arRenderer[i].material;
		}
	}
	
}

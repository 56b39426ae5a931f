/*
 * Copies another transform's position every frame, either fully, only x and z, or only y, keeping
 * this object's own value on the other axes.
 */
using UnityEngine;

public class InheritPos : GameMonoBehaviour {
	public Transform m_transInherit;
	public enumMode m_enumMode = enumMode.XZ;
	
	public enum enumMode {
		All,
		XZ,
		Y
	};
	
	public override void Awake() {
		base.Awake();
		
		// Only logs; Update still reads m_transInherit.
		if( m_transInherit == null ) {
			Debug.LogError( "Transform m_transInherit not set" );
		}
	}

	public void Update() {
		switch( m_enumMode ) {
		case enumMode.All:
			m_transThis.position = m_transInherit.position;
			break;
		case enumMode.XZ:
			// The default XZ mode keeps this object's own height while following horizontally.
			m_transThis.position = new Vector3( m_transInherit.position.x, m_transThis.position.y, m_transInherit.position.z );
			break;
		case enumMode.Y:
			m_transThis.position = new Vector3( m_transThis.position.x, m_transInherit.position.y, m_transThis.position.z );
			break;
		}
	}
}

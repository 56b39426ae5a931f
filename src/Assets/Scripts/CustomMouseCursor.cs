/*
 * Hides the system cursor and draws a texture centred on the mouse in every GUI pass; y is flipped
 * because mouse coordinates count from the bottom while GUI rects count from the top.
 */
using UnityEngine;

public class CustomMouseCursor : GameMonoBehaviour {
	public Texture2D m_texCursor;
	Vector2 m_v2Size;
	
	public override void Awake() {
		m_v2Size.x = m_texCursor.width;
		m_v2Size.y = m_texCursor.height;
		Screen.showCursor = false;
	}
	
	public void OnGUI() {
		GUI.depth = 0;
		GUI.DrawTexture( new Rect( 
					  Input.mousePosition.x - m_v2Size.x/2.0f, 
					  Screen.height - Input.mousePosition.y - m_v2Size.y/2.0f, 
					  m_v2Size.x, 
					  m_v2Size.y ), 
				m_texCursor, ScaleMode.ScaleToFit );
	}
}

/*
 * Fills the TextMesh with the chosen help text, turning literal backslash-n pairs into line
 * breaks; it also runs in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class HelptextSelector : MonoBehaviour {
	public MenuStrings.enumHelptexts m_helpText;
	
	[ContextMenu("Update Text")]
	void Start () {
		TextMesh textmesh = GetComponent<TextMesh>();
		textmesh.text = MenuStrings.enumHelptextsToString( m_helpText ).Replace( "\\n", System.Environment.NewLine );
	}
}

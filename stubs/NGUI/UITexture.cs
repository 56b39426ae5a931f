// Replacement for NGUI's UITexture (UI package): a widget showing a whole texture.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

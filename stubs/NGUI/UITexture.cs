// Replacement for NGUI's UITexture (UI package): a widget showing a whole texture.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
}

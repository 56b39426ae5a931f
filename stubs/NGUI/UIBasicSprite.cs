// Replacement for NGUI's UIBasicSprite (UI package): common base of UISprite and UITexture.
public abstract class UIBasicSprite : UIWidget
{
}

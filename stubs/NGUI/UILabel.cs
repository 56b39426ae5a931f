// Replacement for NGUI's UILabel (UI package): a widget that keeps its text.
public class UILabel : UIWidget
{
	public string text = "";

	// NGUI hands the label's font settings to its text printer here; nothing is printed in this replacement
	public void UpdateNGUIText()
	{
	}
}

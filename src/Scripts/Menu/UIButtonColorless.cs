// the game's UIButton that leaves the colours of its widgets alone (the shop tints them itself)
public class UIButtonColorless : UIButton
{
}

// the debug aids do what their few lines say.
using UnityEngine;
using Xunit;

/// <summary>
/// A separate frame with L released sits between the two presses. The presses switch the wind blow
/// object off and then back on.
/// </summary>
public class DebugAidsTest : GameTest
{
	[Fact]
	public void debugAidsToggleWindBlowHideTheCursorAndKeepTraces()
	{
		GameObject goWindBlow = new GameObject("DynamicWindBlow");
		Scenes.make<ToggleDynamicWindBlow>("Toggle", t => t.m_goDynamicWindBlow = goWindBlow);
		Scenes.make<CustomMouseCursor>("Cursor", c => c.m_texCursor = new Texture2D(16, 16));
		Engine.SetKey(KeyCode.L, true);
		Engine.Frames(1);
		Assert.False(goWindBlow.activeSelf);
		Engine.SetKey(KeyCode.L, false);
		Engine.Frames(1);
		Engine.SetKey(KeyCode.L, true);
		Engine.Frames(1);
		Assert.True(goWindBlow.activeSelf);
		// With the cursor component in the scene, the system cursor is hidden.
		Assert.False(Screen.showCursor);

		DisplayTraces.addMessage("PlayTime: 3");
		// addMessage writes the text to the log with a "Trace: " prefix.
		Assert.Contains("Trace: PlayTime: 3", Engine.Log);
		Assert.Empty(Engine.Exceptions);
	}
}

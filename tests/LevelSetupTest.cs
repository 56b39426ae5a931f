// level setup and timing: a level scene's GlobalConstants finds its LevelID through LevelOrder and its default time in the profile; the goal stops the time.
using UnityEngine;
using Xunit;

public class LevelSetupTest : GameTest
{
	private static ReactOnPlayer s_reactOnPlayer;

	// the level scenes after the boot chain: the map holds the level order, "Canyon" is its third level
	private static void createScene(string _strScene)
	{
		Scenes.create(_strScene);
		if (_strScene == "WorldMap")
		{
			Scenes.make<LevelOrder>("LevelOrder", o =>
			{
				o.m_arStrLevels = new string[] { "Tutorial", "Meadow", "Canyon" };
				// one area holds all three levels, so Canyon at index 2 gets world 0 and level 2.
				o.m_arIntAreaLength = new int[] { 3 };
			});
		}
		else if (_strScene == "Canyon")
		{
			// the scene's direction must show up in GameMonoBehaviour.s_v3WayPointLineDirection
			// once the level loads.
			Scenes.make<GlobalConstants>("GlobalConstants", g => g.m_v3WayPointLineDirection = new Vector3(1f, 0f, 0f));
			ReactionStopTime stopTime = Scenes.make<ReactionStopTime>("StopTime");
			s_reactOnPlayer = Scenes.make<ReactOnPlayer>("GoalTrigger", t => t.m_arrayReactions = new Reaction[] { stopTime });
			Scenes.make<Goal>("Goal");
		}
	}

	[Fact]
	public void levelSceneGetsItsIdAndDefaultTimeAndTheGoalStopsTheTime()
	{
		bootToStartMenu(createScene);
		Application.LoadLevel("WorldMap");
		Engine.Frame();
		Application.LoadLevel("Canyon");
		Engine.Frame();

		Assert.Equal(0, InGameStats.m_levelID.iWorldNumber);
		Assert.Equal(2, InGameStats.m_levelID.iLevelNumber);
		Assert.Equal(62f, InGameStats.m_fDefaultLevelTime);
		Assert.Equal(new Vector3(1f, 0f, 0f), GameMonoBehaviour.s_v3WayPointLineDirection);
		Assert.Equal("Goal", GameMonoBehaviour.s_transCurrentGoal.name);

		// the level's input starts the clock; only the balloon (player layer) reaching the goal 1.5 s later stops it
		Engine.Frames(4);
		// the clock is reset after the start frames, so the time needed counts from here: 75
		// frames of 0.02 s make the 1.5 s asserted below.
		InGameStats.reset();
		Engine.Frames(75);
		GameObject goBalloon = new GameObject("Balloon");
		// on the default layer the balloon is not the player, so the trigger ignores it and the
		// time stays 0.
		s_reactOnPlayer.gameObject.SendMessage("OnTriggerEnter", goBalloon.AddComponent<SphereCollider>());
		Assert.Equal(0f, InGameStats.m_fLevelTimeNeeded);
		goBalloon.layer = (int)GameLayer.Player;
		s_reactOnPlayer.gameObject.SendMessage("OnTriggerEnter", goBalloon.GetComponent<SphereCollider>());
		Assert.Equal(1.5f, InGameStats.m_fLevelTimeNeeded, 3);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void levelIdsFromLevelAndSceneNames()
	{
		LevelID levelID = LevelID.levelIDFromString("level_01_50");
		Assert.Equal(1, levelID.iWorldNumber);
		Assert.Equal(50, levelID.iLevelNumber);
		Assert.Equal("level_00_08", LevelID.strNextLevelName("level_00_07"));
		Assert.Equal("BonusMap", LevelID.strMapName("level_01_50"));
		Assert.Equal("WorldMap", LevelID.strMapName("level_00_12"));

		// a scene name counts only through LevelOrder, and only where the caller allows it
		Assert.Equal(-1, new LevelID("Meadow", false).iLevelNumber);
		Scenes.make<LevelOrder>("LevelOrder", o => o.m_arStrLevels = new string[] { "Tutorial", "Meadow" });
		Assert.Equal(1, new LevelID("Meadow", false).iLevelNumber);
		// the one-argument constructor does not accept scene names, even with a LevelOrder
		// present.
		Assert.Equal(-1, new LevelID("Meadow").iLevelNumber);
		Assert.Equal("WorldMap", LevelID.strMapName("Meadow"));

		// without a loaded profile the level keeps the time it had
		PlayerProfile.m_bLoaded = false;
		InGameStats.m_fDefaultLevelTime = 90f;
		// the loaded scene holds only a GlobalConstants, so the level ID comes from the LevelOrder
		// made above.
		Engine.SceneLoader = s => Scenes.make<GlobalConstants>("GlobalConstants");
		Application.LoadLevel("Meadow");
		Engine.Frame();
		Assert.Equal(1, InGameStats.m_levelID.iLevelNumber);
		Assert.Equal(90f, InGameStats.m_fDefaultLevelTime);
	}
}

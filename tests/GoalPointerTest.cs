// the goal pointer shows where the goal is, at the goal on screen and from the screen's rim when it is off screen; the compass.
using UnityEngine;
using Xunit;

public class GoalPointerTest : GameTest
{
	private Camera m_cam, m_camUI;

	private LevelGoalNode goalNode(Vector3 _v3Pos)
	{
		m_cam = Flight.camera();
		// the pointers' camera looks along +z, as the UI's
		m_camUI = new GameObject("PointerCamera").AddComponent<Camera>();
		m_camUI.transform.position = new Vector3(0f, 1000f, 0f);
		m_camUI.gameObject.AddComponent<UICamera>();
		// The node projects its pointers through this camera, so the pointer's viewport checks go
		// through m_camUI.
		ActivateCorrectMainCamera.instance.camMinimapCamera = m_camUI;
		Flight.player(new Vector3(0f, -100f, 0f));
		GameObject goPointer = new GameObject("Pointer");
		goPointer.AddComponent<LevelGoalPointer>().m_particleSystem = goPointer.AddComponent<ParticleSystem>();
		// Registered as a prefab so the node can create its pointer from it.
		Engine.Prefab(goPointer);
		// the compass has blended the pointers in
		LevelGoalNode.s_bGlobalActive = true;
		return Scenes.make<LevelGoalNode>("GoalNode", n =>
		{
			n.transform.position = _v3Pos;
			n.m_goPointerPrefab = goPointer;
			n.m_transPointerAnchor = new GameObject("Anchor").transform;
			n.m_bActiveOnStart = true;
			n.m_bIsGoal = true;
			// The pointer's UI depth; the first test expects viewport z to be exactly 10.
			n.m_fZUIPos = 10f;
			n.m_fPointerToNodeDistance = 0.05f;
			n.m_visibilityMode = LevelGoalNode.VisibilityMode.HideInsideScreen;
			n.gameObject.AddComponent<Goal>();
		});
	}

	[Fact]
	public void pointerPointsAtAGoalOffScreenFromTheScreensRim()
	{
		// The goal lies far right of the view, so the pointer is held at the rim, near x 0.95.
		LevelGoalNode node = goalNode(new Vector3(300f, -100f, 40f));
		Engine.Frame();

		Vector3 v3View = m_camUI.WorldToViewportPoint(node.transPointer.position);
		Assert.InRange(v3View.x, 0.945f, 0.96f);
		Assert.InRange(v3View.y, 0.5f, 0.6f);
		Assert.Equal(10f, v3View.z, 3);
		// The direction from the screen centre to the goal in the game camera; the pointer's
		// forward must match it.
		Vector3 v3ToGoal = ((Vector2)m_cam.WorldToViewportPoint(node.transform.position) - new Vector2(0.5f, 0.5f)).normalized;
		Assert.True(Vector3.Dot(node.transPointer.forward, v3ToGoal) > 0.99f);
		Assert.Equal(LevelGoalNode.Location.OutsideScreen, node.location);
		Assert.True(node.bVisible);

		// the goal comes on screen: the pointer sits on the goal, hidden in this mode
		node.transform.position = new Vector3(20f, -100f, 20f);
		Engine.Frame();
		Assert.Equal(LevelGoalNode.Location.InsideScreen, node.location);
		Vector3 v3Goal = m_cam.WorldToViewportPoint(node.transform.position);
		Vector3 v3Pointer = m_camUI.WorldToViewportPoint(node.transPointer.position);
		Vector2 v2Dir = ((Vector2)v3Goal - new Vector2(0.5f, 0.5f)).normalized;
		// Pointer = goal - dir * 0.05, to within 0.001.
		Assert.True(((Vector2)v3Goal - (Vector2)v3Pointer - v2Dir * 0.05f).magnitude < 0.001f);
		Assert.False(node.bVisible);
		// The active goal is also published in this static.
		Assert.Same(node.transform, GameMonoBehaviour.s_transCurrentGoal);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void reactionsSwitchTheGoalAndTheCompassFollowsIt()
	{
		LevelGoalNode node = goalNode(new Vector3(300f, -100f, 0f));
		CompassRotation compass = Scenes.make<CompassRotation>("Compass");
		ReactionDisableLevelGoal disable = Scenes.make<ReactionDisableLevelGoal>("Off", r => r.m_levelGoalNode = node);
		ReactionEnableLevelGoal enable = Scenes.make<ReactionEnableLevelGoal>("On", r => r.m_levelGoalNode = node);
		ReactionActiveCompass compassOff = Scenes.make<ReactionActiveCompass>("CompassOff");
		CompassPlayLevelGoalNodePS play = Scenes.make<CompassPlayLevelGoalNodePS>("Play");
		Engine.Frame();

		// the needle lies flat and turns to the goal
		Vector3 v3Needle = compass.transform.rotation * Vector3.up;
		// The goal lies along +x from the player at the same height, so the needle's up must point
		// along +x.
		Assert.True(Vector3.Dot(v3Needle, Vector3.right) > 0.99f);
		play.react();
		Assert.True(node.transPointer.GetComponent<ParticleSystem>().isPlaying);

		// switched off while hidden on screen, the goal goes at once; switched on, it comes back with its pointer
		node.transform.position = new Vector3(10f, -100f, 0f);
		Engine.Frame();
		// At x 10 the goal is on screen and hidden in this mode, so it is switched off at once,
		// without a fade.
		disable.react();
		Assert.False(node.bActive);
		Assert.False(node.gameObject.activeSelf);
		enable.react();
		Assert.True(node.gameObject.activeSelf && node.transPointer.gameObject.activeSelf);

		compassOff.react();
		node.transform.position = new Vector3(0f, -100f, 300f);
		// With the compass switched off, its rotation must not change even though the goal moved
		// to +z.
		Quaternion quatBefore = compass.transform.rotation;
		Engine.Frame();
		Assert.Equal(quatBefore, compass.transform.rotation);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void thePointerHidesOnceWhenBlendedOutAndASwitchedOffGoalGoesWhenFaded()
	{
		LevelGoalNode node = goalNode(new Vector3(300f, -100f, 40f));
		CountReaction show = Scenes.make<CountReaction>("Show"), hide = Scenes.make<CountReaction>("Hide");
		node.m_arReactionsOnShow = new Reaction[] { show };
		node.m_arReactionsOnHide = new Reaction[] { hide };
		Engine.Frame();
		Assert.True(node.bVisible);

		LevelGoalNode.s_bGlobalActive = false;
		Engine.Frames(3);
		Assert.False(node.bVisible);
		// The first appearance at start fired no show reaction; blending out fired hide once.
		Assert.Equal(new[] { 0, 1 }, new[] { show.m_iCount, hide.m_iCount });

		// blended in again, then switched off while shown: hidden once, gone once faded
		LevelGoalNode.s_bGlobalActive = true;
		Engine.Frame();
		Assert.True(node.bVisible);
		Scenes.make<ReactionDisableLevelGoal>("Off", r => r.m_levelGoalNode = node).react();
		// Two frames are enough for the fade to finish and both objects to be switched off.
		Engine.Frames(2);
		Assert.False(node.gameObject.activeSelf || node.transPointer.gameObject.activeSelf);
		Assert.Equal(new[] { 1, 2 }, new[] { show.m_iCount, hide.m_iCount });
		Assert.Empty(Engine.Exceptions);
	}
}

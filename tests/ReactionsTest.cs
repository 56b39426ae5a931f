// level scripting, triggers (ReactOn*) firing their reactions (Reaction*) as a level's objects join them.
using UnityEngine;
using Xunit;

// counts how often a trigger or a reaction passes on to it (other tests use it too)
public class CountReaction : Reaction
{
	public int m_iCount;

	public override void react()
	{
		// counts every call, including repeated calls within one frame
		++m_iCount;
	}
}

public class ReactionsTest : GameTest
{
	/// <summary>
	/// starts inactive, so enabling it can be seen through activeSelf
	/// </summary>
	private static GameObject inactive(string _strName)
	{
		GameObject go = new GameObject(_strName);
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// a trigger with one reaction, a delay and a mode; with _bIsValue false the reaction is tied
	/// to the trigger's false state rather than its true one
	/// </summary>
	private static ReactOnTrigger trigger(ReactOn.m_enumExecuteMode _mode, float _fDelay, bool _bIsValue, Reaction _reaction)
	{
		return Scenes.make<ReactOnTrigger>("Trigger" + _mode, t =>
		{
			t.m_ExecuteMode = _mode;
			t.m_fDelayExecute = _fDelay;
			t.m_bIsValue = _bIsValue;
			t.m_arrayReactions = new Reaction[] { _reaction };
		});
	}

	[Fact]
	public void intervalTriggerOpensADoorAndScalesItUpAndBackAfterADelay()
	{
		// the interval fires Enable and Delay; after 0.4 s the delay starts the progress, which
		// scales up over 1 s, holds 0.5 s, then scales back over 1 s
		GameObject goDoor = inactive("Door");
		ReactionEnableGameObject enable = Scenes.make<ReactionEnableGameObject>("Enable", r => r.m_gameObject = goDoor);
		ReactionProgressScale scale = Scenes.make<ReactionProgressScale>("Scale", r => r.m_v3Scale = new Vector3(3f, 3f, 3f));
		ReactionAutoProgress progress = Scenes.make<ReactionAutoProgress>("Progress", r =>
		{
			r.m_arrayReactions = new Reaction[] { scale };
			r.m_fIncreaseTime = 1f;
			r.m_fDecreaseDelay = 0.5f;
			r.m_fDecreaseTime = 1f;
		});
		ReactionDelay delay = Scenes.make<ReactionDelay>("Delay", r =>
		{
			r.m_fTimeDelay = 0.4f;
			r.m_arrayReactions = new Reaction[] { progress };
		});
		Scenes.make<ReactOnInterval>("Interval", t =>
		{
			t.m_bRun = true;
			t.m_fInterval = 0.19f;
			t.m_arrayReactions = new Reaction[] { enable, delay };
		});

		Engine.Frames(9);
		Assert.False(goDoor.activeSelf);
		Engine.Frame();
		// the door is still off after 9 frames and on at the 10th, when the first 0.19 interval
		// has passed
		Assert.True(goDoor.activeSelf);
		Engine.Frames(20);
		// still inside the 0.4 s delay, so the scale has not yet moved
		Assert.Equal(Vector3.one, scale.transform.localScale);
		Engine.Frames(26);
		// midway up, the scale is 1 + 0.5 × (3 - 1) = 2
		Assert.InRange(scale.transform.localScale.x, 1.9f, 2.1f);
		Engine.Frames(25);
		Assert.Equal(3f, scale.transform.localScale.x, 3);
		Engine.Frames(20);
		Assert.Equal(3f, scale.transform.localScale.y, 3);
		Engine.Frames(85);
		// the decrease ran its full time, so the scale is back at 1 and the progress has disabled
		// itself
		Assert.Equal(1f, scale.transform.localScale.z, 3);
		Assert.False(progress.enabled);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void executeModesFireOnTheirFramesAfterTheDelay()
	{
		CountReaction countToTrue = Scenes.make<CountReaction>("ToTrue");
		CountReaction countChange = Scenes.make<CountReaction>("Change");
		CountReaction countIsValue = Scenes.make<CountReaction>("IsValue");
		CountReaction countDelayed = Scenes.make<CountReaction>("Delayed");
		CountReaction countExit = Scenes.make<CountReaction>("Exit");
		// five triggers, each fed the same balloon collider; the last, with m_bIsValue false, is
		// counted on exit instead of entry
		ReactOnTrigger[] arTriggers = new ReactOnTrigger[]
		{
			trigger(ReactOn.m_enumExecuteMode.ExecuteOnChangeToTrue, 0f, true, countToTrue),
			trigger(ReactOn.m_enumExecuteMode.ExecuteOnChange, 0f, true, countChange),
			trigger(ReactOn.m_enumExecuteMode.ExecuteOnIsValue, 0f, true, countIsValue),
			trigger(ReactOn.m_enumExecuteMode.ExecuteOnChangeToTrue, 0.05f, true, countDelayed),
			trigger(ReactOn.m_enumExecuteMode.ExecuteOnChangeToTrue, 0f, false, countExit),
		};
		Collider colliderBalloon = new GameObject("Balloon").AddComponent<SphereCollider>();
		System.Action<string> send = strMessage =>
		{
			foreach (ReactOnTrigger t in arTriggers)
				t.gameObject.SendMessage(strMessage, colliderBalloon);
		};

		Engine.Frames(3);
		send("OnTriggerEnter");
		Engine.Frames(2);
		// two frames after entry: ToTrue and Change fire once, IsValue once per frame (2), the
		// 0.05 s delayed trigger not yet, and the exit trigger not at all
		Assert.Equal(new[] { 1, 1, 2, 0, 0 }, new[] { countToTrue.m_iCount, countChange.m_iCount, countIsValue.m_iCount, countDelayed.m_iCount, countExit.m_iCount });
		Engine.Frame();
		// one frame more: IsValue reaches 3 and the delayed trigger fires once
		Assert.Equal(new[] { 1, 1, 3, 1, 0 }, new[] { countToTrue.m_iCount, countChange.m_iCount, countIsValue.m_iCount, countDelayed.m_iCount, countExit.m_iCount });
		send("OnTriggerExit");
		Engine.Frames(2);
		// on exit, Change fires a second time, the exit trigger fires, and IsValue stops at 3
		Assert.Equal(new[] { 1, 2, 3, 1, 1 }, new[] { countToTrue.m_iCount, countChange.m_iCount, countIsValue.m_iCount, countDelayed.m_iCount, countExit.m_iCount });

		// a hit shorter than the delay fires nothing
		send("OnTriggerEnter");
		// one frame inside and out again is shorter than the 0.05 s delay, so the delayed count
		// stays 1 while ToTrue counts the new entry
		Engine.Frame();
		send("OnTriggerExit");
		Engine.Frames(5);
		Assert.Equal(1, countDelayed.m_iCount);
		Assert.Equal(2, countToTrue.m_iCount);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void pingPongDrivesItsDataReactionsThroughTheSharedData()
	{
		GameObject goLight = inactive("Light");
		ReactionOpen open = Scenes.make<ReactionOpen>("Gate", r =>
		{
			r.m_fMaxAngle = 90f;
			r.m_arrayReactionsOnTrue = r.m_arrayReactionsOnFalse = new Reaction[0];
		});
		ReactionEnableGameObject lightOn = Scenes.make<ReactionEnableGameObject>("LightOn", r => r.m_gameObject = goLight);
		ReactionDisableGameObject lightOff = Scenes.make<ReactionDisableGameObject>("LightOff", r => r.m_gameObject = goLight);
		ReactionIfPercentage ifHalf = Scenes.make<ReactionIfPercentage>("IfHalf", r =>
		{
			r.m_fProgressNeeded = 0.5f;
			r.m_arrayReactions = new Reaction[0];
			r.m_arrayReactionsOnTrue = new Reaction[] { lightOn };
			r.m_arrayReactionsOnFalse = new Reaction[] { lightOff };
		});
		Scenes.make<ReactionPingPong>("PingPong", r =>
		{
			r.m_arrayReactions = new Reaction[] { open, ifHalf };
			r.m_fIncreaseTime = r.m_fDecreaseTime = 1f;
			r.m_fIncreaseDelay = r.m_fDecreaseDelay = 0.5f;
		});
		// both data reactions under the ping pong hold one and the same m_reactionData, so its
		// value drives the gate and the check together
		Assert.Same(open.m_reactionData, ifHalf.m_reactionData);

		Engine.Frames(20);
		// a value of 0.4 turns the gate 0.4 × 90 = 36 degrees, and the light stays off below 0.5
		Assert.Equal(0.4f, open.m_reactionData.m_fValue, 3);
		Assert.Equal(36f, open.transform.localEulerAngles.y, 1);
		Assert.False(goLight.activeSelf);
		Engine.Frames(10);
		// the value has passed 0.5, so the light is on
		Assert.True(goLight.activeSelf);
		Engine.Frames(25);
		Assert.Equal(90f, open.transform.localEulerAngles.y, 1);
		Engine.Frames(25);
		Assert.True(goLight.activeSelf);
		Engine.Frames(35);
		// falling back below 0.5, the check fires its false reactions and the light goes off
		Assert.False(goLight.activeSelf);
		Engine.Frames(20);
		Assert.Equal(0f, open.transform.localEulerAngles.y, 1);
		Engine.Frames(35);
		// after reaching 0 and its delay, the value climbs again
		Assert.True(open.fProgress > 0f);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void clickPassesThroughAContainerAndAToggleThatSwitchesAnObject()
	{
		GameObject goBridge = inactive("Bridge");
		CountReaction countEnabled = Scenes.make<CountReaction>("CountEnabled");
		// ReactOnEnable counts each time the bridge is switched on
		goBridge.AddComponent<ReactOnEnable>().m_reaction = countEnabled;
		CountReaction count = Scenes.make<CountReaction>("Count");
		ReactionToggle toggle = Scenes.make<ReactionToggle>("Toggle");
		toggle.m_reactionTrue = Scenes.make<ReactionEnableGameObject>("On", r => r.m_gameObject = goBridge);
		toggle.m_reactionFalse = Scenes.make<ReactionDisableGameObject>("Off", r => r.m_gameObject = goBridge);
		// the container passes a click to the toggle and then to the counter
		ReactionContainer container = Scenes.make<ReactionContainer>("Container", r => r.m_arrayReactions = new Reaction[] { toggle, count });
		ReactOnClick click = Scenes.make<ReactOnClick>("Lever", t => t.m_arrayReactions = new Reaction[] { container });
		ReactionEnableColReactOn lockLever = Scenes.make<ReactionEnableColReactOn>("Lock", r =>
		{
			r.m_reactOn = click;
			r.m_enumMode = ReactionEnableColReactOn.enumMode.Switch;
		});

		// the first click flips the toggle to true, which enables the bridge
		click.click();
		Engine.Frames(2);
		Assert.True(goBridge.activeSelf);
		Assert.True(toggle.value);
		Assert.Equal(1, countEnabled.m_iCount);
		click.click();
		Engine.Frames(2);
		Assert.False(goBridge.activeSelf);
		Assert.Equal(2, count.m_iCount);

		// setting the toggle to its value passes nothing on; a locked lever ignores clicks
		toggle.value = false;
		// the toggle is already false here, so setting it to false fires neither On nor Off
		Assert.False(goBridge.activeSelf);
		// Switch flips the lever's click handling: this call locks it, and the second call below
		// unlocks it
		lockLever.react();
		click.click();
		Engine.Frames(2);
		Assert.Equal(2, count.m_iCount);
		lockLever.react();
		click.click();
		Engine.Frame();
		Assert.Equal(3, count.m_iCount);
		// the bridge was enabled twice, by the first click and by the click after the unlock
		Assert.Equal(2, countEnabled.m_iCount);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void openAndStepTurnFromTheirStartRotationAndAProgressTurnedBackGoesOnFromWhereItIs()
	{
		// a lid given to turn around x, and a door turned around y, both set at 30 degrees around y
		Transform transLid = new GameObject("Lid").transform;
		transLid.localRotation = Quaternion.Euler(0f, 30f, 0f);
		// the lid is a separate transform turned around x, so the chest object's own rotation
		// stays identity
		ReactionOpen openLid = Scenes.make<ReactionOpen>("Chest", r =>
		{
			r.m_transRotate = transLid;
			r.m_enumAxis = ReactionOpen.enumAxis.X;
			r.m_arrayReactionsOnTrue = r.m_arrayReactionsOnFalse = new Reaction[0];
		});
		ReactionOpen openDoor = Scenes.make<ReactionOpen>("Door", r =>
		{
			r.transform.localRotation = Quaternion.Euler(0f, 30f, 0f);
			r.m_arrayReactionsOnTrue = r.m_arrayReactionsOnFalse = new Reaction[0];
		});
		openLid.m_reactionData.m_fValue = 0.5f;
		openLid.react();
		openDoor.m_reactionData.m_fValue = 1f;
		openDoor.react();
		// a value of 0.5 turns the lid 45 degrees around its x after its 30 degree yaw
		Assert.True(Vector3.Angle(transLid.forward, Quaternion.Euler(0f, 30f, 0f) * Quaternion.Euler(45f, 0f, 0f) * Vector3.forward) < 0.1f);
		Assert.Equal(Quaternion.identity, openLid.transform.localRotation);
		// a value of 1 turns the door a full 90 degrees on from its 30 degree start, giving 120
		Assert.Equal(120f, openDoor.transform.localEulerAngles.y, 1);

		// a step turn goes 90 degrees on from where the object stands, each time
		ReactionRotSteps steps = Scenes.make<ReactionRotSteps>("Wheel", r => r.transform.localRotation = Quaternion.Euler(0f, 30f, 0f));
		steps.m_reactionData.m_fValue = 1f;
		steps.react();
		Engine.Frames(60);
		// each step goes 90 degrees on from where the wheel stands: 30, then 120, then 210
		Assert.Equal(120f, steps.transform.localEulerAngles.y, 1);
		steps.react();
		Engine.Frames(60);
		Assert.Equal(210f, steps.transform.localEulerAngles.y, 1);

		// fired again while it falls back, an automatic progress rises from where it is
		ReactionProgressScale scale = Scenes.make<ReactionProgressScale>("Scale");
		ReactionAutoProgress progress = Scenes.make<ReactionAutoProgress>("Progress", r =>
		{
			r.m_arrayReactions = new Reaction[] { scale };
			r.m_fDecreaseDelay = 0.1f;
		});
		progress.react();
		// the progress rises to full, waits its 0.1 delay, then falls below 0.8
		Assert.True(Engine.RunUntil(() => scale.m_reactionData.m_fValue >= 0.99f, 100));
		Assert.True(Engine.RunUntil(() => scale.m_reactionData.m_fValue < 0.8f, 100));
		float fFallen = scale.m_reactionData.m_fValue;
		progress.react();
		Engine.Frame();
		// fired while falling, it rises from the fallen value instead of starting over from 0 or
		// jumping to 1
		Assert.InRange(scale.m_reactionData.m_fValue, fFallen, fFallen + 0.05f);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void moveToPosMovesToItsTargetAndStops()
	{
		ReactionMoveToPos move = Scenes.make<ReactionMoveToPos>("Lift", r =>
		{
			r.m_enumPosType = ReactionMoveToPos.enumPosType.Pos;
			r.m_v3Target = new Vector3(10f, 0f, 0f);
			r.m_fSpeed = 0.5f;
		});
		Flight.camera();
		move.react();
		Engine.Frames(15);
		// at speed 0.5 the lift is between 5 and 7 after 15 frames on its way to x 10
		Assert.InRange(move.transform.position.x, 5f, 7f);
		Engine.Frames(15);
		Assert.Equal(new Vector3(10f, 0f, 0f), move.transform.position);
		// it stops exactly on its target and then disables itself
		Assert.False(move.enabled);
		Assert.Empty(Engine.Exceptions);
	}
}

// strokes make winds that push blowable bodies and fade, circles make twisters that lift, a hold on the balloon brakes.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds a level with the Flight helpers and feeds mouse or touch paths one point per
/// frame. It then finds the winds and twisters made by searching the scene.
/// </summary>
public class DrawWindTest : GameTest
{
	// the level's drawn-wind parts as their prefabs hold them
	static Transform windPrefab()
	{
		// The wind prefab gets a collider, WindBlowDraw and a scale of 10, on the Wind layer.
		return Flight.prefab<Transform>("Wind", t => { t.gameObject.AddComponent<BoxCollider>(); t.gameObject.AddComponent<WindBlowDraw>(); t.localScale = Vector3.one * 10f; }, (int)GameLayer.Wind);
	}

	static Transform twisterPrefab()
	{
		return Flight.prefab<Transform>("Twister", t =>
		{
			// The collider is a column: size 1 × 200 × 1 centred 100 up, so the (20, 1, 20) scale
			// makes it 20 wide and 200 tall above its base.
			BoxCollider box = t.gameObject.AddComponent<BoxCollider>();
			box.center = new Vector3(0f, 100f, 0f);
			box.size = new Vector3(1f, 200f, 1f);
			t.localScale = new Vector3(20f, 1f, 20f);
			Twister twister = t.gameObject.AddComponent<Twister>();
			twister.m_rendererTwister1 = Flight.rend(new GameObject("Blow1"));
			twister.m_rendererTwister2 = Flight.rend(new GameObject("Blow2"));
			twister.m_audioSource = t.gameObject.AddComponent<AudioSource>();
			twister.m_arraySfxTwister = new[] { Scenes.clip("twister", 2f) };
			twister.m_arCmdTurnAroundAxis = new CmdTurnAroundAxis[0];
			twister.m_fForceFactor = 2f;
		}, (int)enumLayer.twister);
	}

	// black, with a red disc in the middle: a drawn circle must go round it
	static Texture2D circleTexture()
	{
		// A 128-pixel square texture; pixels within 40 of (64, 64) are red and the rest are black.
		return tex(128, (x, y) => new Vector2(x - 64, y - 64).magnitude < 40f ? Color.red : Color.black);
	}

	static List<Vector2> line(Vector2 _v2From, Vector2 _v2To, int _iSteps)
	{
		List<Vector2> list = new List<Vector2>();
		// Runs from 0 to _iSteps inclusive, so both ends are included: 10 steps give 11 evenly
		// spaced points.
		for (int i = 0; i <= _iSteps; i++)
			list.Add(Vector2.Lerp(_v2From, _v2To, (float)i / _iSteps));
		return list;
	}

	static List<Vector2> circle(Vector2 _v2Center, float _fRadius, int _iSteps)
	{
		List<Vector2> list = new List<Vector2>();
		for (int i = 0; i <= _iSteps; i++)
		{
			// The angle starts at π/4 and sweeps 2.5π, one and a quarter turns counter-clockwise,
			// so the path closes and runs past its start.
			float fAngle = Mathf.PI * (0.25f + 2.5f * i / _iSteps);
			list.Add(_v2Center + new Vector2(Mathf.Cos(fAngle), Mathf.Sin(fAngle)) * _fRadius);
		}
		return list;
	}

	static void mouse(List<Vector2> _listPoints)
	{
		for (int i = 0; i < _listPoints.Count; i++)
		{
			// The button is held on every point but the last, which releases it; each point gets
			// its own frame.
			Engine.SetMouse(_listPoints[i], i < _listPoints.Count - 1);
			Engine.Frames(1);
		}
	}

	// a finger; on a device the first finger also drives the mouse
	static void touch(List<Vector2> _listPoints, bool _bMouseToo)
	{
		for (int i = 0; i < _listPoints.Count; i++)
		{
			// The first point is Began, the last Ended and the rest Moved. A one-point list gives
			// only Began.
			TouchPhase phase = i == 0 ? TouchPhase.Began : i == _listPoints.Count - 1 ? TouchPhase.Ended : TouchPhase.Moved;
			Engine.SetTouches(new Touch(0, _listPoints[i], phase));
			if (_bMouseToo)
				Engine.SetMouse(_listPoints[i], phase != TouchPhase.Ended);
			Engine.Frames(1);
		}
	}

	static Rigidbody crate(Vector3 _v3Pos, int _iLayer)
	{
		// No gravity, so only winds move the crate.
		return Scenes.make<Rigidbody>("Crate", r => { r.gameObject.layer = _iLayer; r.useGravity = false; r.transform.position = _v3Pos; r.gameObject.AddComponent<BoxCollider>(); });
	}

	/// <summary>
	/// Only enabled WindBlowDraw components count; the tests use this to tell when the winds have
	/// stopped blowing.
	/// </summary>
	static WindBlowDraw[] activeWinds()
	{
		List<WindBlowDraw> list = new List<WindBlowDraw>();
		foreach (WindBlowDraw wind in Object.FindObjectsOfType(typeof(WindBlowDraw)))
			if (wind.enabled)
				list.Add(wind);
		return list.ToArray();
	}

	// the level the winds are drawn in: the camera, the ground and the balloon
	static Player level()
	{
		Flight.camera();
		Flight.ground();
		// The balloon flies at height -100.
		return Flight.player(new Vector3(-50f, -100f, -40f));
	}

	static void mouseInput()
	{
		level();
		Transform transWind = windPrefab(), transTwister = twisterPrefab();
		Scenes.make<MouseInput>("Input", m => { m.m_transWind = transWind; m.m_transTwister = transTwister; m.m_tex2DCircle = circleTexture(); });
	}

	// the Ex input: winds spawned along a finger, each with its visualizer
	static void sphericalInputEx(Transform _transVisualizer)
	{
		Transform transWind = windPrefab(), transTwister = twisterPrefab();
		Scenes.make<SphericalMouseInputEx>("Input", m => { m.m_transSphericalWind = transWind; m.m_transTwister = transTwister; m.m_transSphericalWindVisualizer = _transVisualizer; m.m_transOnPressFeedback = Flight.prefab<Transform>("Feedback"); m.m_tex2DCircle = circleTexture(); m.m_fSphericalWindSpawnDistance = 5f; m.m_fSphericalWindMinDistance = 2f; });
	}

	[Fact]
	public void strokesBlowAndFadeAndACircleLiftsWithMouseInput()
	{
		mouseInput();
		Engine.Frames(2);
		// A 200-pixel drag to the right over 11 points makes a single wind along +x, at the
		// balloon's height of -100.
		mouse(line(new Vector2(400f, 400f), new Vector2(600f, 400f), 10));
		WindBlowDraw[] arWinds = activeWinds();
		Assert.Single(arWinds);
		Assert.True(arWinds[0].m_v3Direction.x > 0.99f);
		Assert.Equal(-100f, arWinds[0].transform.position.y, 2);
		// The crate is put on the Liftable layer at the wind. The trigger messages are sent by
		// hand: one enter, then a stay on each of five frames.
		Rigidbody rigidCrate = crate(arWinds[0].transform.position, (int)GameLayer.Liftable);
		Flight.trigger("OnTriggerEnter", rigidCrate.GetComponent<Collider>());
		for (int i = 0; i < 5; i++)
		{
			Flight.trigger("OnTriggerStay", rigidCrate.GetComponent<Collider>());
			Engine.Frames(1);
		}
		// The crate is pushed along +x with no sideways drift in z.
		Assert.True(rigidCrate.velocity.x > 0f && Mathf.Abs(rigidCrate.velocity.z) < 1e-4f);
		// 300 frames, 6 s at the 50 frames a second that CameraTest's 100 frames for 2 s imply.
		Engine.Frames(300);
		Assert.Empty(activeWinds());

		touch(line(new Vector2(500f, 500f), new Vector2(500f, 300f), 10), true);	// down the screen: towards -z
		arWinds = activeWinds();
		Assert.Single(arWinds);
		Assert.True(arWinds[0].m_v3Direction.z < -0.99f);

		// A mouse circle of radius 120 around (700, 400), 61 points long.
		mouse(circle(new Vector2(700f, 400f), 120f, 60));
		Twister[] arTwisters = (Twister[])Object.FindObjectsOfType(typeof(Twister));
		Assert.Single(arTwisters);
		Assert.Equal(-195f, arTwisters[0].transform.position.y, 1);
		Vector3 v3Center = Camera.main.ScreenToWorldPoint(new Vector3(700f, 400f, 200f));	// the ground under the circle
		// Compared in x and z only: within 3 units of the ground point under the circle's centre.
		Assert.True(Vector2.Distance(new Vector2(v3Center.x, v3Center.z), new Vector2(arTwisters[0].transform.position.x, arTwisters[0].transform.position.z)) < 3f);
		Assert.Single(activeWinds());	// the circle made no new wind
		// Two winds come from the mouse stroke and the touch stroke, and one twister from the
		// circle.
		Assert.Equal(2, InGameStats.m_iTotalWind);
		Assert.Equal(1, InGameStats.m_iTotalTornados);

		// The sheep starts 10 above the twister's base. Entering the trigger puts it into Lift,
		// and within 100 frames it is InAir above the balloon's height.
		LiftableObject liftable = Scenes.make<LiftableObject>("Sheep", l => { l.gameObject.layer = (int)GameLayer.Liftable; l.gameObject.AddComponent<Rigidbody>(); l.gameObject.AddComponent<BoxCollider>(); l.transform.position = arTwisters[0].transform.position + Vector3.up * 10f; l.m_arrayReactionsOnLift = new Reaction[0]; });
		Flight.trigger("OnTriggerEnter", liftable.GetComponent<Collider>());
		Assert.Equal(LiftableObject.enumState.Lift, liftable.m_iState);
		Assert.True(Engine.RunUntil(() => liftable.m_iState == LiftableObject.enumState.InAir, 100));
		Assert.True(liftable.transform.position.y > -100f);
		liftable.rigidbody.velocity = new Vector3(60f, 0f, 0f);	// out of the twister, drifting along x alone: held at the enemies' depth
		// Called by hand, as if the sheep had left the twister's cylinder.
		liftable.exitWindCylinder();
		Engine.Frames(5);
		Assert.Equal(LiftableObject.enumState.InAir, liftable.m_iState);
		Assert.Equal(GameMonoBehaviour.s_iDepthOfEnemies, liftable.transform.position.y, 3);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void holdingTheBalloonBrakesUntilReleasedAndATapClicks()
	{
		mouseInput();
		Rigidbody rigidPlayer = GameMonoBehaviour.s_Player.rigidbody;
		Vector2 v2Balloon = Camera.main.WorldToScreenPoint(rigidPlayer.position);
		Engine.Frames(2);
		rigidPlayer.velocity = new Vector3(3f, 0f, 0f);
		Engine.SetMouse(v2Balloon, true);
		Engine.Frames(10);
		Assert.True(rigidPlayer.velocity.x < 3f);
		Engine.SetMouse(v2Balloon, false);
		Engine.Frames(1);
		// Speed is set again after the release, so any braking still going on would show.
		rigidPlayer.velocity = new Vector3(3f, 0f, 0f);
		Engine.Frames(10);
		Assert.Equal(3f, rigidPlayer.velocity.x, 3);	// the mouse let go: no more braking

		CountReaction counter = Scenes.make<CountReaction>("Counter");
		// A 10-unit box on the Clickable layer at (0, -150, 0). A press and release at (512, 384)
		// must count once on it.
		Scenes.make<ReactOnClick>("Button", r => { r.gameObject.layer = (int)GameLayer.Clickable; r.gameObject.AddComponent<BoxCollider>().size = Vector3.one * 10f; r.transform.position = new Vector3(0f, -150f, 0f); r.m_arrayReactions = new Reaction[] { counter }; });
		Engine.SetMouse(new Vector2(512f, 384f), true);
		Engine.Frames(2);
		Engine.SetMouse(new Vector2(512f, 384f), false);
		Engine.Frames(2);
		Assert.Equal(1, counter.m_iCount);	// a tap on a clickable object
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void touchesOnSphericalInputMakeWindTwistersAndBrake()
	{
		Player player = level();
		Transform transVisualizer = Flight.prefab<Transform>("WindVisualizer", t => { t.gameObject.AddComponent<MeshFilter>(); SphericalWindVisualizerEx v = t.gameObject.AddComponent<SphericalWindVisualizerEx>(); v.m_audioSource = t.gameObject.AddComponent<AudioSource>(); v.m_arraySfxWind = new[] { Scenes.clip("wind", 1f) }; });
		sphericalInputEx(transVisualizer);
		Engine.Frames(2);

		// 16 points over 300 pixels downwards, which the visualizer input turns into several
		// winds.
		touch(line(new Vector2(300f, 600f), new Vector2(300f, 300f), 15), false);	// a stroke no circle: winds along it
		WindBlowDraw[] arWinds = activeWinds();
		Assert.NotEmpty(arWinds);
		Assert.All(arWinds, w => Assert.True(w.m_v3Direction.z < -0.99f && w.fStrength > 0f));
		Assert.Empty(Object.FindObjectsOfType(typeof(Twister)));
		touch(line(new Vector2(600f, 300f), new Vector2(800f, 500f), 15), false);	// a diagonal goes through the circle's middle
		Assert.Empty(Object.FindObjectsOfType(typeof(Twister)));

		touch(circle(new Vector2(700f, 400f), 120f, 60), false);
		Assert.Single(Object.FindObjectsOfType(typeof(Twister)));
		Engine.Frames(300);
		Assert.Empty(activeWinds());

		Vector2 v2Balloon = Camera.main.WorldToScreenPoint(player.transform.position);
		player.rigidbody.velocity = new Vector3(3f, 0f, 0f);
		List<Vector2> listHold = new List<Vector2>();
		// Twenty equal points make one touch held still on the balloon: Began, eighteen Moved
		// frames, then Ended.
		for (int i = 0; i < 20; i++)
			listHold.Add(v2Balloon);
		touch(listHold, false);
		Assert.True(player.rigidbody.velocity.x < 3f);

		// down to the leftmost point, then a spiral inwards: the twister stands under the middle of its bounds (x 350 to 636, y 257 to 528)
		Object[] arTwisters = Object.FindObjectsOfType(typeof(Twister));
		List<Vector2> listSpiral = line(new Vector2(350f, 430f), new Vector2(350f, 400f), 3);
		for (int i = 1; i <= 60; i++)
			listSpiral.Add(new Vector2(500f, 400f) + new Vector2(Mathf.Cos(Mathf.PI * (1f + i / 24f)), Mathf.Sin(Mathf.PI * (1f + i / 24f))) * (150f - i * 0.6f));
		touch(listSpiral, false);
		Twister twister = (Twister)System.Array.Find(Object.FindObjectsOfType(typeof(Twister)), t => System.Array.IndexOf(arTwisters, t) < 0);
		// The middle of the bounds: (350 + 636) / 2 = 493 and (257 + 528) / 2 = 392.5, taken at
		// depth 195.
		Vector3 v3Middle = Camera.main.ScreenToWorldPoint(new Vector3(493f, 392.5f, 195f));
		Assert.InRange(twister.transform.position.x - v3Middle.x, -1f, 1f);
		Assert.InRange(twister.transform.position.z - v3Middle.z, -1f, 1f);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void aFingerOnThePortraitInputDrawsVisualizedWind()
	{
		Player player = level();
		Transform transWind = windPrefab(), transTwister = twisterPrefab();
		Transform transVisualizer = Flight.prefab<Transform>("WindVisualizer", t =>
		{
			t.gameObject.AddComponent<MeshRenderer>();
			t.gameObject.AddComponent<MeshFilter>();
			SphericalWindVisualizer v = t.gameObject.AddComponent<SphericalWindVisualizer>();
			v.m_audioSource = t.gameObject.AddComponent<AudioSource>();
			v.m_arraySfxWind = new[] { Scenes.clip("wind", 1f) };
			v.m_particleSystemAnchor = new GameObject("Anchor").AddComponent<ParticleSystem>();
			v.m_particleSystemAnchor.gameObject.AddComponent<ParticleSystemRenderer>().sharedMaterial = new Material((Shader)null);
			v.m_transFirstObject = new GameObject("Head").transform;
		});
		// The input's spawn distance runs between 2 and 10.
		Scenes.make<SphericalMouseInput>("Input", m => { m.m_transSphericalWind = transWind; m.m_transTwister = transTwister; m.m_transSphericalWindVisualizer = transVisualizer; m.m_tex2DCircle = circleTexture(); m.m_fSphericalSpawnDistanceMinMax = new Vector2(2f, 10f); });
		Engine.Frames(2);

		touch(line(new Vector2(300f, 400f), new Vector2(600f, 400f), 15), true);
		WindBlowDraw[] arWinds = activeWinds();
		Assert.NotEmpty(arWinds);
		Assert.All(arWinds, w => Assert.True((w.m_v3Direction.x > 0.99f || w.m_v3Direction == Vector3.zero) && w.sphericalWindVisualizer != null));	// the first one from the touch-down point to itself
		Engine.Frames(300);
		Assert.Empty(activeWinds());

		// a second finger, alone on the screen, held on the balloon brakes it until lifted
		Vector2 v2Balloon = Camera.main.WorldToScreenPoint(player.transform.position);
		player.rigidbody.velocity = new Vector3(3f, 0f, 0f);
		// The second finger is id 1, pressed for one frame and then Stationary for 20 frames.
		Engine.SetTouches(new Touch(1, v2Balloon, TouchPhase.Began));
		Engine.Frame();
		Engine.SetTouches(new Touch(1, v2Balloon, TouchPhase.Stationary));
		Engine.Frames(20);
		Assert.True(player.rigidbody.velocity.x < 3f);
		Engine.SetTouches(new Touch(1, v2Balloon, TouchPhase.Ended));
		Engine.Frame();
		// After the Ended frame, no touches are left on the screen.
		Engine.SetTouches();
		player.rigidbody.velocity = new Vector3(3f, 0f, 0f);
		Engine.Frames(10);
		Assert.Equal(3f, player.rigidbody.velocity.x, 3);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void theExVisualizerDrawsARibbonThatGoesAndOnlySoManyWindsBlow()
	{
		level();
		// The queue may hold at most three winds.
		PlayerProfile.m_iMaxWinds = 3;
		Material matDebug = new Material((Shader)null);
		SphericalWindVisualizerExMaster master = Scenes.make<SphericalWindVisualizerExMaster>("VisualizerMaster", m => { m.m_material = matDebug; m.m_materialWind = new Material((Shader)null); });
		master.overrideMaterial();	// the debug look on: a new visualizer wears it
		Transform transVisualizer = Flight.prefab<Transform>("WindVisualizer", t =>
		{
			SphericalWindVisualizerEx v = t.gameObject.AddComponent<SphericalWindVisualizerEx>();
			// The prefab's own MeshRenderer, kept so the test can check the material it wears.
			v.m_meshRenderer = t.GetComponent<MeshRenderer>();
			v.m_audioSource = t.gameObject.AddComponent<AudioSource>();
			v.m_arraySfxWind = new[] { Scenes.clip("wind", 1f) };
			t.gameObject.AddComponent<SphericalWindVisualizerExController>();
		});
		sphericalInputEx(transVisualizer);
		Engine.Frames(2);

		touch(line(new Vector2(300f, 600f), new Vector2(300f, 300f), 15), false);
		Object[] arVisualizers = Object.FindObjectsOfType(typeof(SphericalWindVisualizerEx));
		Assert.Single(arVisualizers);
		SphericalWindVisualizerEx visualizer = (SphericalWindVisualizerEx)arVisualizers[0];
		Assert.Same(matDebug, visualizer.m_meshRenderer.sharedMaterial);
		Vector3[] arVertices = visualizer.GetComponent<MeshFilter>().sharedMesh.vertices;
		Assert.True(arVertices.Length > 10);
		for (int i = 0; i < arVertices.Length; i += 2)	// a ribbon along the stroke (towards -z), m_fRadius to either side
		{
			// Each pair i, i + 1 holds the ribbon's two edges at one point: 2 × m_fRadius apart in
			// x, with the same z. Each pair lies further along -z than the one before.
			Assert.Equal(2f * visualizer.m_fRadius, arVertices[i].x - arVertices[i + 1].x, 3);
			Assert.Equal(arVertices[i].z, arVertices[i + 1].z, 3);
			Assert.True(i == 0 || arVertices[i].z < arVertices[i - 2].z);
		}

		// The stroke made more winds than fit, yet only m_iMaxWinds of them are queued.
		Assert.True(InGameStats.m_iTotalWind > 4);
		Assert.Equal(3, ObjectManager.WindQueue.Count);	// no more than m_iMaxWinds queued
		Engine.Frames(20);
		Assert.Equal(3, activeWinds().Length);	// the oldest faded fast
		Engine.Frames(300);
		// After 300 frames, the visualizer is gone along with its winds.
		Assert.Empty(Object.FindObjectsOfType(typeof(SphericalWindVisualizerEx)));
		Assert.Empty(activeWinds());
		Assert.Empty(Engine.Exceptions);
	}
}

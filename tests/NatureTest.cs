// rain falling on a plant fires its ReactionPlant and the plant grows its branches; the rain's own animation.
using System.Linq;
using UnityEngine;
using Xunit;

public class NatureTest : GameTest
{
	/// <summary>
	/// layer of the rain box; the same box far above the soil fires nothing, and only once it
	/// overlaps the soil does the plant start growing
	/// </summary>
	const int c_iLayerRain = 14;

	/// <summary>
	/// a part for the plant to copy: a renderer plus a GrowPoint whose m_gobjGrowPoint is a child
	/// "Tip" set _fGrowHeight above the part's origin, so a branch of height 2 ends 2 units up
	/// while a leaf cap's tip sits at its own origin
	/// </summary>
	private static GameObject piece(string _strName, float _fGrowHeight)
	{
		GameObject go = new GameObject(_strName);
		go.AddComponent<MeshRenderer>();
		GameObject goTip = new GameObject("Tip");
		goTip.transform.parent = go.transform;
		goTip.transform.localPosition = new Vector3(0f, _fGrowHeight, 0f);
		go.AddComponent<GrowPoint>().m_gobjGrowPoint = goTip;
		return Engine.Prefab(go);
	}

	/// <summary>
	/// a PlantGrow under its own container with a collider holder, three target transforms at x -6,
	/// 0 and 6 at height 12, one branch and one leaf part, and a height of 6 that the tallest tip
	/// is checked against
	/// </summary>
	private static PlantGrow plant()
	{
		Transform transContainer = new GameObject("PlantContainer").transform;
		return Scenes.make<PlantGrow>("Plant", p =>
		{
			p.transform.parent = transContainer;
			p.m_transColliders = new GameObject("Colliders").transform;
			p.m_rigidbodyCollider = p.m_transColliders.gameObject.AddComponent<Rigidbody>();
			p.m_gobjBoxCollider = new GameObject("Box");
			p.m_gobjCylinderCollider = new GameObject("Cylinder");
			p.m_arrayTargetPositions = new[] { -6f, 0f, 6f }.Select(x => { Transform t = new GameObject("Target").transform; t.position = new Vector3(x, 12f, 0f); return t; }).ToArray();
			p.m_arrayPlantCylinders = new[] { piece("Branch", 2f) };
			p.m_arrayLeafCaps = new[] { piece("Leaf", 0f) };
			p.m_audioSource = p.gameObject.AddComponent<AudioSource>();
			p.m_fHeight = 6f;
		});
	}

	[Fact]
	public void rainOnThePlantFiresItsReactionAndThePlantGrowsItsBranches()
	{
		// the balloon far below keeps out of the plant's way; Flight.player also supplies a
		// LoadingHandler if none is set
		Flight.player(new Vector3(0f, -100f, 0f));
		PlantGrow plant = NatureTest.plant();
		ReactionPlant grow = Scenes.make<ReactionPlant>("Grow", r => r.m_plantGrow = plant);
		// the soil is a box 4 wide at the origin, spanning y -2 to 2; a rain hit passes to the
		// grow reaction, and nothing is fired on true
		LightningTest.boxAt<ReactOnRain>("Soil", Vector3.zero, Vector3.one * 4f, 0, r => { r.m_arrayReactions = new Reaction[] { grow }; r.m_arrayReactionsOnTrue = new Reaction[0]; });
		BoxCollider colRain = LightningTest.boxAt<BoxCollider>("Rain", new Vector3(0f, 50f, 0f), Vector3.one * 4f, c_iLayerRain);
		LightningTest.physics();
		Engine.Frames(5);
		// the parts made by piece are not found here, so every GrowPoint counted later is a copy
		// the growing plant made
		Assert.Empty(Object.FindObjectsOfType(typeof(GrowPoint)));

		// the rain cloud drifts over the plant
		colRain.transform.position = new Vector3(0f, 1f, 0f);
		// at y = 1 the rain box spans y -1 to 3 and so overlaps the soil
		Engine.Frame();
		Assert.Equal((int)GameLayer.Plant, plant.m_gobjBoxCollider.layer);
		// the joint on the collider holder appears once growing is done; RunUntil gives up after
		// 5000 steps, which fails the assert
		Assert.True(Engine.RunUntil(() => plant.m_transColliders.GetComponent<ConfigurableJoint>() != null, 5000));
		// copies keep the part's name, so "Branch" picks out branches; at least one must hang from
		// the plant, one from another branch, and one tip must reach m_fHeight 6
		GrowPoint[] arBranches = Object.FindObjectsOfType(typeof(GrowPoint)).Cast<GrowPoint>().Where(g => g.name.StartsWith("Branch")).ToArray();
		Assert.True(arBranches.Length >= 3);
		Assert.Contains(arBranches, g => g.transform.parent == plant.transform);
		Assert.Contains(arBranches, g => g.transform.parent != null && g.transform.parent.name.StartsWith("Branch"));
		Assert.Contains(arBranches, g => g.m_gobjGrowPoint.transform.position.y >= plant.m_fHeight);
		Engine.Frames(250);
		// leaves come after the branches, so they are checked 250 frames later, grown to at least
		// 2 across x
		Assert.Contains(Object.FindObjectsOfType(typeof(GrowPoint)).Cast<GrowPoint>(), g => g.name.StartsWith("Leaf") && g.transform.localScale.x >= 2f);
		Assert.False(plant.m_rigidbodyCollider.isKinematic);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void aPlantGrownAgainAfterItDiedGrowsAsItDidTheFirstTime()
	{
		Flight.player(new Vector3(0f, -100f, 0f));
		PlantGrow plant = NatureTest.plant();
		int[] arBranches = new int[2];
		// each round puts a new System.Random seeded with 7 into Random's private s_random before
		// StartGrow, so both growths draw the same numbers and must give the same branch count
		for (int i = 0; i < 2; i++)
		{
			// the same random numbers each time
			typeof(Random).GetField("s_random", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, new System.Random(7));
			plant.StartGrow();
			Assert.True(Engine.RunUntil(() => plant.m_transColliders.GetComponent<ConfigurableJoint>() != null, 5000));
			arBranches[i] = Object.FindObjectsOfType(typeof(GrowPoint)).Count(g => g.name.StartsWith("Branch"));
			plant.StartDie();
			// StartDie has to remove every GrowPoint, or the second count would include what the
			// first growth left
			Assert.True(Engine.RunUntil(() => Object.FindObjectsOfType(typeof(GrowPoint)).Length == 0, 5000));
		}
		Assert.True(arBranches[0] > 6);
		Assert.Equal(arBranches[0], arBranches[1]);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void shadowsLieOnTheGroundTurnedOnlyAroundY()
	{
		// the ground box is centered at -195 and is 10 high, so its top lies at -190
		LightningTest.boxAt<BoxCollider>("Ground", new Vector3(0f, -195f, 0f), new Vector3(1000f, 10f, 1000f), (int)GameLayer.Ground);
		// the rock is 20 high and centered at -170 at x 100, so its top lies at -160
		LightningTest.boxAt<BoxCollider>("Rock", new Vector3(100f, -170f, 0f), Vector3.one * 20f, (int)GameLayer.Environment);
		// with m_bStartOnly the setter places itself once: from (100, -100, 0) it drops onto the
		// rock top at -160, keeps only its 30 degree yaw, then disables itself
		ShadowPositionSetter once = Scenes.make<ShadowPositionSetter>("Once", s => { s.m_bStartOnly = true; s.transform.position = new Vector3(100f, -100f, 0f); s.transform.rotation = Quaternion.Euler(20f, 30f, 10f); });
		Transform transShadow = new GameObject("Shadow").transform;
		ShadowPositionSetter item = Scenes.make<ShadowPositionSetter>("Item", s =>
		{
			s.m_transShadow = transShadow;
			s.gameObject.AddComponent<Rigidbody>().useGravity = false;
			s.transform.rotation = Quaternion.Euler(40f, 60f, 0f);
		});
		// the item slides along x without gravity, so its shadow must follow x each frame, lie on
		// the ground top at -190 and keep only the item's 60 degree yaw
		item.rigidbody.velocity = new Vector3(50f, 0f, 0f);
		Engine.Frames(5);
		Assert.Equal(new Vector3(100f, -160f, 0f), once.transform.position);
		Assert.False(once.enabled);
		Assert.Equal(item.transform.position.x, transShadow.position.x);
		Assert.Equal(-190f, transShadow.position.y);
		Assert.True(Vector3.Distance(once.transform.forward, Quaternion.Euler(0f, 30f, 0f) * Vector3.forward) < 0.001f);
		Assert.True(Vector3.Distance(transShadow.forward, Quaternion.Euler(0f, 60f, 0f) * Vector3.forward) < 0.001f);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void rainCloudGrowsInThenSinksAwayAndStopsAtOnceWhileSinking()
	{
		ReactionRainAnim rain = Scenes.make<ReactionRainAnim>("RainCloud", r =>
		{
			r.m_renderAnim = r.gameObject.AddComponent<MeshRenderer>();
			r.m_renderAnim.sharedMaterial = new Material((Shader)null);
			r.m_transToScale = r.transform;
			r.transform.position = new Vector3(0f, -20f, 0f);
			r.m_v3Scale = Vector3.one * 3f;
		});
		ReactionStopRain stop = Scenes.make<ReactionStopRain>("Stop", r => r.m_reactionRainAnim = rain);
		rain.react();
		// after 60 frames the grow-in is over, so the cloud has its full scale of 3 and an opaque
		// material
		Engine.Frames(60);
		Assert.Equal(Vector3.one * 3f, rain.transform.localScale);
		Assert.Equal(1f, rain.m_matAnim.color.a, 3);

		// stopped while raining, it sinks to its target height and fades, then it is off
		stop.react();
		// sinking from -20 to -80 over 60 frames, the cloud is near -50 after the first 30
		Engine.Frames(30);
		Assert.InRange(rain.transform.position.y, -60f, -50f);
		Engine.Frames(30);
		Assert.Equal(-80f, rain.transform.position.y);
		Assert.False(rain.enabled || rain.m_renderAnim.enabled);

		// started again it is back at its height; stopped while it sinks away, it goes off at once
		rain.react();
		// react puts the cloud straight back at its start height within the call, before any frame
		// runs
		Assert.Equal(-20f, rain.transform.position.y);
		rain.react();
		Engine.Frame();
		stop.react();
		// checked right after stop, with no frame in between
		Assert.False(rain.enabled || rain.m_renderAnim.enabled);
		Assert.Empty(Engine.Exceptions);
	}
}

// a ReactionBolt makes LightningX strike between its points and fire the ReactOnBolt in its way.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// the host's physics: each fixed step, colliders whose boxes overlap (none on layer 31) get OnTriggerEnter, then OnTriggerStay
public class TriggerHost : MonoBehaviour
{
	/// <summary>
	/// Pairs that overlapped in the previous step. A pair found again gets OnTriggerStay, a new one
	/// OnTriggerEnter. Pairs that separate get no message.
	/// </summary>
	private HashSet<KeyValuePair<Collider, Collider>> m_setPairs = new HashSet<KeyValuePair<Collider, Collider>>();

	/// <summary>
	/// Only BoxCollider and SphereCollider are handled. A sphere counts as a cube of side 2r, so
	/// radius 1 gives size (2, 2, 2).
	/// </summary>
	private static Bounds box(Collider _col)
	{
		BoxCollider box = _col as BoxCollider;
		SphereCollider sphere = _col as SphereCollider;
		Vector3 v3Center = box != null ? box.center : sphere.center, v3Size = box != null ? box.size : Vector3.one * sphere.radius * 2f;
		// Starting with zero size at the world center means Encapsulate grows the bounds only out
		// to the transformed corners.
		Bounds b = new Bounds(_col.transform.TransformPoint(v3Center), Vector3.zero);
		// Bits 0, 1 and 2 of i choose -0.5 or +0.5 on x, y and z. For example, i = 5 (binary 101)
		// gives the corner (0.5, -0.5, 0.5) times the size.
		for (int i = 0; i < 8; i++)
			b.Encapsulate(_col.transform.TransformPoint(v3Center + Vector3.Scale(new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2 & 1) - 0.5f), v3Size)));
		return b;
	}

	private void FixedUpdate()
	{
		// Only enabled colliders on objects active in the hierarchy take part.
		Collider[] arCols = FindObjectsOfType(typeof(Collider)).Cast<Collider>().Where(c => c.enabled && c.gameObject.activeInHierarchy && c.gameObject.layer != (int)enumLayer.IgnoreAll).ToArray();
		HashSet<KeyValuePair<Collider, Collider>> setNow = new HashSet<KeyValuePair<Collider, Collider>>();
		for (int i = 0; i < arCols.Length; i++)
			for (int j = i + 1; j < arCols.Length; j++)
				if (arCols[i].gameObject != arCols[j].gameObject && box(arCols[i]).Intersects(box(arCols[j])))
				{
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(arCols[i], arCols[j]);
					setNow.Add(pair);
					string strMessage = m_setPairs.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
					// DontRequireReceiver lets objects without a handler for the message get it
					// without error.
					arCols[i].gameObject.SendMessage(strMessage, arCols[j], SendMessageOptions.DontRequireReceiver);
					arCols[j].gameObject.SendMessage(strMessage, arCols[i], SendMessageOptions.DontRequireReceiver);
				}
		// Replacing the set drops pairs that no longer overlap, so a later overlap is an Enter
		// again.
		m_setPairs = setNow;
	}
}

public class LightningTest : GameTest
{
	// the host's physics, made after the scene so that it steps after every FixedUpdate (as Unity's physics)
	internal static void physics()
	{
		new GameObject("TriggerHost").AddComponent<TriggerHost>();
	}

	/// <summary>
	/// Builds the component on a new object with this position, layer and box size. _setup runs
	/// last, inside make's setup.
	/// </summary>
	public static T boxAt<T>(string _strName, Vector3 _v3Pos, Vector3 _v3Size, int _iLayer, System.Action<T> _setup = null) where T : Component
	{
		return Scenes.make<T>(_strName, c =>
		{
			c.transform.position = _v3Pos;
			c.gameObject.layer = _iLayer;
			c.gameObject.AddComponent<BoxCollider>().size = _v3Size;
			if (_setup != null)
				_setup(c);
		});
	}

	// the prefab of a bolt's pieces
	private static Transform xPlane()
	{
		return Flight.prefab<MeshRenderer>("XPlane").transform;
	}

	private LightningX lightning()
	{
		Transform transPlane = xPlane();
		return Scenes.make<LightningX>("LightningX", l =>
		{
			l.m_matBolt = new Material((Shader)null);
			l.m_transXPlanes = transPlane;
			l.m_audioSource = l.gameObject.AddComponent<AudioSource>();
			l.m_arraySfxThunder = new AudioClip[] { new AudioClip() };
			// The lightning's own box is 10 wide and spans y 0 to 130 above its origin (center 65,
			// height 130).
			l.gameObject.AddComponent<BoxCollider>().center = new Vector3(0f, 65f, 0f);
			l.GetComponent<BoxCollider>().size = new Vector3(10f, 130f, 10f);
			l.enabled = false;
		});
	}

	[Fact]
	public void boltStrikesBetweenItsPointsAndFiresTheReactOnBoltInItsWay()
	{
		Flight.camera();
		LightningX lightningX = lightning();
		CountReaction probeHit = Scenes.make<CountReaction>("Hit"), probeMiss = Scenes.make<CountReaction>("Miss");
		// "InTheWay" sits at x 3, near the line below the cloud at x 0, and "Aside" at x 60. Only
		// the first probe may count a hit.
		boxAt<ReactOnBolt>("InTheWay", new Vector3(3f, -120f, 0f), Vector3.one * 4f, 0, r => r.m_arrayReactions = new Reaction[] { probeHit });
		boxAt<ReactOnBolt>("Aside", new Vector3(60f, -120f, 0f), Vector3.one * 4f, 0, r => r.m_arrayReactions = new Reaction[] { probeMiss });
		boxAt<BoltTarget>("Target", new Vector3(2f, -150f, 0f), Vector3.one * 4f, (int)GameLayer.BoltTarget);
		boxAt<BoltTarget>("HigherTarget", new Vector3(-3f, -90f, 0f), Vector3.one * 4f, (int)GameLayer.BoltTarget);
		ReactionBolt bolt = Scenes.make<ReactionBolt>("Cloud", r => r.transform.position = new Vector3(0f, -50f, 0f));
		// Made after every scene object, as the comment on physics() requires.
		physics();
		Engine.Frame();

		bolt.react();
		// Right after react the lightning is locked and has played one thunder clip.
		Assert.True(lightningX.bLocked);
		Assert.Equal(1, lightningX.m_audioSource.oneShotCount);
		Engine.Frames(10);
		Assert.Equal(1, probeHit.m_iCount);
		Assert.Equal(0, probeMiss.m_iCount);
		// After 10 frames the lightning is on IgnoreAll, which TriggerHost skips.
		Assert.Equal((int)enumLayer.IgnoreAll, lightningX.gameObject.layer);
		// Every MeshRenderer counts as a piece. A piece's tail is its position minus forward times
		// half its z scale: a piece centered at (2, -148, 0) facing up with z scale 4 ends at (2,
		// -150, 0), the first target.
		List<Transform> listPieces = Object.FindObjectsOfType(typeof(MeshRenderer)).Select(r => ((MeshRenderer)r).transform).ToList();
		Assert.True(listPieces.Count > 30);
		Assert.Contains(listPieces, t => t.position.y < -170f);
		Assert.Contains(listPieces, t => t.position.y > -50f && t.position.y < -10f);
		// a branch reaches down to each bolt target beside the main line
		foreach (Vector3 v3Target in new[] { new Vector3(2f, -150f, 0f), new Vector3(-3f, -90f, 0f) })
			Assert.Contains(listPieces, t => Vector3.Distance(t.position - t.forward * t.localScale.z / 2f, v3Target) < 0.01f);

		// a second strike while the bolt lives waits, then strikes once the lightning is free
		bolt.react();
		// The second react finds the lightning locked, so the bolt stays enabled and waits.
		Assert.True(bolt.enabled);
		Assert.True(Engine.RunUntil(() => !lightningX.bLocked, 200));
		Engine.Frames(2);
		// Two frames after the lock frees, the waiting strike has locked it again and disabled the
		// bolt. The sound and hit counts then reach 2.
		Assert.True(lightningX.bLocked);
		Assert.False(bolt.enabled);
		Assert.Equal(2, lightningX.m_audioSource.oneShotCount);
		Assert.Equal(2, probeHit.m_iCount);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void aBurnedMeshTargetIsWholeAgainWhenEnabledAgain()
	{
		// "Whole" starts active and "Burned" inactive.
		Transform transWhole = new GameObject("Whole").transform, transBurned = new GameObject("Burned").transform;
		transBurned.gameObject.SetActive(false);
		BoltTarget target = boxAt<BoltTarget>("Tree", new Vector3(0f, -150f, 0f), Vector3.one * 4f, (int)GameLayer.BoltTarget, t => { t.m_transFirst = transWhole; t.m_transBurned = transBurned; t.m_scriptsToStop = new MonoBehaviour[0]; });
		Engine.Frame();
		// The hit swaps them: Burned shows and Whole hides.
		target.hitByBolt(Vector3.zero);
		Assert.True(transBurned.gameObject.activeSelf && !transWhole.gameObject.activeSelf);
		// Disabling and re-enabling the target restores the whole version.
		target.gameObject.SetActive(false);
		target.gameObject.SetActive(true);
		Assert.True(transWhole.gameObject.activeSelf && !transBurned.gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void staticLightningSwitchedOnStartsAfterItsDelayWithItsPiecesFromStartToEnd()
	{
		Flight.camera();
		Transform transPlane = xPlane();
		LightningStatic wall = Scenes.make<LightningStatic>("Wall", l =>
		{
			(l.m_transStart = new GameObject("From").transform).position = new Vector3(-40f, -100f, 0f);
			(l.m_transEnd = new GameObject("To").transform).position = new Vector3(40f, -100f, 0f);
			l.m_transXPlanes = transPlane;
			l.m_renderVis = new GameObject("Vis").AddComponent<MeshRenderer>();
			l.m_renderVis.transform.parent = l.transform;
			l.m_capCollFirst = (l.m_goCollFirst = new GameObject("Cap1")).AddComponent<BoxCollider>();
			l.m_capCollSecond = (l.m_goCollSecond = new GameObject("Cap2")).AddComponent<BoxCollider>();
			l.m_audioSource = l.gameObject.AddComponent<AudioSource>();
			l.m_psStartPos = new GameObject("Spark1").AddComponent<ParticleSystem>();
			l.m_psEndPos = new GameObject("Spark2").AddComponent<ParticleSystem>();
			l.enabled = false;
		});
		ReactionScriptEnable switchOn = Scenes.make<ReactionScriptEnable>("On", r => { r.m_MonoScript = wall; r.m_bValue = true; });
		System.Func<MeshRenderer[]> pieces = () => Object.FindObjectsOfType(typeof(MeshRenderer)).Cast<MeshRenderer>().Where(r => r.name.StartsWith("XPlane")).ToArray();
		Engine.Frame();
		// Before switching on, the first cap is on IgnoreAll and 10 pieces exist, all disabled.
		Assert.Equal((int)enumLayer.IgnoreAll, wall.m_goCollFirst.layer);
		Assert.Equal(10, pieces().Count(r => !r.enabled));
		// The second cap's z size of 80 equals the distance from the start at x -40 to the end at
		// x 40.
		Assert.Equal(80f, wall.m_capCollSecond.size.z);

		// switched on, it sparks at once and strikes after its delay, a wall of pieces from its start to its end
		switchOn.react();
		Engine.Frame();
		// One frame after switching on, the start sparks play while the wall itself is still on
		// IgnoreAll.
		Assert.True(wall.m_psStartPos.isPlaying);
		Assert.Equal((int)enumLayer.IgnoreAll, wall.gameObject.layer);
		Engine.Frames(30);
		Assert.Equal(15, wall.gameObject.layer);
		Assert.Equal((int)GameLayer.Damage, wall.m_goCollFirst.layer);
		// After 30 frames every piece is enabled at y -100, with |x| under 50, covering -40 to 40.
		Assert.True(pieces().All(r => r.enabled && r.transform.position.y == -100f && Mathf.Abs(r.transform.position.x) < 50f));

		// switched off, it is gone from the triggers and from sight
		switchOn.m_bValue = false;
		switchOn.react();
		// Switching off acts at once: it is checked with no frame in between.
		Assert.Equal((int)enumLayer.IgnoreAll, wall.m_goCollSecond.layer);
		Assert.True(pieces().All(r => !r.enabled));
		Assert.Empty(Engine.Exceptions);
	}
}

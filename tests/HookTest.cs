// the magnet hook connects to an eyelet on its reaction and lets go on the next.
using UnityEngine;
using Xunit;

public class HookTest : GameTest
{
	/// <summary>
	/// The layer a thrown hook sits on. Both the eyelet connection and the range trigger below
	/// depend on a collider being on this layer.
	/// </summary>
	const int c_iLayerHook = 19;

	/// <summary>
	/// A template with a rigidbody and a configurable joint. Two of these serve as the hook's
	/// ordinary chain segment and its hook segment.
	/// </summary>
	static Transform segment(string _strName)
	{
		return Flight.prefab<Transform>(_strName, t => { t.gameObject.AddComponent<Rigidbody>(); t.gameObject.AddComponent<ConfigurableJoint>(); });
	}

	/// <summary>
	/// A kinematic eyelet at (0, -110, 0), the same point as the hook, so trigger messages can be
	/// sent without moving anything. Its own joint is what gets locked on connect, and the two
	/// counters record connect and disconnect.
	/// </summary>
	static ReactOnHook eyeletAt(string _strName, CountReaction _counterOn, CountReaction _counterOff)
	{
		return Scenes.make<ReactOnHook>(_strName, r =>
		{
			r.gameObject.AddComponent<Rigidbody>().isKinematic = true;
			r.gameObject.AddComponent<BoxCollider>();
			r.transform.position = new Vector3(0f, -110f, 0f);
			r.m_JointConnect = r.gameObject.AddComponent<ConfigurableJoint>();
			r.m_enumType = Hook.enumTargetType.EYELET;
			r.m_arrayReactions = new Reaction[0];
			r.m_arrayReactionsOnConnect = new Reaction[] { _counterOn };
			r.m_arrayReactionsOnDisconnect = new Reaction[] { _counterOff };
		});
	}

	[Fact]
	public void theHookConnectsToTheEyeletAndLetsGo()
	{
		Flight.camera();
		Player player = Flight.player(new Vector3(0f, -100f, 0f));
		player.m_transBasket.gameObject.AddComponent<Rigidbody>();
		Transform transSegment = segment("Chain"), transHookSegment = segment("HookSegment");
		// The hook starts disabled, with a sphere of radius 2 placed at the eyelet.
		Hook hook = Scenes.make<Hook>("Hook", h => { h.m_transChainSegment = transSegment; h.m_transChainSegmentHook = transHookSegment; h.m_audioSource = h.gameObject.AddComponent<AudioSource>(); h.gameObject.AddComponent<SphereCollider>().radius = 2f; h.transform.position = new Vector3(0f, -110f, 0f); h.enabled = false; });
		CountReaction counterOn = Scenes.make<CountReaction>("OnConnect"), counterOff = Scenes.make<CountReaction>("OnDisconnect");
		ReactOnHook eyelet = eyeletAt("Eyelet", counterOn, counterOff);
		ReactionHook reactionHook = Scenes.make<ReactionHook>("UseHook", r => r.m_reactOnHook = eyelet);
		Engine.Frames(2);
		// After two frames the hook is expected to have registered itself as ObjectManager.m_hook.
		Assert.Same(hook, ObjectManager.m_hook);

		// The reaction throws the hook onto layer 19. The trigger is then sent by hand, because
		// the hook already overlaps the eyelet.
		reactionHook.react();
		Assert.Equal(c_iLayerHook, hook.gameObject.layer);
		Flight.trigger("OnTriggerEnter", hook.GetComponent<Collider>());
		Engine.Frames(1);
		Assert.Equal(1, counterOn.m_iCount);
		// Connecting is expected to lock the joint's x motion and give it a connected body.
		Assert.Equal(ConfigurableJointMotion.Locked, eyelet.m_JointConnect.xMotion);
		Assert.NotNull(eyelet.m_JointConnect.connectedBody);
		reactionHook.react();	// the same eyelet again: let go

		// Letting go is expected to count one disconnect, clear the connected body, free the x
		// motion, and let the hook disable itself within 50 frames.
		Assert.Equal(1, counterOff.m_iCount);
		Assert.Null(eyelet.m_JointConnect.connectedBody);
		Assert.Equal(ConfigurableJointMotion.Free, eyelet.m_JointConnect.xMotion);
		Assert.True(Engine.RunUntil(() => !hook.enabled, 50));
		Assert.Equal(Hook.enumState.FREE, hook.react(null));	// free again: a new throw starts

		// hooked to the eyelet, a reaction for a second eyelet moves the hook there and lets the first go
		Engine.Frames(1);
		reactionHook.react();
		Flight.trigger("OnTriggerEnter", hook.GetComponent<Collider>());
		Engine.Frames(1);
		Assert.Equal(2, counterOn.m_iCount);
		// Reacting for a second eyelet while hooked should connect there (the third connect) and
		// release the first eyelet, which counts its second disconnect.
		ReactOnHook eyeletTwo = eyeletAt("EyeletTwo", counterOn, Scenes.make<CountReaction>("OffTwo"));
		Scenes.make<ReactionHook>("UseHookTwo", r => r.m_reactOnHook = eyeletTwo).react();
		Flight.trigger("OnTriggerEnter", hook.GetComponent<Collider>());
		Engine.Frames(1);
		Assert.Equal(3, counterOn.m_iCount);
		Assert.NotNull(eyeletTwo.m_JointConnect.connectedBody);
		Assert.Null(eyelet.m_JointConnect.connectedBody);
		Assert.Equal(2, counterOff.m_iCount);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void theRangeFiresWhenTheThrownHookPassesAndTheMagnetPulls()
	{
		CountReaction counter = Scenes.make<CountReaction>("InRange");
		ReactOnHookRange range = Scenes.make<ReactOnHookRange>("Range", r => { r.gameObject.AddComponent<BoxCollider>(); r.m_arrayReactions = new Reaction[0]; r.m_arrayReactionsInRange = new Reaction[] { counter }; });
		// A plain collider on the default layer stands in for the hook, so no connect is expected
		// until its layer is changed.
		SphereCollider colHook = Scenes.make<SphereCollider>("Hook", null);
		Flight.trigger("OnTriggerEnter", colHook);
		Assert.Equal(0, counter.m_iCount);	// not thrown: not on the hook layer
		colHook.gameObject.layer = c_iLayerHook;
		// Two entries on the hook layer count only once, and the exit counts again, giving 2.
		Flight.trigger("OnTriggerEnter", colHook);
		Flight.trigger("OnTriggerEnter", colHook);
		Assert.Equal(1, counter.m_iCount);
		Flight.trigger("OnTriggerExit", colHook);
		Assert.Equal(2, counter.m_iCount);

		// The magnet sits at x 10 with a 20-unit radius and force 5, so the item at the origin is
		// within reach.
		Scenes.make<ReactionMagnet>("Magnet", m => { m.gameObject.AddComponent<SphereCollider>().radius = 20f; m.transform.position = new Vector3(10f, 0f, 0f); m.m_fForce = 5f; });
		Rigidbody rigidItem = Scenes.make<Rigidbody>("Item", r => { r.useGravity = false; r.gameObject.AddComponent<BoxCollider>(); r.transform.position = new Vector3(0f, 0f, 0f); });
		Flight.trigger("OnTriggerStay", rigidItem.GetComponent<Collider>());
		Engine.Frames(1);
		// After one frame of OnTriggerStay, the item is expected to move in +x, toward the magnet.
		Assert.True(rigidItem.velocity.x > 0f);
		Assert.Empty(Engine.Exceptions);
	}
}

// a fan, operated, starts the static wind that pushes bodies along its direction; stopped, it pushes no more.
using UnityEngine;
using Xunit;

public class StaticWindTest : GameTest
{
	[Fact]
	public void anOperatedFanStartsTheStaticWindThatPushesAlongItsDirection()
	{
		Flight.camera();
		// The player is placed well away from the wind's box.
		Flight.player(new Vector3(-50f, -100f, -40f));
		WindStatic wind = Scenes.make<WindStatic>("StaticWind", w =>
		{
			Flight.rend(w.gameObject);
			w.gameObject.AddComponent<BoxCollider>();
			w.transform.localScale = Vector3.one * 20f;
			w.transform.rotation = Quaternion.Euler(0f, -90f, 0f);	// right = +z
			w.m_fStrength = 10f;
			w.m_enumState = WindStatic.enumState.Off;
			w.m_arrayReactions = new Reaction[0];
		});
		ReactionStaticWind reactionStart = Scenes.make<ReactionStaticWind>("Start", r => { r.m_staticWind = wind; r.m_enumDo = ReactionStaticWind.enumDo.Start; });
		ReactionStaticWind reactionStop = Scenes.make<ReactionStaticWind>("Stop", r => { r.m_staticWind = wind; r.m_enumDo = ReactionStaticWind.enumDo.Stop; });
		ReactionOperateFan fan = Scenes.make<ReactionOperateFan>("Fan", f => f.m_arrayReactionsOnTrue = new Reaction[] { reactionStart });
		// Gravity is off, so any velocity comes from the wind alone.
		Rigidbody rigidCrate = Scenes.make<Rigidbody>("Crate", r => { r.useGravity = false; r.gameObject.layer = (int)GameLayer.Liftable; r.gameObject.AddComponent<BoxCollider>(); });
		Collider colCrate = rigidCrate.GetComponent<Collider>();
		Engine.Frames(2);

		// The trigger message is sent to the crate's collider directly, not found by physics.
		Flight.trigger("OnTriggerStay", colCrate);
		Engine.Frames(1);
		Assert.Equal(Vector3.zero, rigidCrate.velocity);	// off: no push

		// With the fan's value at 1, its react is expected to run the start reaction listed as its
		// on-true reaction.
		fan.m_reactionData.m_fValue = 1f;
		fan.react();
		// The switch to On may take several frames, so up to 300 are run.
		Assert.True(Engine.RunUntil(() => wind.m_enumState == WindStatic.enumState.On, 300));
		Assert.True(wind.renderer.enabled);
		for (int i = 0; i < 5; i++)
		{
			Flight.trigger("OnTriggerStay", colCrate);
			Engine.Frames(1);
		}
		// Five pushes build speed along +z, the wind's right, with no sideways movement in x.
		Assert.True(rigidCrate.velocity.z > 0.5f && Mathf.Abs(rigidCrate.velocity.x) < 1e-4f);

		reactionStop.react();
		Assert.True(Engine.RunUntil(() => wind.m_enumState == WindStatic.enumState.Off, 300));
		// The velocity is zeroed so that any push after the stop would show.
		rigidCrate.velocity = Vector3.zero;
		Flight.trigger("OnTriggerStay", colCrate);
		Engine.Frames(1);
		Assert.Equal(Vector3.zero, rigidCrate.velocity);
		Assert.False(wind.renderer.enabled);
		Assert.Empty(Engine.Exceptions);
	}
}

// a Mine triggered by the player damages it after the delay; bullets and the flying enemy.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its own camera and balloon through Flight and drives hazards frame by frame
/// through Engine.
/// </summary>
public class HazardsTest : GameTest
{
	[Fact]
	public void mineTriggeredByThePlayerDamagesItAfterTheDelay()
	{
		Flight.camera();
		Player balloon = Flight.player(new Vector3(0f, -100f, 0f));
		CountReaction probeRange = Scenes.make<CountReaction>("Beep"), probeExplosion = Scenes.make<CountReaction>("Boom");
		// A 6-unit box on the Enemy layer, 30 to the right of and 10 below the balloon. Its
		// 30-unit damage box starts on IgnoreAll, and the test expects it there again after the
		// blast.
		Mine mine = LightningTest.boxAt<Mine>("Mine", new Vector3(30f, -110f, 0f), Vector3.one * 6f, (int)GameLayer.Enemy, m =>
		{
			m.m_rigidThis = m.gameObject.AddComponent<Rigidbody>();
			// A flat curve, 20 at both ends, so the rise speed does not change over time.
			m.m_acSpeedCurve = AnimationCurve.Linear(0f, 20f, 1f, 20f);
			m.m_transShockwave = new GameObject("Shockwave").transform;
			m.m_goDamage = new GameObject("Damage");
			m.m_goDamage.layer = (int)enumLayer.IgnoreAll;
			m.m_goDamage.AddComponent<BoxCollider>().size = Vector3.one * 30f;
			m.m_goDamage.transform.parent = m.transform;
			m.m_goDamage.transform.localPosition = Vector3.zero;
			m.m_arrayRangeReactions = new Reaction[] { probeRange };
			m.m_arrayExplosionReactions = new Reaction[] { probeExplosion };
		});
		LightningTest.physics();

		// the mine rises to the enemies' depth, hidden from triggers until it is there
		Assert.Equal((int)enumLayer.IgnoreAll, mine.gameObject.layer);
		// Fifty frames are enough for the rise. The expected height lies within 3 of -100, the
		// balloon's own depth.
		Engine.Frames(50);
		Assert.Equal((int)GameLayer.Enemy, mine.gameObject.layer);
		Assert.InRange(mine.transform.position.y, -103f, -97f);

		// the balloon drifts onto it: the range reactions fire at once, the damage comes after the delay
		balloon.transform.position = new Vector3(27f, -100f, 0f);
		Engine.Frame();
		Assert.Equal(1, probeRange.m_iCount);
		// After 140 frames the balloon still has 500 health and nothing has exploded. By 160
		// frames the health is 470, a loss of 30, the explosion has fired once and the mine is
		// disabled.
		Engine.Frames(140);
		Assert.Equal(500f, balloon.m_fHealth);
		Assert.Equal(0, probeExplosion.m_iCount);
		Engine.Frames(20);
		Assert.Equal(470f, balloon.m_fHealth);
		Assert.Equal(1, probeExplosion.m_iCount);
		Assert.False(mine.enabled);
		Assert.Equal((int)enumLayer.IgnoreAll, mine.m_goDamage.layer);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void bulletDamagesThePlayerAndStopsOffScreenAndTheFlyerHuntsThePlayer()
	{
		Flight.camera();
		Player balloon = Flight.player(new Vector3(0f, -100f, 0f));
		// Builds a bullet with speed 50, damage 20 and direction -x. It has a renderer to hide on
		// impact, a spark emitter and a sound, and it is started right away.
		System.Func<Vector3, Bullet> shoot = v3 =>
		{
			Bullet b = LightningTest.boxAt<Bullet>("Bullet", v3, Vector3.one, 0, c =>
			{
				c.gameObject.AddComponent<MeshRenderer>();
				c.m_particleEmitter = new GameObject("Sparks").AddComponent<ParticleEmitter>();
				c.m_particleEmitter.emit = false;
				c.m_particleEmitter.minEnergy = c.m_particleEmitter.maxEnergy = 0.5f;
				c.m_particleEmitter.transform.parent = c.transform;
				c.m_audioSource = c.gameObject.AddComponent<AudioSource>();
			});
			b.fBulletSpeed = 50f;
			b.fBulletDamage = 20f;
			b.EstimatedBulletDirection = -Vector3.right;
			b.startBullet();
			return b;
		};
		// The first bullet starts in the balloon's plane at z 0. The second starts at z 30, off
		// the balloon's line.
		Bullet bullet = shoot(new Vector3(-20f, -100f, 0f));
		Bullet bulletAway = shoot(new Vector3(20f, -100f, 30f));
		// The flyer starts 40 away and 5 below the balloon's depth, with a constant speed of 10
		// and no reactions on collision.
		FlyToAI flyer = LightningTest.boxAt<FlyToAI>("Flyer", new Vector3(40f, -105f, 40f), Vector3.one, (int)GameLayer.Enemy, f =>
		{
			f.gameObject.AddComponent<Rigidbody>().useGravity = false;
			f.m_rigidTentacle = new GameObject("Tentacle").AddComponent<Rigidbody>();
			f.m_acSpeedCurve = AnimationCurve.Linear(0f, 10f, 1f, 10f);
			f.m_audioSource = f.gameObject.AddComponent<AudioSource>();
			f.m_arrayReactionsOnCol = new Reaction[0];
		});
		LightningTest.physics();

		Assert.True(Engine.RunUntil(() => balloon.m_fHealth < 500f, 100));
		// Exactly one hit of 20 is expected: 500 becomes 480. The bullet then hides its renderer,
		// emits sparks, and is deactivated within 100 frames.
		Assert.Equal(480f, balloon.m_fHealth);
		Assert.False(bullet.renderer.enabled);
		Assert.True(bullet.m_particleEmitter.particleCount > 0);
		Assert.True(Engine.RunUntil(() => !bullet.gameObject.activeSelf, 100));

		// the other bullet leaves the screen and is put away
		Assert.True(Engine.RunUntil(() => !bulletAway.gameObject.activeSelf, 400));
		// The health is still 480, so the second bullet never hit before it left the screen.
		Assert.Equal(480f, balloon.m_fHealth);

		// the flyer rose to the enemies' depth and heads for the balloon
		Assert.True(flyer.m_rigidTentacle.useGravity);
		Assert.InRange(flyer.transform.position.y, -100.5f, -99.5f);
		// A positive dot product means the flyer's velocity points toward the balloon.
		Assert.True(Vector3.Dot(flyer.rigidbody.velocity, balloon.transform.position - flyer.transform.position) > 0f);
		Assert.Empty(Engine.Exceptions);
	}
}

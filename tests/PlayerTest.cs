// the balloon takes damage from hits and hazards, god mode spares it, death reloads the level, skins come from the .daw files.
using System;
using System.IO;
using UnityEngine;
using Xunit;

// the host's part of a level (the player, wind, camera and hook tests and the level tests after them): the camera looking down from y = 0, the balloon, the ground
public static class Flight
{
	/// <summary>
	/// a prefab of its own with the given layer; a Transform is not added, since every GameObject
	/// already has one, so the existing one is returned
	/// </summary>
	public static T prefab<T>(string _strName, Action<T> _setup = null, int _iLayer = 0) where T : Component
	{
		GameObject go = Engine.Prefab(new GameObject(_strName));
		go.layer = _iLayer;
		T component = typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
		if (_setup != null)
			_setup(component);
		return component;
	}

	public static Renderer rend(GameObject _go)
	{
		MeshRenderer renderer = _go.AddComponent<MeshRenderer>();
		// a material with a null shader, so the renderer has a material whose colour and texture
		// can be set
		renderer.sharedMaterial = new Material((Shader)null);
		return renderer;
	}

	public static Camera camera()
	{
		// turned 90 degrees around x to look straight down, tagged MainCamera, and given to
		// ActivateCorrectMainCamera as its gamepad camera
		Camera cam = Scenes.make<Camera>("Main Camera", c => { c.gameObject.tag = "MainCamera"; c.transform.rotation = Quaternion.Euler(90f, 0f, 0f); });
		Scenes.make<ActivateCorrectMainCamera>("CameraSwitch", a => a.camGamepadCamera = cam);
		return cam;
	}

	public static BoxCollider ground()
	{
		// 10 high and centered at -205, so the ground's top lies at -200 across 2000 units
		return Scenes.make<BoxCollider>("Ground", b => { b.gameObject.layer = (int)GameLayer.Ground; b.transform.position = new Vector3(0f, -205f, 0f); b.transform.localScale = new Vector3(2000f, 10f, 2000f); });
	}

	// the balloon floating still at _v3Pos; without the boot's loading handler it brings its own (a death reloads the level)
	public static Player player(Vector3 _v3Pos)
	{
		// a handler already set by the boot is kept
		if (PlayerProfile.m_loadingHandler == null)
			PlayerProfile.m_loadingHandler = Scenes.make<LoadingHandler>("LoadingHandler");
		return Scenes.make<Player>("Player", p =>
		{
			GameObject go = p.gameObject;
			go.layer = (int)GameLayer.Player;
			go.transform.position = _v3Pos;
			// no gravity, so the balloon stays at _v3Pos until something turns gravity on
			go.AddComponent<Rigidbody>().useGravity = false;
			go.AddComponent<SphereCollider>().radius = 3f;
			p.m_transBasket = new GameObject("Basket").transform;
			p.m_transBasket.parent = go.transform;
			p.m_rendererBasket = rend(p.m_transBasket.gameObject);
			p.m_renderDamage = rend(go);
			p.m_particleSystem = go.AddComponent<ParticleSystem>();
			p.m_transParticleSystem = p.m_transBasket;
			p.m_transCriticalDamage = new GameObject("Critical").transform;
			p.m_transCriticalDamage.gameObject.active = false;
			p.m_arrayTransBones = new Transform[0];
			p.m_audioSourceSteam = go.AddComponent<AudioSource>();
			p.m_arraySfx = new[] { Scenes.clip("hit", 1f) };
			p.m_acDmgVisFadeBack = AnimationCurve.Linear(0f, 0f, 1f, 1f);
			p.m_v3HitDamageVisualPercentage = new Vector3(0.75f, 0.5f, 0.25f);
			p.m_fStartForce = 0f;
		});
	}

	// the host's trigger messages: _strMessage goes to every collider's object that _col overlaps
	public static void trigger(string _strMessage, Collider _col)
	{
		// every collider within 0.1 of _col's position gets the message, except _col's own object;
		// objects without a receiver are skipped
		foreach (Collider col in Physics.OverlapSphere(_col.transform.position, 0.1f))
		{
			if (col.gameObject != _col.gameObject)
				col.gameObject.SendMessage(_strMessage, _col, SendMessageOptions.DontRequireReceiver);
		}
	}

	public static Collision hit(Collider _col, float _fSpeed)
	{
		// a collision with _col whose relative velocity is forward times _fSpeed, touching at
		// _col's position with its normal pointing back
		return new Collision(_col, Vector3.forward * _fSpeed, new ContactPoint(_col.transform.position, -Vector3.forward));
	}
}

public class PlayerTest : GameTest
{
	[Fact]
	public void hitsLowerHealthAndDeathReloadsTheLevel()
	{
		// scene loads are only logged, so a reload shows up as a second entry in LoadedScenes
		Engine.SceneLoader = s => Engine.Log.Add("scene " + s);
		Application.LoadLevel("Level_1");
		Engine.Frames(1);
		Flight.camera();
		Player player = Flight.player(new Vector3(0f, -100f, 0f));
		BoxCollider colRock = Scenes.make<BoxCollider>("Rock", c => c.gameObject.layer = (int)GameLayer.Damage);
		player.m_fGodModeTime = 0.1f;
		player.m_fDieTime = 0.5f;
		player.m_fHealth = 60f;
		Engine.Frames(2);

		player.gameObject.SendMessage("OnCollisionEnter", Flight.hit(colRock, 5f));
		// a speed-5 hit from a rock on the Damage layer takes 30 of the 60 health
		Assert.Equal(30f, player.m_fHealth);
		Assert.True(player.m_particleSystem.isPlaying);
		player.gameObject.SendMessage("OnCollisionEnter", Flight.hit(colRock, 5f));
		Assert.Equal(30f, player.m_fHealth);	// god mode after a hit
		Engine.Frames(10);
		player.gameObject.SendMessage("OnCollisionEnter", Flight.hit(colRock, 5f));
		// after 10 frames the 0.1 god mode time is over, so the third hit takes the last 30 and
		// gravity is turned on for the fall
		Assert.Equal(0f, player.m_fHealth);
		Assert.Equal(3, InGameStats.iDamage);
		Assert.True(player.rigidbody.useGravity);

		// once the balloon is dead, the same level is loaded a second time
		Assert.True(Engine.RunUntil(() => Engine.LoadedScenes.Count == 2, 100));
		Assert.Equal("Level_1", Engine.LoadedScenes[1]);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void smallHitsAndGodModeSpareTheBalloonWindHurtsPlantsAndTheSkinsAreWorn()
	{
		Directory.CreateDirectory(m_strData);
		// a 2 by 2 skin whose row 0 is red and row 1 is blue; pixel (0, 1) being blue shows it is
		// used as written, while the missing Basket.daw is only logged
		File.WriteAllBytes(Path.Combine(m_strData, "Ballon.daw"), tex(2, (x, y) => y == 0 ? Color.red : Color.blue).EncodeToPNG());
		Flight.camera();
		Player player = Flight.player(new Vector3(0f, -100f, 0f));
		Assert.Equal(Color.blue, ((Texture2D)player.m_renderDamage.material.mainTexture).GetPixel(0, 1));
		Assert.Contains(Engine.Log, s => s.Contains("Basket.daw not found"));
		BoxCollider colTree = Scenes.make<BoxCollider>("Tree", c => c.gameObject.layer = (int)GameLayer.Environment);
		Engine.Frames(2);

		player.gameObject.SendMessage("OnCollisionEnter", Flight.hit(colTree, 3f));	// below m_fIgnoreDamage
		// the balloon's health starts at 500, which this slow hit leaves whole
		Assert.Equal(500f, player.m_fHealth);
		TouchDamage spikes = Scenes.make<TouchDamage>("Spikes", t => t.m_fDamage = 20f);
		// the spikes receive the hit from the balloon's own collider and take 20, from 500 to 480
		spikes.gameObject.SendMessage("OnCollisionEnter", Flight.hit(player.GetComponent<Collider>(), 1f));
		Assert.Equal(480f, player.m_fHealth);

		CountReaction counter = Scenes.make<CountReaction>("Burnt");
		DamageOnWind plant = Scenes.make<DamageOnWind>("Plant", d => { d.m_fLife = 1f; d.m_fDamagePerSecond = 10f; d.m_reactionOnDeath = counter; });
		Collider colWind = Scenes.make<BoxCollider>("Wind", c => c.gameObject.layer = (int)GameLayer.Wind);
		// wind every frame for 8 frames: a life of 1 at 10 per second is gone after 0.1 s, and the
		// count of 1 shows death fires once despite the wind that follows
		for (int i = 0; i < 8; i++)
		{
			plant.gameObject.SendMessage("OnTriggerStay", colWind);
			Engine.Frames(1);
		}
		Assert.Equal(1, counter.m_iCount);	// its life blown away after 0.1 s of wind

		// after 60 frames any god mode from hits is over, so m_bAllwaysGodMode alone keeps the 30
		// damage off
		player.m_bAllwaysGodMode = true;
		Engine.Frames(60);
		player.addDamage(30f, Vector3.zero, Vector3.up);
		Assert.Equal(480f, player.m_fHealth);
		Assert.Empty(Engine.Exceptions);
	}
}

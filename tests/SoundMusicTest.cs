// sounds (ButtonClickSound, ButtonClickSoundS, ButtonSound, MiAudioSource) only while sound is on; the music (PreserveMusic).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundMusicTest : GameTest
{
	// the clips the music plays, in order, over _iFrames frames
	static List<string> tracks(PreserveMusic _music, int _iFrames)
	{
		// Adds a clip name only when the source is playing and the name differs from the last one
		// recorded. A clip lasting many frames therefore appears once, and silent frames are
		// skipped. Frames playing A, A, nothing, B, A give [A, B, A], while A, nothing, A gives
		// just [A].
		List<string> list = new List<string>();
		for (int i = 0; i < _iFrames; ++i)
		{
			Engine.Frame();
			// The Count check comes first, so the last entry is read only from a non-empty list.
			if (_music.m_audioSource.isPlaying && (list.Count == 0 || list[list.Count - 1] != _music.m_audioSource.clip.name))
				list.Add(_music.m_audioSource.clip.name);
		}
		return list;
	}

	[Fact]
	public void soundsFollowTheSoundSwitchAndTheMusicIsKeptOnce()
	{
		StartMenuManagerTest.boot();
		AudioSource audioSource = clickSound();
		ButtonClickSoundS reaction = Scenes.make<ButtonClickSoundS>("ClickReaction");
		// A baseline, so the counts below measure only the one-shots this test causes.
		int iCount = audioSource.oneShotCount;
		StartMenuManagerTest.click("loadWebsite");
		reaction.react();
		// Two more one-shots are expected: the website button's click and the reaction's react.
		Assert.Equal(iCount + 2, audioSource.oneShotCount);
		Assert.Equal("click", audioSource.lastOneShotClip.name);

		StartMenuManagerTest.click("Sound");
		Assert.False(PlayerProfile.m_bSoundOn);
		StartMenuManagerTest.click("loadFacebook");
		reaction.react();
		PlayerProfile.m_buttonClickSound.error();
		// With sound off, the click, the reaction and the error sound add nothing to the count.
		Assert.Equal(iCount + 2, audioSource.oneShotCount);
		StartMenuManagerTest.click("Sound");
		PlayerProfile.m_buttonClickSound.cheat();
		Assert.Equal("cheat", audioSource.lastOneShotClip.name);

		PreserveMusic music = ((PreserveMusic[])Object.FindObjectsOfType(typeof(PreserveMusic))).Single();
		// At one second per frame, the 400 frames span minutes of music, enough for more than one
		// track.
		Engine.FrameDeltaTime = 1f;
		List<string> listTracks = tracks(music, 400);
		Assert.Equal("StartMusic", listTracks[0]);
		Assert.True(listTracks.Count > 1, string.Join(",", listTracks));
		Assert.All(listTracks.Skip(1), s => Assert.Contains(s, new[] { "calm_a", "calm_b", "lively_a", "lively_b", "lively_c" }));

		// Loading the Music scene again leads back to the start menu within 10 frames. The same
		// music object must still be the only one, and it must still play.
		Application.LoadLevel("Music");
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "StartMenu", 10));
		Assert.Same(music, ((PreserveMusic[])Object.FindObjectsOfType(typeof(PreserveMusic))).Single());
		Assert.NotEmpty(tracks(music, 200));
		Assert.Empty(Engine.Exceptions);
	}

	// two groups that forbid each other, each of two tracks that may not play twice in a row
	static void musicScene(string _strScene)
	{
		if (_strScene != "Music")
		{
			Scenes.create(_strScene);
			return;
		}
		Scenes.make<PreserveMusic>("Music", m =>
		{
			m.m_audioSource = m.gameObject.AddComponent<AudioSource>();
			m.m_StartMusic = Scenes.clip("StartMusic", 1f);
			m.m_bDebug = false;
			// There is no silence in the player or in any track, so each 2 s clip follows the last
			// at once.
			m.fChanceForSilence = 0f;
			m.m_arrayMusicFileArray = new[] { "a", "b" }.Select(s => Scenes.make<MusicFileArray>(s, a =>
			{
				a.m_arrayMusicFiles = new[] { s + "1", s + "2" }.Select(t => Scenes.make<MusicFile>(t, f =>
				{
					f.m_audioClip = Scenes.clip(t, 2f);
					f.m_bAllowTwice = false;
					f.fChanceForSilence = 0f;
				}, a.transform)).ToArray();
			}, m.transform)).ToArray();
			// Each group forbids the other, so once one group plays, the other should never
			// follow.
			m.m_arrayMusicFileArray[0].m_arrayMusicFilesDontAllow = new[] { m.m_arrayMusicFileArray[1] };
			m.m_arrayMusicFileArray[1].m_arrayMusicFilesDontAllow = new[] { m.m_arrayMusicFileArray[0] };
		});
	}

	[Fact]
	public void musicKeepsToTheAllowedGroupAndAlternatesItsTracks()
	{
		bootToStartMenu(musicScene);
		Engine.FrameDeltaTime = 0.1f;
		List<string> listTracks = tracks(((PreserveMusic[])Object.FindObjectsOfType(typeof(PreserveMusic))).Single(), 300);
		// 30 s of 2 s tracks: a track played twice in a row would merge in the list
		Assert.True(listTracks.Count >= 15, string.Join(",", listTracks));
		// Entry 0 is the start music. From index 3 on, each entry equals the one two before and
		// shares its first letter, the group name, with entry 1. For example, StartMusic, a1, a2,
		// a1, a2 passes.
		for (int i = 3; i < listTracks.Count; ++i)
		{
			Assert.Equal(listTracks[i - 2], listTracks[i]);
			Assert.Equal(listTracks[1][0], listTracks[i][0]);
		}
	}
}

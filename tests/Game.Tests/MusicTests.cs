using UnityEngine;
using Xunit;

// The menu music loops; a level's music follows how many zombies are near, and ends with the
// death or the victory clip.
public class MusicTests : EngineTest
{
	[Fact]
	public void TheMenuMusicComesBackFromItsLoopPointAfterASecondOfSilence()
	{
		Host.FrameStep = 0.25f;
		Scenes.Register();
		Host.Run(3);
		AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
		while (music.isPlaying) Host.Step();
		int silent = 0;
		while (!music.isPlaying) { Host.Step(); silent++; }
		Assert.InRange(silent * Host.FrameStep, 1, 1.5f);
		Assert.InRange(music.time, 12.375f, 12.375f + Host.FrameStep);
	}

	// Two channels and one track: a calm loop from 5 s to 10 s and a loop for four zombies' worth from
	// 20 s to 30 s, on a level whose player stands on the ground.
	static MusicManager Music(LevelScene scene)
	{
		scene.Walk(new Vector3(0, 1, 0));
		MusicManager music = null;
		Host.Build(() =>
		{
			GameObject go = new GameObject("Music");
			music = go.AddComponent<MusicManager>();
			music.canales = new[] { LevelScene.Child(go, "A").AddComponent<AudioSource>(), LevelScene.Child(go, "B").AddComponent<AudioSource>() };
			music.muerte = new AudioClip { length = 5 };
			music.victory = new AudioClip { length = 30 };
			MusicManager.Bucle calm = new MusicManager.Bucle { start = 5, end = 10, intensidad = 1 };
			MusicManager.Bucle horde = new MusicManager.Bucle { start = 20, end = 30, intensidad = 4 };
			music.pistas = new[] { new MusicManager.TemaMusical { pista = new AudioClip { length = 120 }, bucles = new[] { calm, horde } } };
		});
		Host.Step();
		return music;
	}

	static AudioSource Playing(MusicManager music, AudioClip clip, float from, float to)
	{
		return System.Array.Find(music.canales, c => c.isPlaying && c.clip == clip && c.time >= from && c.time < to);
	}

	[Fact]
	public void TheLevelMusicTakesTheHordeLoopWhenZombiesComeNearAndEndsWithTheDeathClip()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver))
		{
			MusicManager music = Music(scene);
			MusicManager.TemaMusical track = music.pistas[0];
			Assert.NotNull(Playing(music, track.pista, 5, 5.1f));
			Host.Step(450);
			Assert.Equal(1, track.actual.intensidad);

			foreach (Vector3 at in new[] { new Vector3(0, 0, 5), new Vector3(5, 0, 0), new Vector3(-5, 0, 0) }) scene.Zombie(at);
			Host.Step(300);
			Assert.Equal(4, track.actual.intensidad);
			Assert.NotNull(Playing(music, track.pista, 20, 30));

			scene.fps.OnDamage(200);
			Host.Step();
			Assert.NotNull(Playing(music, music.muerte, 0, 0.1f));
		}
	}

	// A win in the first seconds, while the track still fades in, stops it on both channels.
	[Fact]
	public void TheVictoryClipPlaysFromItsHighPoint()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver))
		{
			MusicManager music = Music(scene);
			scene.fps.Finish();
			Host.Step();
			Assert.NotNull(Playing(music, music.victory, 18.85f, 19));
			Assert.Null(Playing(music, music.pistas[0].pista, 0, 120));
		}
	}
}

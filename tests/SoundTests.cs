/*
 * Checks the audio. Only one engine loop may play at a time through selection, slipstream, turbo
 * and hits, and the combo pitch rises with the combo count. Explosions and result sounds must take
 * their turns, switching the sound must save the setting, and buying plays a sound only after
 * loading is complete.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests : SceneTest
{
	/// <summary>
	/// The engine loops and their transitions; loop asserts that exactly the expected one of these
	/// is playing.
	/// </summary>
	private static readonly string[] loops = { "idle", "idleSlipsteam", "idleTurbo", "hitPlayerFront", "startTurbo", "endTurbo", "endRace" };

	private void loop(string expected)
	{
		Assert.Equal(new[] { expected }, scene.Playing().Intersect(loops));
	}

	[Fact]
	public void OneEngineLoopAtATimeAndTurboRaisesTheMusicPitch()
	{
		EventManager.OnSelectToPlay();
		Assert.True(playing("startRace", "bttStartRace") && !playing("idle"));
		// About two seconds after selection, the idle loop takes over from the start sounds.
		Engine.Run(2.1f);
		loop("idle");
		EventManager.OnStartRace();
		EventManager.OnEnableSlipSteam();
		loop("idleSlipsteam");
		EventManager.OnEnableTurbo();
		loop("startTurbo");
		// Turbo raises the music pitch to 1.2 and plays startTurbo, which gives way to idleTurbo,
		// along with idleTurbo2, after a second.
		Assert.Equal(1.2f, scene.sound.music.pitch);
		Engine.Run(1.1f);
		loop("idleTurbo");
		Assert.True(playing("idleTurbo2"));
		EventManager.OnDisableTurbo();
		Assert.Equal(1f, scene.sound.music.pitch);
		loop("endTurbo");
		Engine.Run(1.1f);
		loop("idle");
		Engine.Run(0.1f);
		EventManager.OnPlayerHit(true);
		loop("hitPlayerFront");
		Engine.Run(3.1f);
		loop("idle");
	}

	[Fact]
	public void ComboPitchRisesWithComboAmountButNotInTurbo()
	{
		EventManager.OnStartRace();
		EventManager.OnAddCombo();
		EventManager.OnAddCombo();
		// Two combos give a pitch of 1.24. The source is then stopped so that the turbo check
		// shows only whether the third combo plays at all.
		Assert.Equal(1.24f, scene.sound.combo.pitch, 4);
		scene.sound.combo.Stop();
		EventManager.OnEnableTurbo();
		EventManager.OnAddCombo();
		Assert.False(playing("combo"));
	}

	[Fact]
	public void ExplosionsTakeAFreeSourceScoreSoundsInSequenceAndAllStopAtEndRace()
	{
		EventManager.OnStartRace();
		EventManager.OnRaceDead();
		Assert.True(playing("saveMe"));
		for (int i = 0; i < 3; i++)
		{
			EventManager.OnOpponentExplosion(scene.boss.transform, false, true);
		}
		// After three explosions, both explosion sources must be playing.
		Assert.True(playing("explosion0", "explosion1"));
		EventManager.OnDeadEnd();
		Assert.False(playing("saveMe"));
		string[] sequence = { "score", "resultText1", "resultText2", "resultText3", "resultText4", "resultText5" };
		for (int i = 0; i < sequence.Length; i++)
		{
			runUntil(() => playing(sequence[i]));
			// Each result sound must start before the next one in the sequence, never together
			// with it.
			Assert.False(i < 5 && playing(sequence[i + 1]));
		}
		EventManager.OnEndRace();
		Assert.Empty(scene.Playing().Intersect(sequence.Concat(loops).Concat(new[] { "explosion0", "explosion1" })));
	}

	[Fact]
	public void SwitchSoundTurnsItOffAndOnSavesItAndRestartsTheMusic()
	{
		EventManager.OnSwitchSound();
		Assert.True(AudioListener.pause);
		EventManager.OnSelectToPlay();
		Engine.Run(2.5f);
		Assert.Equal(new[] { "music" }, scene.Playing());
		// Resetting FilePath drops the cached values, so LoadSound reads the setting back from the
		// file.
		Database.FilePath = settings;
		Assert.False(Database.LoadSound());
		scene.sound.music.Stop();
		EventManager.OnSwitchSound();
		Assert.False(AudioListener.pause);
		// Switching the sound back on restarts the music that was stopped just before.
		Assert.Equal(new[] { "music" }, scene.Playing());
		Database.FilePath = settings;
		Assert.True(Database.LoadSound());
	}

	[Fact]
	public void BuySoundsOnlyOnceLoadingHasReachedOne()
	{
		Action[] buys = { EventManager.OnUnlockPlayer, EventManager.OnUnlockAll, EventManager.OnNoAds };
		// At a loading of 0.9 none of the three purchases plays buy. At 1 each one does, and the
		// source is stopped between purchases so that each is checked on its own.
		EventManager.OnLoading(0.9f);
		foreach (Action buy in buys)
		{
			buy();
			Assert.False(playing("buy"));
		}
		EventManager.OnLoading(1f);
		foreach (Action buy in buys)
		{
			buy();
			Assert.True(playing("buy"));
			scene.sound.buy.Stop();
		}
	}
}

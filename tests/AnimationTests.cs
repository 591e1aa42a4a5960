/*
 * Checks that the player's legacy clip and its Animator condition, read through scene.Clip and
 * scene.Condition, follow each race event. It also checks how the clip speed responds to turbo,
 * pause and timeout, and that DeadEnd plays the dead clip only when the saved settings hold NoAds.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class AnimationTests : SceneTest
{
	private float clipSpeed()
	{
		return scene.animation[scene.Clip()].speed;
	}

	/// <summary>
	/// Raises an event or runs frames, then checks the clip and the condition together, so each
	/// step of a test is one expectation.
	/// </summary>
	private void expect(Action raise, string clip, string condition)
	{
		raise();
		Assert.Equal(clip, scene.Clip());
		Assert.Equal(condition, scene.Condition());
	}

	[Fact]
	public void LegacyClipAndMecanimConditionFollowEachRaceEvent()
	{
		expect(EventManager.OnStartRace, "Run", "run");
		expect(EventManager.OnEnableSlipSteam, "SlipSteam", "slipSteam");
		expect(EventManager.OnDisableSlipSteam, "Run", "run");
		expect(() => EventManager.OnPlayerHit(true), "Hit", "hit");
		// The hit clip is still playing after 0.4 and has given way to Run after a further 0.2.
		expect(() => Engine.Run(0.4f), "Hit", "hit");
		expect(() => Engine.Run(0.2f), "Run", "run");
		expect(EventManager.OnEnableTurbo, "Turbo", "turbo");
		Assert.Equal(2f, clipSpeed());
		expect(EventManager.OnDisableTurbo, "Run", "run");
		expect(EventManager.OnJumpStart, "Jump", "jump");
		expect(EventManager.OnJumpEnd, "SlipSteam", "slipSteam");
		// Two hard pauses in a row must leave the clip and condition unchanged and both speeds at
		// zero; one Resume brings both back to 1.
		expect(() => { EventManager.OnPause(false); EventManager.OnPause(false); }, "SlipSteam", "slipSteam");
		Assert.True(clipSpeed() == 0 && scene.animator.speed == 0);
		EventManager.OnResume();
		Assert.True(clipSpeed() == 1 && scene.animator.speed == 1);
		expect(EventManager.OnRaceDead, "Dead", "dead");
	}

	[Fact]
	public void TimeOutSlowsDownFromThreeToHalfAndAbortRunsAgainEvenMidway()
	{
		EventManager.OnStartRace();
		expect(EventManager.OnRaceTimeOut, "TimeOut", "timeOut");
		// Right after TimeOut both speeds read 2.98 to four decimals. After 3 seconds of frames
		// they must have eased to 0.5 or just below, with the Animator matching the clip
		// throughout.
		Assert.Equal(2.98f, clipSpeed(), 4);
		Assert.Equal(2.98f, scene.animator.speed, 4);
		Engine.Run(1f);
		Assert.True(clipSpeed() < 3f && clipSpeed() > 0.5f && scene.animator.speed == clipSpeed());
		Engine.Run(2f);
		Assert.True(clipSpeed() <= 0.5f && clipSpeed() > 0.45f && scene.animator.speed == clipSpeed());
		expect(EventManager.OnAbortRaceTimeOut, "Run", "run");
		Assert.True(clipSpeed() == 1f && scene.animator.speed == 1f);
		EventManager.OnRaceTimeOut();
		Engine.Run(0.5f);
		// Aborting midway through the slowdown must set both speeds back to 1 and keep them there
		// while more frames run.
		expect(EventManager.OnAbortRaceTimeOut, "Run", "run");
		Engine.Run(0.5f);
		Assert.True(clipSpeed() == 1f && scene.animator.speed == 1f);
	}

	[Fact]
	public void DeadEndPlaysTheDeadClipOnlyWithNoAdsBought()
	{
		EventManager.OnStartRace();
		// The settings file starts empty, so no NoAds entry exists and DeadEnd keeps Run. Setting
		// FilePath again drops the cached values, so NoAds=True is then read from the file.
		expect(EventManager.OnDeadEnd, "Run", "run");
		File.WriteAllText(settings, "NoAds=True");
		Database.FilePath = settings;
		expect(EventManager.OnDeadEnd, "Dead", "dead");
	}
}

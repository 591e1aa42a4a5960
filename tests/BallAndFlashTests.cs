/*
 * Checks that the ball spins out and back faster in turbo, holds still through repeated hard and
 * smooth pauses and moves again after Resume, and that the flashes light at most one at a time.
 */
using System;
using UnityEngine;
using Xunit;

public class BallAndFlashTests : SceneTest
{
	private float ballZ()
	{
		return scene.ball.ball.localPosition.z;
	}

	[Fact]
	public void BallSpinsOutToDestAndBackTwiceAsFastWithTurbo()
	{
		EventManager.OnStartRace();
		Quaternion spin = scene.ball.ball.rotation;
		Engine.Run(0.2f);
		// The ball reaches z 1 in 0.2 and, in turbo, z 3 after another 0.2, so it covers twice the
		// distance in the same time.
		Assert.Equal(1f, ballZ(), 3);
		Assert.NotEqual(spin, scene.ball.ball.rotation);
		EventManager.OnEnableTurbo();
		Engine.Run(0.2f);
		Assert.Equal(3f, ballZ(), 3);
		EventManager.OnDisableTurbo();
		Engine.Run(0.5f);
		float back = ballZ();
		Engine.Run(0.2f);
		// After turbo ends, the ball is coming back: it is below 5 and still dropping.
		Assert.True(back < 5f && ballZ() < back);
	}

	[Fact]
	public void BallHoldsInARepeatedHardAndSmoothPauseAndGoesOnAfterResume()
	{
		EventManager.OnStartRace();
		foreach (bool smooth in new[] { false, true })
		{
			Engine.Run(0.1f);
			float z = ballZ();
			EventManager.OnPause(smooth);
			// Pausing twice checks that a repeated pause of either kind still holds the ball, and
			// that one Resume releases it.
			EventManager.OnPause(smooth);
			Engine.Run(0.2f);
			Assert.Equal(z, ballZ());
			EventManager.OnResume();
			Engine.Run(0.1f);
			Assert.NotEqual(z, ballZ());
		}
	}

	[Fact]
	public void FlashesLightOneAtATimeTurnedToY180()
	{
		int litFrames = 0;
		for (int frame = 0; frame < 200; frame++)
		{
			Engine.Step();
			int lit = Array.FindAll(scene.flash.flashes, flash => flash.activeSelf).Length;
			Assert.True(lit <= 1);
			litFrames += lit;
		}
		// Across 200 frames the flashes must be lit on 40 to 120 of them, so they are neither
		// always off nor always on.
		Assert.InRange(litFrames, 40, 120);
		Assert.Equal(180f, scene.flash.transform.localEulerAngles.y, 3);
	}
}

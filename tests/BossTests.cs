/*
 * Drives the boss event through its steps and checks the order of its announcements, its catch in
 * turbo, its escape, its choice of lane by the odds and its behaviour in each kind of pause. The
 * constructor records each announcement in said and keeps the EndBoss arguments in end.
 * SceneTest.Dispose nulls EventManager's non-public static fields, so these handlers do not reach
 * the next test.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BossTests : SceneTest
{
	private readonly List<string> said = new List<string>();
	private EndBossEventArgs end;

	public BossTests()
	{
		EventManager.NearBeginBoss += (sender, e) => said.Add("near");
		EventManager.PrepareBoss += (sender, e) => said.Add("prepare");
		EventManager.BeginBoss += (sender, e) => said.Add("begin");
		EventManager.BossReady += (sender, e) => said.Add("ready");
		EventManager.EndBoss += (sender, e) => end = e;
	}

	private Rigidbody body(Character character)
	{
		return character.GetComponent<Rigidbody>();
	}

	/// <summary>
	/// Steps once, then starts the race and the boss. By the time the event begins, the boss must
	/// be slower than the player, so it is approaching, and the four announcements must arrive
	/// exactly in order.
	/// </summary>
	private void raceToReady()
	{
		Engine.Step();
		EventManager.OnStartRace();
		EventManager.OnInitBoss();
		runUntil(() => said.Contains("begin"));
		Assert.True(body(scene.boss).velocity.z < body(scene.player).velocity.z);
		runUntil(() => said.Contains("ready"));
		Assert.Equal(new[] { "near", "prepare", "begin", "ready" }, said);
	}

	[Fact]
	public void BossIsAnnouncedThenCaughtInTurboAndExplodes()
	{
		Transform exploded = null;
		EventManager.OpponentExplosion += (sender, e) => exploded = e.MyTransform;
		raceToReady();
		float distance = GameplayData.BossDistanceToPlayer;
		Engine.Run(1f);
		// Once the boss is ready, it holds the normal player speed to the nearest unit while the
		// event's time runs down.
		Assert.Equal(GameplayData.SpeedNormalPlayer, body(scene.boss).velocity.z, 0);
		Assert.True(GameplayData.EventTimeLeft < scene.bossController.duration);
		EventManager.OnEnableTurbo();
		runUntil(() => end != null);
		// Turbo closes the gap from positive to zero or less. That ends the event as a success,
		// and the boss's own transform is the one that explodes.
		Assert.True(end.Success && distance > 0 && GameplayData.BossDistanceToPlayer <= 0);
		Assert.Same(scene.boss.transform, exploded);
		Engine.Run(0.1f);
		// After the explosion the boss is rising and its collider is off.
		Assert.True(body(scene.boss).velocity.y > 0 && !scene.boss.GetComponent<BoxCollider>().enabled);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void BossEscapesWhenTimeRunsOutOrItGetsHalfAsFarAgain(bool timeRunsOut)
	{
		// A 2-second duration lets the time run out. With 20 seconds the player is made kinematic
		// instead, so Rigidbody.step no longer moves it, and the boss draws away until it reaches
		// BossLoseDistance.
		scene.bossController.duration = timeRunsOut ? 2f : 20f;
		raceToReady();
		body(scene.player).isKinematic = !timeRunsOut;
		runUntil(() => end != null);
		Assert.False(end.Success);
		Assert.Equal(timeRunsOut, GameplayData.EventTimeLeft <= 0);
		Assert.Equal(!timeRunsOut, GameplayData.BossDistanceToPlayer >= GameplayData.BossLoseDistance);
		Engine.Run(1f);
		// On escape the boss must exceed the normal player speed by more than 10, and by 3.5
		// seconds it must hold a steady speed.
		Assert.True(body(scene.boss).velocity.z > GameplayData.SpeedNormalPlayer + 10);
		Engine.Run(2.5f);
		float escaped = body(scene.boss).velocity.z;
		Engine.Run(0.5f);
		Assert.Equal(escaped, body(scene.boss).velocity.z);
	}

	[Theory]
	[InlineData(100f, -3f)]
	[InlineData(0f, 0f)]
	public void BossTakesOrLeavesAReductiveLaneByTheOdds(float odds, float reductiveX)
	{
		// Min and Max are set equal, so the odds are 100 or 0 at any distance.
		GameplayData.events.boss.BossChangeReductorOddsMin = GameplayData.events.boss.BossChangeReductorOddsMax = odds;
		raceToReady();
		GameObject reductive = new GameObject("Reductive");
		// The reductive is placed 40 ahead of the boss: in the left lane (-3) for odds 100, in the
		// boss's own middle lane for odds 0. Either way the boss holds x 0 at first, then ends 3
		// off the middle, on the reductive's lane only when the odds are 100.
		reductive.transform.position = scene.boss.transform.position + new Vector3(reductiveX, 0f, 40f);
		EventManager.OnSpawnReductive(new PoolObj { Obj = reductive }, reductiveX < 0 ? Lane.Left : Lane.Middle);
		Engine.Run(0.3f);
		Assert.Equal(0f, scene.boss.transform.position.x);
		Engine.Run(1.5f);
		float x = scene.boss.transform.position.x;
		Assert.Equal(3f, System.Math.Abs(x), 3);
		Assert.Equal(odds > 0, x == reductiveX);
	}

	[Fact]
	public void SmoothPauseBrakesTheBossHardPauseHoldsItAndResumeRunsAgain()
	{
		raceToReady();
		Engine.Run(1f);
		EventManager.OnPause(false);
		Engine.Run(0.5f);
		// A hard pause holds the boss at normal speed, a smooth pause brakes it below half of
		// that, and after Resume it is back at normal speed within 1.5.
		Assert.Equal(GameplayData.SpeedNormalPlayer, body(scene.boss).velocity.z, 0);
		EventManager.OnResume();
		EventManager.OnPause(true);
		Engine.Run(0.5f);
		Assert.True(body(scene.boss).velocity.z < GameplayData.SpeedNormalPlayer / 2);
		EventManager.OnResume();
		Engine.Run(1.5f);
		Assert.Equal(GameplayData.SpeedNormalPlayer, body(scene.boss).velocity.z, 0);
	}
}

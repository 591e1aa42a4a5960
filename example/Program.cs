/*
 * Plays one scripted race from end to end. It builds the scene and hooks console lines onto the
 * boss events. Then it raises game events one at a time, and after each it runs that event's
 * seconds of frames and prints the state the scripts reached. Every value printed is read from the
 * scene objects, AudioListener and GameplayData.
 */
using System;
using UnityEngine;

// The start: does Unity's part for the game's scripts. It loads the scene, then plays one short
// race by raising the events that the rest of the game raises, running frames between them and
// printing what each script did.
public static class Program
{
	public static void Main()
	{
		// The Scene is built first because its constructor subscribes its own BeginBoss handler,
		// which places and activates the boss. That handler therefore runs before the "boss
		// begins" line added below.
		Scene scene = new Scene();
		EventManager.NearBeginBoss += (sender, e) => Console.WriteLine("  boss near");
		EventManager.PrepareBoss += (sender, e) => Console.WriteLine("  boss prepare");
		EventManager.BeginBoss += (sender, e) => Console.WriteLine("  boss begins: spawned 60 ahead");
		EventManager.BossReady += (sender, e) => Console.WriteLine("  boss ready");
		EventManager.EndBoss += (sender, e) => Console.WriteLine("  boss ended: " + (e.Success ? "caught" : "escaped"));
		GameObject reductive = new GameObject("Reductive");

		// Each step's seconds become whole frames of 0.02 s: 0.1 s runs 5 frames and 2.5 s runs
		// 125.
		step(scene, "loading done", 0.1f, () => EventManager.OnLoading(1f));
		step(scene, "sound switched off", 0.1f, EventManager.OnSwitchSound);
		step(scene, "no ads bought, sound off", 0.1f, EventManager.OnNoAds);
		step(scene, "sound switched on", 0.1f, EventManager.OnSwitchSound);
		step(scene, "select to play", 2.5f, EventManager.OnSelectToPlay);
		step(scene, "start race", 1f, EventManager.OnStartRace);
		step(scene, "init boss", 5f, EventManager.OnInitBoss);
		step(scene, "slipstream", 0.5f, EventManager.OnEnableSlipSteam);
		step(scene, "slipstream ends", 0.5f, EventManager.OnDisableSlipSteam);
		step(scene, "reductive in the left lane", 1f, () =>
		{
			// The reductive goes 40 ahead of the boss on z and 3 to its left on x, since
			// Lane.Left.Pos is -3. It is placed before the event that announces it.
			reductive.transform.position = scene.boss.transform.position + new Vector3(Lane.Left.Pos, 0f, 40f);
			EventManager.OnSpawnReductive(new PoolObj { Obj = reductive }, Lane.Left);
		});
		step(scene, "turbo", 3f, EventManager.OnEnableTurbo);
		step(scene, "turbo ends", 1.5f, EventManager.OnDisableTurbo);
		step(scene, "front hit", 0.3f, () => EventManager.OnPlayerHit(true));
		// No event here, only 0.3 s more of frames. That brings the total to 0.6 s since the front
		// hit, past the 0.5 s length that Scene gives every clip.
		step(scene, "hit clip over", 0.3f, () => { });
		step(scene, "combo", 0.1f, EventManager.OnAddCombo);
		step(scene, "combo", 0.1f, EventManager.OnAddCombo);
		step(scene, "jump", 0.3f, EventManager.OnJumpStart);
		step(scene, "landed", 0.3f, EventManager.OnJumpEnd);
		step(scene, "pause", 0.5f, () => EventManager.OnPause(false));
		step(scene, "resume", 0.5f, EventManager.OnResume);
		step(scene, "smooth pause", 0.5f, () => EventManager.OnPause(true));
		step(scene, "resume", 0.5f, EventManager.OnResume);
		step(scene, "time out", 1f, EventManager.OnRaceTimeOut);
		step(scene, "dead", 0.5f, EventManager.OnRaceDead);
		step(scene, "dead end", 1.5f, EventManager.OnDeadEnd);
		step(scene, "end race", 0.1f, EventManager.OnEndRace);
	}

	/// <summary>
	/// The clock is printed before raising, so it shows when the event fired. The state lines come
	/// after the frames and show where the scripts got to.
	/// </summary>
	private static void step(Scene scene, string name, float seconds, Action raise)
	{
		Console.WriteLine("t={0:0.00} {1}", Time.time, name);
		raise();
		Engine.Run(seconds);
		// Only flashes whose own active flag is set are counted as lit.
		Console.WriteLine("  ball z {0:0.00}, flashes lit {1}, clip {2} x{3:0.00}, animator {4} x{5:0.00}",
			scene.ball.ball.localPosition.z, Array.FindAll(scene.flash.flashes, flash => flash.activeSelf).Length,
			scene.Clip(), scene.animation[scene.Clip()].speed, scene.Condition(), scene.animator.speed);
		Console.WriteLine("  sounds [{0}], music pitch {1:0.00}, combo pitch {2:0.00}, listener paused {3}",
			string.Join(" ", scene.Playing()), scene.sound.music.pitch, scene.sound.combo.pitch, AudioListener.pause);
		Console.WriteLine("  player z {0:0.0}; boss x {1:0.0} y {2:0.0} z {3:0.0}, distance {4:0.0}, time left {5:0.0}",
			scene.player.transform.position.z, scene.boss.transform.position.x, scene.boss.transform.position.y,
			scene.boss.transform.position.z, GameplayData.BossDistanceToPlayer, GameplayData.EventTimeLeft);
	}
}

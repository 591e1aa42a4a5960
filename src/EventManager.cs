/*
 * Each event is a static field with an On method that raises it, with sender null and args built
 * from the method's parameters. Raising an event with no handlers does nothing. Handlers run at
 * once and in subscription order, so a handler that raises another event runs that event's
 * handlers before returning. Static events keep their handlers until they are removed, so a script
 * that adds handlers in OnEnable removes them in OnDisable, as Player does. A handler added twice
 * runs twice.
 */
using System;
using UnityEngine;

// The game's events: each script subscribes to those it reacts to, and whoever causes one raises it
// through its On... method.
public static class EventManager
{
	public static event EventHandler<PauseEventArgs> Pause;

	/// <summary>
	/// smoothPause true makes Character set smoothingPause so runners slow down gradually. False
	/// leaves that flag unchanged.
	/// </summary>
	public static void OnPause(bool smoothPause)
	{
		Pause?.Invoke(null, new PauseEventArgs { SmoothPause = smoothPause });
	}

	public static event EventHandler<EventArgs> Resume;

	public static void OnResume()
	{
		Resume?.Invoke(null, EventArgs.Empty);
	}

	public static event EventHandler<SelectToPlayEventArgs> SelectToPlay;

	public static void OnSelectToPlay()
	{
		// A new, empty args object is made on every raise, unlike the events that pass
		// EventArgs.Empty. Handlers get a distinct type but no data.
		SelectToPlay?.Invoke(null, new SelectToPlayEventArgs());
	}

	public static event EventHandler<StartRaceEventArgs> StartRace;

	public static void OnStartRace()
	{
		StartRace?.Invoke(null, new StartRaceEventArgs());
	}

	public static event EventHandler<EventArgs> EndRace;

	public static void OnEndRace()
	{
		EndRace?.Invoke(null, EventArgs.Empty);
	}

	public static event EventHandler<EventArgs> InitBoss;

	public static void OnInitBoss()
	{
		InitBoss?.Invoke(null, EventArgs.Empty);
	}

	public static event EventHandler<EventArgs> NearBeginBoss;

	public static void OnNearBeginBoss()
	{
		NearBeginBoss?.Invoke(null, EventArgs.Empty);
	}

	public static event EventHandler<EventArgs> PrepareBoss;

	public static void OnPrepareBoss()
	{
		PrepareBoss?.Invoke(null, EventArgs.Empty);
	}

	public static event EventHandler<EventArgs> BeginBoss;

	public static void OnBeginBoss()
	{
		// Scene answers BeginBoss by placing and activating the boss, then raising SpawnBoss.
		// SpawnBoss handlers therefore run nested inside this call, before later BeginBoss
		// handlers such as Program's console line.
		BeginBoss?.Invoke(null, EventArgs.Empty);
	}

	public static event EventHandler<SpawnBossEventArgs> SpawnBoss;

	/// <summary>
	/// laneIni is the lane the boss starts in; Scene passes Middle.
	/// </summary>
	public static void OnSpawnBoss(Boss boss, Lane laneIni)
	{
		SpawnBoss?.Invoke(null, new SpawnBossEventArgs { Boss = boss, LaneIni = laneIni });
	}

	public static event EventHandler<EventArgs> BossReady;

	public static void OnBossReady()
	{
		BossReady?.Invoke(null, EventArgs.Empty);
	}

	public static event EventHandler<EndBossEventArgs> EndBoss;

	/// <summary>
	/// Program prints success true as caught and false as escaped. endingDuration is passed through
	/// unchanged.
	/// </summary>
	public static void OnEndBoss(bool success, float endingDuration)
	{
		EndBoss?.Invoke(null, new EndBossEventArgs { Success = success, EndingDuration = endingDuration });
	}

	public static event EventHandler<SpawnReductiveEventArgs> SpawnReductive;

	/// <summary>
	/// Program places the pooled GameObject before raising this, so handlers find it already at its
	/// spot.
	/// </summary>
	public static void OnSpawnReductive(PoolObj poolObj, Lane lane)
	{
		SpawnReductive?.Invoke(null, new SpawnReductiveEventArgs { PoolObj = poolObj, Lane = lane });
	}

	public static event EventHandler<EventArgs> EnableGoodReductive;

	public static void OnEnableGoodReductive()
	{
		EnableGoodReductive?.Invoke(null, EventArgs.Empty);
	}

	public static event EventHandler<EventArgs> DisableGoodReductive;

	public static void OnDisableGoodReductive()
	{
		DisableGoodReductive?.Invoke(null, EventArgs.Empty);
	}

	public static event EventHandler<EventArgs> EnableEvilReductive;

	public static void OnEnableEvilReductive()
	{
		EnableEvilReductive?.Invoke(null, EventArgs.Empty);
	}

	public static event EventHandler<EventArgs> EnableSlipSteam;

	public static void OnEnableSlipSteam()
	{
		EnableSlipSteam?.Invoke(null, EventArgs.Empty);
	}

	public static event EventHandler<EventArgs> DisableSlipSteam;

	public static void OnDisableSlipSteam()
	{
		DisableSlipSteam?.Invoke(null, EventArgs.Empty);
	}

	public static event EventHandler<EventArgs> EnableTurbo;

	public static void OnEnableTurbo()
	{
		EnableTurbo?.Invoke(null, EventArgs.Empty);
	}

	public static event EventHandler<EventArgs> DisableTurbo;

	public static void OnDisableTurbo()
	{
		DisableTurbo?.Invoke(null, EventArgs.Empty);
	}

	public static event EventHandler<TakeTurboEventArgs> TakeTurbo;

	public static void OnTakeTurbo()
	{
		TakeTurbo?.Invoke(null, new TakeTurboEventArgs());
	}

	public static event EventHandler<TakeCoinEventArgs> TakeCoin;

	public static void OnTakeCoin()
	{
		TakeCoin?.Invoke(null, new TakeCoinEventArgs());
	}

	public static event EventHandler<AddComboEventArgs> AddCombo;

	public static void OnAddCombo()
	{
		AddCombo?.Invoke(null, new AddComboEventArgs());
	}

	public static event EventHandler<PlayerHitEventArgs> PlayerHit;

	public static void OnPlayerHit(bool frontHit)
	{
		// frontHit false marks a hit that did not come from the front; Program's scripted hit
		// passes true.
		PlayerHit?.Invoke(null, new PlayerHitEventArgs { FrontHit = frontHit });
	}

	public static event EventHandler<EventArgs> PlayerHitEnded;

	public static void OnPlayerHitEnded()
	{
		PlayerHitEnded?.Invoke(null, EventArgs.Empty);
	}

	public static event EventHandler<OpponentHitEventArgs> OpponentHit;

	public static void OnOpponentHit(bool backHit, Transform myTransform)
	{
		// backHit and the transform of the runner that was hit are copied into the args unchanged.
		OpponentHit?.Invoke(null, new OpponentHitEventArgs { BackHit = backHit, MyTransform = myTransform });
	}

	public static event EventHandler<OpponentExplosionEventArgs> OpponentExplosion;

	public static void OnOpponentExplosion(Transform myTransform, bool isBoss, bool byPlayer)
	{
		// Both flags travel with the exploding transform, so one event serves boss and other
		// explosions, whether or not the player caused them.
		OpponentExplosion?.Invoke(null, new OpponentExplosionEventArgs { MyTransform = myTransform, IsBoss = isBoss, ByPlayer = byPlayer });
	}

	public static event EventHandler<EventArgs> CheckpointCrossing;

	public static void OnCheckpointCrossing()
	{
		CheckpointCrossing?.Invoke(null, EventArgs.Empty);
	}

	public static event EventHandler<EventArgs> JumpStart;

	public static void OnJumpStart()
	{
		JumpStart?.Invoke(null, EventArgs.Empty);
	}

	public static event EventHandler<EventArgs> JumpEnd;

	public static void OnJumpEnd()
	{
		JumpEnd?.Invoke(null, EventArgs.Empty);
	}

	public static event EventHandler<EventArgs> RampStart;

	public static void OnRampStart()
	{
		RampStart?.Invoke(null, EventArgs.Empty);
	}

	public static event EventHandler<EventArgs> RampEnd;

	public static void OnRampEnd()
	{
		RampEnd?.Invoke(null, EventArgs.Empty);
	}

	public static event EventHandler<EventArgs> RaceTimeOut;

	public static void OnRaceTimeOut()
	{
		RaceTimeOut?.Invoke(null, EventArgs.Empty);
	}

	public static event EventHandler<EventArgs> AbortRaceTimeOut;

	public static void OnAbortRaceTimeOut()
	{
		AbortRaceTimeOut?.Invoke(null, EventArgs.Empty);
	}

	public static event EventHandler<RaceDeadEventArgs> RaceDead;

	public static void OnRaceDead()
	{
		RaceDead?.Invoke(null, new RaceDeadEventArgs());
	}

	public static event EventHandler<SaveMeEventArgs> SaveMe;

	public static void OnSaveMe()
	{
		SaveMe?.Invoke(null, new SaveMeEventArgs());
	}

	public static event EventHandler<EventArgs> DeadEnd;

	public static void OnDeadEnd()
	{
		DeadEnd?.Invoke(null, EventArgs.Empty);
	}

	public static event EventHandler<EventArgs> EndScoreCounting;

	public static void OnEndScoreCounting()
	{
		EndScoreCounting?.Invoke(null, EventArgs.Empty);
	}

	public static event EventHandler<TutorialCowntDownEventArgs> TutorialCowntDown;

	public static void OnTutorialCowntDown()
	{
		TutorialCowntDown?.Invoke(null, new TutorialCowntDownEventArgs());
	}

	public static event EventHandler<EventArgs> UnSuspend;

	public static void OnUnSuspend()
	{
		UnSuspend?.Invoke(null, EventArgs.Empty);
	}

	public static event EventHandler<EventArgs> SwitchSound;

	/// <summary>
	/// No on or off value travels with this event, so every handler must keep its own sound state.
	/// Program raises it once to switch sound off and once to switch it back on.
	/// </summary>
	public static void OnSwitchSound()
	{
		SwitchSound?.Invoke(null, EventArgs.Empty);
	}

	public static event EventHandler<EventArgs> PauseAudioListener;

	public static void OnPauseAudioListener()
	{
		PauseAudioListener?.Invoke(null, EventArgs.Empty);
	}

	public static event EventHandler<EventArgs> UnpauseAudioListener;

	public static void OnUnpauseAudioListener()
	{
		UnpauseAudioListener?.Invoke(null, EventArgs.Empty);
	}

	public static event EventHandler<LoadingEventArgs> Loading;

	public static void OnLoading(float progress)
	{
		// progress is passed unchanged; Program raises this once with 1.
		Loading?.Invoke(null, new LoadingEventArgs { Progress = progress });
	}

	public static event EventHandler<UnlockPlayerEventArgs> UnlockPlayer;

	public static void OnUnlockPlayer()
	{
		UnlockPlayer?.Invoke(null, new UnlockPlayerEventArgs());
	}

	public static event EventHandler<EventArgs> UnlockAll;

	public static void OnUnlockAll()
	{
		UnlockAll?.Invoke(null, EventArgs.Empty);
	}

	public static event EventHandler<EventArgs> NoAds;

	public static void OnNoAds()
	{
		NoAds?.Invoke(null, EventArgs.Empty);
	}
}

/*
 * Runs a boss encounter driven by EventManager events. The spawn event supplies the boss and
 * player, and the ready event starts the chase. Each run tick then writes distance and time left
 * into GameplayData, ending the encounter on catching the boss, timing out, or falling too far
 * behind.
 */
using UnityEngine;

public sealed class BossController : GameplayEventController
{
	private Boss boss;
	private Player player;

	private bool approachingPlayer;

	private void Start()
	{
		EventManager.InitBoss += initHandler;
		EventManager.SpawnBoss += spawnBossHandler;
		EventManager.BossReady += bossReadyHandler;
	}

	private void spawnBossHandler(object sender, SpawnBossEventArgs e)
	{
		boss = e.Boss;
		player = GameplayData.Player;
	}

	private void bossReadyHandler(object sender, System.EventArgs e)
	{
		playBoss();
	}

	protected override void nearEvent()
	{
		state = State.Near;

		EventManager.OnNearBeginBoss();
	}

	protected override void prepareEvent()
	{
		state = State.Preparing;

		EventManager.OnPrepareBoss();

		prepareT = GameplayData.RaceTime;
	}

	protected override void beginEvent()
	{
		state = State.Running;
		approachingPlayer = true;

		EventManager.OnBeginBoss();
	}

	private void playBoss()
	{
		approachingPlayer = false;

		beginT = GameplayData.RaceTime;

		GameplayData.BossDistanceToPlayer = getDistance();
		// Losing distance is 1.5 times the starting gap. For example, a 20-unit gap gives 30, so
		// the encounter is lost once the gap grows by half.
		GameplayData.BossLoseDistance = GameplayData.BossDistanceToPlayer + GameplayData.BossDistanceToPlayer / 2;
	}

	private void endBoss(bool success)
	{
		state = State.Disabled;

		EventManager.OnEndBoss(success, 3f);
	}

	private float getDistance()
	{
		// Positive while the boss's back is ahead of the player's front along z; zero or below
		// counts as a win.
		return boss.GetBackPos().z - player.GetFrontPos().z;
	}

	protected override void run()
	{
		// No checks run between beginEvent and the ready event, while the boss is still
		// approaching.
		if (!approachingPlayer)
		{
			GameplayData.BossDistanceToPlayer = getDistance();
			GameplayData.EventTimeLeft = getTimeLeft();

			if (won())
			{
				endBoss(true);
			}
			else if (timeOut())
			{
				endBoss(false);
			}
			else if (lostDistance())
			{
				endBoss(false);
			}
		}
	}

	private bool won()
	{
		return GameplayData.BossDistanceToPlayer <= 0;
	}

	private bool lostDistance()
	{
		return timeOut() || GameplayData.BossDistanceToPlayer >= GameplayData.BossLoseDistance;
	}
}

/*
 * Payloads for the game's events: EventManager's On methods fill these public fields and handlers
 * read them. The empty classes give an event its own args type without carrying any data.
 */
using System;
using UnityEngine;

public class PauseEventArgs : EventArgs
{
	public bool SmoothPause;
}

public class SpawnBossEventArgs : EventArgs
{
	public Boss Boss;
	public Lane LaneIni;
}

public class EndBossEventArgs : EventArgs
{
	public bool Success;
	/// <summary>
	/// Copied as given to OnEndBoss, with no check on its value.
	/// </summary>
	public float EndingDuration;
}

public class SpawnReductiveEventArgs : EventArgs
{
	public PoolObj PoolObj;
	public Lane Lane;
}

public class PlayerHitEventArgs : EventArgs
{
	public bool FrontHit;
}

public class OpponentHitEventArgs : EventArgs
{
	public bool BackHit;
	public Transform MyTransform;
}

public class OpponentExplosionEventArgs : EventArgs
{
	public Transform MyTransform;
	public bool IsBoss;
	public bool ByPlayer;
}

public class LoadingEventArgs : EventArgs
{
	public float Progress;
}

public class StartRaceEventArgs : EventArgs
{
}

public class RaceDeadEventArgs : EventArgs
{
}

public class SaveMeEventArgs : EventArgs
{
}

public class SelectToPlayEventArgs : EventArgs
{
}

public class UnlockPlayerEventArgs : EventArgs
{
}

public class TutorialCowntDownEventArgs : EventArgs
{
}

public class AddComboEventArgs : EventArgs
{
}

public class TakeTurboEventArgs : EventArgs
{
}

public class TakeCoinEventArgs : EventArgs
{
}

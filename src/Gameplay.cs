/*
 * Subscribes to the race events while enabled and turns each one into a write on GameplayData's
 * shared static state: the race state, the playing and pause flags, turbo, the combo count and the
 * race clock. Update advances RaceTime only while a race is playing and not paused.
 * GameplayEventController times its steps against that clock, so a pause freezes those steps as
 * well. A hard pause remembers the state it interrupts, so that Resume can put it back.
 */
using System;
using UnityEngine;

// Keeps GameplayData's race state in step with the race events.
public class Gameplay : MonoBehaviour
{
	/// <summary>
	/// The race's states as these handlers set them; Pause is entered only by pauseHandler and left
	/// only by resumeHandler.
	/// </summary>
	public enum State
	{
		Menu,
		Racing,
		Pause,
		TimeOut,
		Dead,
		DeadEnd
	}

	/// <summary>
	/// Set only when a hard pause begins, so a second pause cannot overwrite it with Pause itself,
	/// and Resume can restore a state such as TimeOut.
	/// </summary>
	private State stateBeforePause;

	//EVENTS BINDING=================================================================================
	private void OnEnable()
	{
		// AbortRaceTimeOut and SaveMe share racingHandler, because both send the race back to
		// Racing.
		EventManager.StartRace += startRaceHandler;
		EventManager.EndRace += endRaceHandler;
		EventManager.Pause += pauseHandler;
		EventManager.Resume += resumeHandler;
		EventManager.RaceTimeOut += raceTimeOutHandler;
		EventManager.AbortRaceTimeOut += racingHandler;
		EventManager.RaceDead += raceDeadHandler;
		EventManager.SaveMe += racingHandler;
		EventManager.DeadEnd += deadEndHandler;
		EventManager.EnableTurbo += enableTurboHandler;
		EventManager.DisableTurbo += disableTurboHandler;
		EventManager.AddCombo += addComboHandler;
	}

	/// <summary>
	/// EventManager's events are static, so without these removals a disabled component would still
	/// be called.
	/// </summary>
	private void OnDisable()
	{
		EventManager.StartRace -= startRaceHandler;
		EventManager.EndRace -= endRaceHandler;
		EventManager.Pause -= pauseHandler;
		EventManager.Resume -= resumeHandler;
		EventManager.RaceTimeOut -= raceTimeOutHandler;
		EventManager.AbortRaceTimeOut -= racingHandler;
		EventManager.RaceDead -= raceDeadHandler;
		EventManager.SaveMe -= racingHandler;
		EventManager.DeadEnd -= deadEndHandler;
		EventManager.EnableTurbo -= enableTurboHandler;
		EventManager.DisableTurbo -= disableTurboHandler;
		EventManager.AddCombo -= addComboHandler;
	}

	private void Update()
	{
		// The clock stops in a hard pause and after EndRace, and StartRace resets it to zero.
		if (GameplayData.Playing && !GameplayData.Pause)
		{
			GameplayData.RaceTime += Time.deltaTime;
		}
	}

	//EVENT HANDLERS================================================
	private void startRaceHandler(object sender, StartRaceEventArgs e)
	{
		// A new race clears the clock and the combo count, so neither carries over from an earlier
		// race.
		GameplayData.GameplayState = State.Racing;
		GameplayData.Playing = true;
		GameplayData.RaceTime = 0f;
		GameplayData.ComboAmount = 0;
	}

	private void endRaceHandler(object sender, EventArgs e)
	{
		GameplayData.Playing = false;
	}

	private void pauseHandler(object sender, PauseEventArgs e)
	{
		// Only a hard pause changes the state. A smooth pause (SmoothPause true) leaves the race
		// running, and a repeated hard pause is ignored, which keeps stateBeforePause intact.
		if (!e.SmoothPause && !GameplayData.Pause)
		{
			stateBeforePause = GameplayData.GameplayState;
			GameplayData.GameplayState = State.Pause;
			GameplayData.Pause = true;
		}
	}

	private void resumeHandler(object sender, EventArgs e)
	{
		// A Resume without a hard pause does nothing, so a Resume after a smooth pause keeps the
		// current state.
		if (GameplayData.Pause)
		{
			GameplayData.GameplayState = stateBeforePause;
			GameplayData.Pause = false;
		}
	}

	private void raceTimeOutHandler(object sender, EventArgs e)
	{
		GameplayData.GameplayState = State.TimeOut;
	}

	private void racingHandler(object sender, EventArgs e)
	{
		GameplayData.GameplayState = State.Racing;
	}

	private void raceDeadHandler(object sender, RaceDeadEventArgs e)
	{
		GameplayData.GameplayState = State.Dead;
	}

	private void deadEndHandler(object sender, EventArgs e)
	{
		GameplayData.GameplayState = State.DeadEnd;
	}

	private void enableTurboHandler(object sender, EventArgs e)
	{
		GameplayData.IsTurboEnabled = true;
	}

	private void disableTurboHandler(object sender, EventArgs e)
	{
		GameplayData.IsTurboEnabled = false;
	}

	private void addComboHandler(object sender, AddComboEventArgs e)
	{
		// Counts up without a limit; only startRaceHandler resets the count.
		GameplayData.ComboAmount++;
	}
}

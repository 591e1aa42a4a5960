/*
 * Turns global race events into animation changes for the player model. The abstract base
 * subscribes its handlers on enable and unsubscribes them on disable. It forwards each event to
 * one abstract hook, filtering a few along the way, and also starts the run animation on enable.
 * One implementation crossfades named clips on a legacy Animation component and sets their speed;
 * the other keeps one Animator bool parameter true at a time. In both, a running slow-motion
 * coroutine is stopped before a new state is entered, and pause stores the playback speed that
 * resume restores.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public abstract class PlayerAnimation : MonoBehaviour
{
	protected abstract void run(bool fade);

	protected abstract void enableSlipSteam();
	protected abstract void disableSlipSteam();
	protected abstract void enableHit();
	protected abstract void disableHit();
	protected abstract void enableTurbo();
	protected abstract void disableTurbo();
	protected abstract void timeOut();
	protected abstract void dead();
	protected abstract void pause();
	protected abstract void resume();
	protected abstract void jumpStart();
	protected abstract void jumpEnd();

	//Unity EVENTS BINDING=================================================================================
	private void OnEnable()
	{
		EventManager.EndRace += new EventHandler<System.EventArgs>(endRaceHandler);
		EventManager.StartRace += new EventHandler<StartRaceEventArgs>(startRaceHandler);

		EventManager.EnableSlipSteam += new EventHandler<System.EventArgs>(enableSlipSteamHandler);
		EventManager.DisableSlipSteam += new EventHandler<System.EventArgs>(disableSlipSteamHandler);

		EventManager.PlayerHit += new EventHandler<PlayerHitEventArgs>(playerHitHandler);
		EventManager.PlayerHitEnded += new EventHandler<System.EventArgs>(playerHitEndedHandler);

		EventManager.EnableTurbo += new EventHandler<System.EventArgs>(enableTurboHandler);
		EventManager.DisableTurbo += new EventHandler<System.EventArgs>(disableTurboHandler);

		EventManager.RaceTimeOut += new EventHandler<System.EventArgs>(raceTimeOutHandler);
		EventManager.AbortRaceTimeOut += new EventHandler<System.EventArgs>(abortRaceTimeOutHandler);

		EventManager.RaceDead += new EventHandler<RaceDeadEventArgs>(raceDeadHandler);
		EventManager.DeadEnd += new EventHandler<System.EventArgs>(deadEndHandler);
		EventManager.SaveMe += new EventHandler<SaveMeEventArgs>(saveMeHandler);

		EventManager.Pause += new EventHandler<PauseEventArgs>(pauseHandler);
		EventManager.Resume += new EventHandler<System.EventArgs>(resumeHandler);

		EventManager.JumpStart += new EventHandler<System.EventArgs>(jumpStartHandler);
		EventManager.JumpEnd += new EventHandler<System.EventArgs>(jumpEndHandler);

		// Puts the model into its running state as soon as it is enabled, without crossfading.
		run(false);
	}

	private void OnDisable()
	{
		EventManager.EndRace -= new EventHandler<System.EventArgs>(endRaceHandler);
		EventManager.StartRace -= new EventHandler<StartRaceEventArgs>(startRaceHandler);

		EventManager.EnableSlipSteam -= new EventHandler<System.EventArgs>(enableSlipSteamHandler);
		EventManager.DisableSlipSteam -= new EventHandler<System.EventArgs>(disableSlipSteamHandler);

		EventManager.PlayerHit -= new EventHandler<PlayerHitEventArgs>(playerHitHandler);
		EventManager.PlayerHitEnded -= new EventHandler<System.EventArgs>(playerHitEndedHandler);

		EventManager.EnableTurbo -= new EventHandler<System.EventArgs>(enableTurboHandler);
		EventManager.DisableTurbo -= new EventHandler<System.EventArgs>(disableTurboHandler);

		EventManager.RaceTimeOut -= new EventHandler<System.EventArgs>(raceTimeOutHandler);
		EventManager.AbortRaceTimeOut -= new EventHandler<System.EventArgs>(abortRaceTimeOutHandler);

		EventManager.RaceDead -= new EventHandler<RaceDeadEventArgs>(raceDeadHandler);
		EventManager.DeadEnd -= new EventHandler<System.EventArgs>(deadEndHandler);
		EventManager.SaveMe -= new EventHandler<SaveMeEventArgs>(saveMeHandler);

		EventManager.Pause -= new EventHandler<PauseEventArgs>(pauseHandler);
		EventManager.Resume -= new EventHandler<System.EventArgs>(resumeHandler);

		EventManager.JumpStart -= new EventHandler<System.EventArgs>(jumpStartHandler);
		EventManager.JumpEnd -= new EventHandler<System.EventArgs>(jumpEndHandler);
	}
	//EVENTS HANDLERS====================================================================================
	private void endRaceHandler(object sender, System.EventArgs e)
	{
		run(false);
	}

	private void startRaceHandler(object sender, StartRaceEventArgs e)
	{
		if (gameObject.activeSelf)
		{
			run(false);
		}
	}

	private void enableSlipSteamHandler(object sender, System.EventArgs e)
	{
		enableSlipSteam();
	}

	private void disableSlipSteamHandler(object sender, System.EventArgs e)
	{
		disableSlipSteam();
	}

	private void playerHitHandler(object sender, PlayerHitEventArgs e)
	{
		// Only front hits change the animation; other hits reach no hook.
		if (e.FrontHit)
		{
			enableHit();
		}
	}

	private void playerHitEndedHandler(object sender, System.EventArgs e)
	{
		disableHit();
	}

	private void enableTurboHandler(object sender, System.EventArgs e)
	{
		enableTurbo();
	}

	private void disableTurboHandler(object sender, System.EventArgs e)
	{
		disableTurbo();
	}

	private void raceTimeOutHandler(object sender, System.EventArgs e)
	{
		timeOut();
	}

	private void abortRaceTimeOutHandler(object sender, System.EventArgs e)
	{
		run(false);
	}

	private void raceDeadHandler(object sender, System.EventArgs e)
	{
		dead();
	}

	private void deadEndHandler(object sender, System.EventArgs e)
	{
		// On a dead end, the dead animation plays only when Database.LoadNoAds() returns true;
		// otherwise the current animation is left as it is.
		if (Database.LoadNoAds())
		{
			dead();
		}
	}

	private void saveMeHandler(object sender, System.EventArgs e)
	{
		// Returning to the run after SaveMe uses a crossfade, unlike the other run calls.
		run(true);
	}

	private void pauseHandler(object sender, System.EventArgs e)
	{
		pause();
	}

	private void resumeHandler(object sender, System.EventArgs e)
	{
		resume();
	}

	private void jumpStartHandler(object sender, System.EventArgs e)
	{
		jumpStart();
	}

	private void jumpEndHandler(object sender, System.EventArgs e)
	{
		jumpEnd();
	}
}

public class PlayerLegacyAnimation : PlayerAnimation
{
	//VARIABLES
	public Animation anim;

	/// <summary>
	/// Name of the clip whose speed resetSlowMotion, pause and resume act on. Each state change
	/// updates it after resetSlowMotion has run.
	/// </summary>
	private string currentAnim = "Run";

	public float runSpeed = 1.0f;

	public float slipSteamSpeed = 1.0f;

	public float hitSpeed = 1.0f;

	public float turboSpeed = 2.0f;

	/// <summary>
	/// Time-out slow motion starts at 3× and drops 0.02 per frame until it is at or below 0.5,
	/// which takes about (3 - 0.5) / 0.02 = 125 frames.
	/// </summary>
	public float timeOutSpeedStart = 3.0f;
	public float timeOutSpeedEnd = 0.5f;
	public float timeOutSpeedDelta = 0.02f;

	public float deadSpeed = 1.0f;

	public float jumpSpeed = 1.0f;

	//Variables
	private float resumeSpeed = 1f;
	/// <summary>
	/// Set only by timeOut. resetSlowMotion uses it to tell whether a slowdown is running.
	/// </summary>
	private Coroutine coroutine;
	//FUNCTIONS========================================================================================================

	protected override void run(bool fade)
	{
		if (anim != null)
		{
			resetSlowMotion();
			// Skips restarting when Run is already playing, so repeated calls do not rewind the
			// clip.
			if (!anim.IsPlaying("Run"))
			{
				currentAnim = "Run";
				if (fade)
				{
					anim.CrossFade(currentAnim);
				}
				else
				{
					anim.Play(currentAnim);
				}
				anim[currentAnim].speed = runSpeed;
			}

		}
	}

	private IEnumerator slowMotion(float iniSpeed, float endSpeed, float deltaSpeed)
	{
		anim[currentAnim].speed = iniSpeed;
		// The loop ends on the first frame the speed is at or below endSpeed, so it can stop
		// slightly under it.
		while (anim[currentAnim].speed > endSpeed)
		{
			anim[currentAnim].speed -= deltaSpeed;
			yield return 0;
		}
	}

	/// <summary>
	/// Stops the time-out slowdown and sets the slowed clip back to speed 1. Callers run it before
	/// changing currentAnim, so the reset lands on that clip and not on the new one. It does
	/// nothing when no slowdown is running.
	/// </summary>
	private void resetSlowMotion()
	{
		if (coroutine != null)
		{
			StopCoroutine(coroutine);
			coroutine = null;
			anim[currentAnim].speed = 1f;
		}
	}

	protected override void enableSlipSteam()
	{
		if (anim != null)
		{
			if (!anim.IsPlaying("SlipSteam"))
			{
				resetSlowMotion();
				currentAnim = "SlipSteam";
				anim.CrossFade(currentAnim);
				anim[currentAnim].speed = slipSteamSpeed;
			}
		}
	}

	protected override void disableSlipSteam()
	{
		if (anim != null)
		{
			if (!anim.IsPlaying("Run"))
			{
				if (anim.IsPlaying("SlipSteam"))
				{
					// Returns to Run only while racing and only if the slipstream clip is the one
					// playing, so a slipstream ending after a time-out or death keeps the current
					// clip.
					if (GameplayData.GameplayState == Gameplay.State.Racing)
					{
						resetSlowMotion();
						currentAnim = "Run";
						anim.CrossFade(currentAnim);
						anim[currentAnim].speed = runSpeed;
					}
				}
			}
		}
	}

	protected override void enableHit()
	{
		if (anim != null)
		{
			if (!anim.IsPlaying("Hit"))
			{
				if (GameplayData.GameplayState == Gameplay.State.Racing)
				{
					resetSlowMotion();
					currentAnim = "Hit";
					// Schedules disableHit after one full length of the Hit clip. The
					// PlayerHitEnded event can end the hit sooner, and disableHit does nothing if
					// Hit is no longer playing by then.
					Invoke("disableHit", anim.GetClip(currentAnim).length);
					anim.Play(currentAnim);
					anim[currentAnim].speed = hitSpeed;
				}
			}
		}
	}

	protected override void disableHit()
	{
		if (anim != null)
		{
			if (!anim.IsPlaying("Run"))
			{
				if (anim.IsPlaying("Hit"))
				{
					if (GameplayData.GameplayState == Gameplay.State.Racing)
					{
						resetSlowMotion();
						currentAnim = "Run";
						anim.CrossFade(currentAnim);
						anim[currentAnim].speed = runSpeed;
					}
				}
			}
		}
	}

	protected override void enableTurbo()
	{
		if (anim != null)
		{
			if (!anim.IsPlaying("Turbo"))
			{
				resetSlowMotion();
				currentAnim = "Turbo";
				anim.CrossFade(currentAnim);
				anim[currentAnim].speed = turboSpeed;
			}
		}
	}

	protected override void disableTurbo()
	{
		if (anim != null)
		{
			// Leaves the clip alone unless Turbo is the one playing, so ending turbo does not cut
			// off a later jump or death clip.
			if (!anim.IsPlaying("Run"))
			{
				if (anim.IsPlaying("Turbo"))
				{
					resetSlowMotion();
					currentAnim = "Run";
					anim.CrossFade(currentAnim);
					anim[currentAnim].speed = runSpeed;
				}
			}
		}
	}

	protected override void timeOut()
	{
		if (anim != null)
		{
			if (!anim.IsPlaying("TimeOut"))
			{
				resetSlowMotion();
				currentAnim = "TimeOut";
				anim.CrossFade(currentAnim);
				// Here the coroutine drives the speed instead of a fixed value. Its handle is kept
				// so the next state change can stop it.
				coroutine = StartCoroutine(slowMotion(timeOutSpeedStart, timeOutSpeedEnd, timeOutSpeedDelta));
			}
		}
	}

	protected override void dead()
	{
		if (anim != null)
		{
			if (!anim.IsPlaying("Dead"))
			{
				resetSlowMotion();
				currentAnim = "Dead";
				anim.CrossFade(currentAnim);
				anim[currentAnim].speed = deadSpeed;
			}
		}
	}

	protected override void jumpStart()
	{
		if (anim != null)
		{
			if (!anim.IsPlaying("Jump"))
			{
				resetSlowMotion();
				currentAnim = "Jump";
				anim.CrossFade(currentAnim);
				anim[currentAnim].speed = jumpSpeed;
			}
		}
	}

	protected override void jumpEnd()
	{
		if (anim != null)
		{
			// After a jump, while racing, blends into the SlipSteam clip and plays it at runSpeed.
			if (!anim.IsPlaying("SlipSteam"))
			{
				if (anim.IsPlaying("Jump"))
				{
					if (GameplayData.GameplayState == Gameplay.State.Racing)
					{
						resetSlowMotion();
						currentAnim = "SlipSteam";
						anim.CrossFade(currentAnim);
						anim[currentAnim].speed = runSpeed;
					}
				}
			}
		}
	}

	protected override void pause()
	{
		// Skips when playback is already stopped, so a second pause cannot overwrite resumeSpeed
		// with 0 and leave resume unable to restart the clip.
		if (anim != null && anim[currentAnim].speed != 0)
		{
			resumeSpeed = anim[currentAnim].speed;
			anim[currentAnim].speed = 0;
		}
	}

	protected override void resume()
	{
		if (anim != null)
		{
			// Restores whichever speed the last pause saved; with no earlier pause, that speed is
			// 1.
			anim[currentAnim].speed = resumeSpeed;
		}
	}
}

public class PlayerMecanimAnimation : PlayerAnimation
{
	//VARIABLES
	public Animator anim;

	/// <summary>
	/// Names of Animator bool parameters; each state sets one of them true.
	/// </summary>
	private const string runCondition = "run";
	private const string slipSteamCondition = "slipSteam";
	private const string hitCondition = "hit";
	private const string turboCondition = "turbo";
	private const string timeOutCondition = "timeOut";
	private const string deadCondition = "dead";
	private const string jumpCondition = "jump";

	/// <summary>
	/// The parameter this class last set true. resetCondition clears it before another one is set,
	/// so through this class at most one of these bools is true at a time. Until the first state is
	/// set there is nothing to clear.
	/// </summary>
	private string lastCondition = string.Empty;

	//Variables
	private float resumeSpeed = 1f;
	private Coroutine coroutine;
	//FUNCTIONS========================================================================================================
	private void setLastCondition(string condition)
	{
		lastCondition = condition;
	}

	private void resetCondition()
	{
		if (lastCondition != string.Empty)
		{
			anim.SetBool(lastCondition, false);
			lastCondition = string.Empty;
		}
	}

	private IEnumerator slowMotion(float iniSpeed, float endSpeed, float deltaSpeed)
	{
		// Unlike the legacy version, this scales the whole Animator, so every layer slows
		// together.
		anim.speed = iniSpeed;
		while (anim.speed > endSpeed)
		{
			anim.speed -= deltaSpeed;
			yield return 0;
		}
	}

	private void resetSlowMotion()
	{
		if (coroutine != null)
		{
			StopCoroutine(coroutine);
			coroutine = null;
			anim.speed = 1f;
		}
	}

	protected override void run(bool fade)
	{
		if (anim != null)
		{
			resetSlowMotion();
			resetCondition();
			anim.SetBool(runCondition, true);
			setLastCondition(runCondition);
		}
	}

	protected override void enableSlipSteam()
	{
		if (anim != null)
		{
			resetSlowMotion();
			resetCondition();
			anim.SetBool(slipSteamCondition, true);
			setLastCondition(slipSteamCondition);
		}
	}

	protected override void disableSlipSteam()
	{
		if (anim != null)
		{
			// Goes back to the run parameter only while racing, so a slipstream ending after a
			// time-out or death leaves that state set.
			if (GameplayData.GameplayState == Gameplay.State.Racing)
			{
				resetSlowMotion();
				resetCondition();
				anim.SetBool(runCondition, true);
				setLastCondition(runCondition);
			}
		}
	}

	protected override void enableHit()
	{
		if (anim != null)
		{
			if (GameplayData.GameplayState == Gameplay.State.Racing)
			{
				resetSlowMotion();
				resetCondition();
				anim.SetBool(hitCondition, true);
				setLastCondition(hitCondition);
				// Times disableHit from the length of layer 0's current state at the moment of the
				// call.
				Invoke("disableHit", anim.GetCurrentAnimatorStateInfo(0).length);
			}
		}
	}

	protected override void disableHit()
	{
		if (anim != null)
		{
			if (GameplayData.GameplayState == Gameplay.State.Racing)
			{
				// Undoes the hit only if no other state has replaced it since, so a turbo or jump
				// set during the hit survives.
				if (lastCondition == hitCondition)
				{
					resetSlowMotion();
					resetCondition();
					anim.SetBool(runCondition, true);
					setLastCondition(runCondition);
				}
			}
		}
	}

	protected override void enableTurbo()
	{
		if (anim != null)
		{
			resetSlowMotion();
			resetCondition();
			anim.SetBool(turboCondition, true);
			setLastCondition(turboCondition);
		}
	}

	protected override void disableTurbo()
	{
		if (anim != null)
		{
			// There is no racing check here, so ending turbo always sets the run parameter.
			resetSlowMotion();
			resetCondition();
			anim.SetBool(runCondition, true);
			setLastCondition(runCondition);
		}
	}

	protected override void timeOut()
	{
		if (anim != null)
		{
			resetSlowMotion();
			resetCondition();
			anim.SetBool(timeOutCondition, true);
			setLastCondition(timeOutCondition);
			// Uses the fixed values 3, 0.5 and 0.02, the same as the legacy field defaults, giving
			// about 125 frames of slowdown.
			coroutine = StartCoroutine(slowMotion(3f, 0.5f, 0.02f));
		}
	}

	protected override void dead()
	{
		if (anim != null)
		{
			resetSlowMotion();
			resetCondition();
			anim.SetBool(deadCondition, true);
			setLastCondition(deadCondition);
		}
	}

	protected override void jumpStart()
	{
		if (anim != null)
		{
			resetSlowMotion();
			resetCondition();
			anim.SetBool(jumpCondition, true);
			setLastCondition(jumpCondition);
		}
	}

	protected override void jumpEnd()
	{
		if (anim != null)
		{
			if (GameplayData.GameplayState == Gameplay.State.Racing)
			{
				resetSlowMotion();
				resetCondition();
				anim.SetBool(slipSteamCondition, true);
				setLastCondition(slipSteamCondition);
			}
		}
	}

	protected override void pause()
	{
		// Same guard as the legacy pause: a repeated pause keeps the saved speed.
		if (anim != null && anim.speed != 0)
		{
			resumeSpeed = anim.speed;
			anim.speed = 0;
		}
	}

	protected override void resume()
	{
		if (anim != null)
		{
			anim.speed = resumeSpeed;
		}
	}
}

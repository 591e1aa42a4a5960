/*
 * Runs the player. On StartRace it takes the player accelerations and starts running. On each
 * physics step while playing, unpaused and running, it moves its z velocity toward the normal or
 * turbo speed, or bleeds it off during a smooth pause.
 */
using System;
using UnityEngine;

// The player's runner: at the normal speed, or the max speed with turbo.
public class Player : Character
{
	private void OnEnable()
	{
		// The Rigidbody and BoxCollider must already be on the object, because they are looked up
		// only here.
		rb = GetComponent<Rigidbody>();
		myCollider = GetComponent<BoxCollider>();
		GameplayData.Player = this;
		EventManager.StartRace += StartRunningHandler;
		EventManager.EndRace += EndRunningHandler;
		EventManager.Pause += PauseHandler;
		EventManager.Resume += ResumeHandler;
	}

	private void OnDisable()
	{
		EventManager.StartRace -= StartRunningHandler;
		EventManager.EndRace -= EndRunningHandler;
		EventManager.Pause -= PauseHandler;
		EventManager.Resume -= ResumeHandler;
	}

	//EVENT HANDLERS================================================
	public override void StartRunningHandler(object sender, EventArgs e)
	{
		initSpeed();
		smoothingPause = false;
		running = true;
	}

	public override void EndRunningHandler(object sender, EventArgs e)
	{
		running = false;
	}

	//UPDATE FUNCTIONS===============================
	private void FixedUpdate()
	{
		if (GameplayData.Playing && !GameplayData.Pause && running)
		{
			updateTargetSpeed();
			updateKinematics();
		}
	}

	protected override void initSpeed()
	{
		accelFw = GameplayData.AccelPlayerFw;
		accelBw = GameplayData.AccelPlayerBw;
	}

	protected override void updateTargetSpeed()
	{
		targetSpeed = GameplayData.IsTurboEnabled ? GameplayData.SpeedMaxPlayer : GameplayData.SpeedNormalPlayer;
	}

	protected override void updateKinematics()
	{
		Vector3 force = Vector3.zero;
		if (smoothingPause)
		{
			// Speed drops by gripPauseZ·dt of itself each step: at 20 with 2 and 0.02 that is 0.8,
			// or 4% a step.
			force.z -= rb.velocity.z * gripPauseZ * Time.fixedDeltaTime;
		}
		else
		{
			updateForward(ref force);
		}
		rb.AddForce(force, ForceMode.VelocityChange);
	}

	protected override void updateForward(ref Vector3 force)
	{
		if (rb.velocity.z < targetSpeed)
		{
			// The change is clamped so speed lands on the target: at 19.9 with 20·0.02 = 0.4
			// allowed, only 0.1 is added. Above the target, where AccelPlayerBw is negative, speed
			// falls by at most 0.4 a step.
			force.z = Math.Min(accelFw * Time.fixedDeltaTime, targetSpeed - rb.velocity.z);
		}
		else
		{
			force.z = Math.Max(accelBw * Time.fixedDeltaTime, targetSpeed - rb.velocity.z);
		}
	}
}

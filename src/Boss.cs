/*
 * Drives a boss runner that starts in a given lane on a spawn event. It runs slower than normal
 * player speed until it is within a configured distance ahead of the player, then holds normal
 * speed and raises the boss-ready event. Physics runs in FixedUpdate, using velocity-change forces
 * and fields inherited from Character. When the boss event ends, the boss either explodes or
 * speeds up for a set race time before stopping. When a reductive object spawns, it rolls
 * distance-based odds to steer into or away from that object's lane.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
/// <summary>
/// Boss
/// </summary>
public class Boss : Character
{
	public enum RunningState
	{
		Approaching,
		Staying,
		Escaping,
	}

	/// <summary>
	/// Approaching keeps the initial slow target speed, Staying tracks normal player speed, and
	/// Escaping raises the target every physics step.
	/// </summary>
	private RunningState runningState;

	private bool initialized = false;

	//Variables
	private Vector3 zero = Vector3.zero;
	private Vector3 fw = Vector3.forward;

	private GameObject myGo;

	private float approachingDistToPlayer = 30f;
	private float approachingSpeedDec = 0.7f;

	/// <summary>
	/// Caches components on the first enable only. OnEnable calls it first because it uses
	/// myCollider and rb straight away.
	/// </summary>
	private void init()
	{
		if (!initialized)
		{
			initialized = true;
			modelRoot = transform.Find("Model");
			shadow = getShadow();
			myCollider = GetComponent<BoxCollider>();
			rb = GetComponent<Rigidbody>();
			myGo = gameObject;
		}
	}

	private void OnEnable()
	{
		init();

		myCollider.enabled = true;
		rb.useGravity = false;
		//Suscripción de eventos
		EventManager.SpawnBoss += new EventHandler<SpawnBossEventArgs>(StartRunningHandler);
		EventManager.Pause += new EventHandler<PauseEventArgs>(PauseHandler);
		EventManager.Resume += new EventHandler<System.EventArgs>(ResumeHandler);
		EventManager.EndBoss += new EventHandler<EndBossEventArgs>(endBossHandler);
		EventManager.SpawnReductive += new EventHandler<SpawnReductiveEventArgs>(spawnReductiveHandler);
	}

	private void OnDisable()
	{
		//Quitar suscripción de eventos
		EventManager.SpawnBoss -= new EventHandler<SpawnBossEventArgs>(StartRunningHandler);
		EventManager.Pause -= new EventHandler<PauseEventArgs>(PauseHandler);
		EventManager.Resume -= new EventHandler<System.EventArgs>(ResumeHandler);
		EventManager.EndBoss -= new EventHandler<EndBossEventArgs>(endBossHandler);
		EventManager.SpawnReductive -= new EventHandler<SpawnReductiveEventArgs>(spawnReductiveHandler);
	}

	//EVENT HANDLERS================================================

	public override void StartRunningHandler(object sender, System.EventArgs e)
	{
		// Unsubscribes itself, so only the first spawn after each enable starts the boss. OnEnable
		// subscribes it again.
		EventManager.SpawnBoss -= new EventHandler<SpawnBossEventArgs>(StartRunningHandler);
		SpawnBossEventArgs bossArgs = e as SpawnBossEventArgs;
		if (bossArgs != null)
		{
			newLane = currentLane = bossArgs.LaneIni;
		}
		else
		{
			newLane = currentLane = Lane.Middle;
		}

		rb.isKinematic = false;
		modelRoot.rotation = Quaternion.identity;
		rb.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;

		approachingDistToPlayer = CoreConfig.Instance.boss.BossDistToPlayer;
		float aBuffSpeed = CoreConfig.Instance.players[0].speed.SpeedPlayer / GameplayData.SpeedNormalPlayer;
		approachingSpeedDec = aBuffSpeed * CoreConfig.Instance.boss.BossApproachingSpeedDec;
		initSpeed();
		smoothingPause = false;
		running = true;
		runningState = RunningState.Approaching;
	}

	public override void EndRunningHandler(object sender, System.EventArgs e)
	{
		EndRunning();
	}

	public void EndRunning()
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
		accelChangeLaneX = 380f;
		accelChangeLaneEndX = 120f;

		rotCoef = 0.01f;
		// Example: normal speed 20 and approachingSpeedDec 0.7 give a target of 20 - 14 = 6, so
		// the boss runs well below normal speed until it switches to Staying.
		targetSpeed = GameplayData.SpeedNormalPlayer - (GameplayData.SpeedNormalPlayer * approachingSpeedDec);
		rb.velocity = new Vector3(0f, 0f, targetSpeed);
	}

	protected override void updateTargetSpeed()
	{
		if (runningState != RunningState.Approaching)
		{
			if (runningState == RunningState.Escaping)
			{
				// There is no cap here, so while Escaping the target grows by 1 on every
				// FixedUpdate until running is cleared.
				targetSpeed += 1f;
			}
			else
			{
				targetSpeed = GameplayData.SpeedNormalPlayer;
				if (IsChangingLane())
				{
					targetSpeed += draftSpeedInc;
				}

				if (targetSpeed > GameplayData.SpeedMaxPlayer)
				{
					targetSpeed = GameplayData.SpeedMaxPlayer;
				}
			}
		}
	}

	protected override void updateKinematics()
	{
		Vector3 force = this.zero;
		if (smoothingPause)
		{
			force.x -= rb.velocity.x * gripPauseX * Time.fixedDeltaTime;
			force.z -= rb.velocity.z * gripPauseZ * Time.fixedDeltaTime;
		}
		else
		{
			updateForward(ref force);
			updateLane(ref force);
		}
		// VelocityChange adds the vector straight to velocity and ignores mass, so each component
		// is the speed change for this step.
		rb.AddForce(force, ForceMode.VelocityChange);

		// Turns the body toward its sideways drift: an x velocity of 5 with rotCoef 0.01 gives a
		// facing of (0.05, 0, 1).
		Vector3 newFw = new Vector3(rb.velocity.x * rotCoef, 0f, 1);
		rb.MoveRotation(Quaternion.LookRotation(newFw));
	}

	protected override void updateForward(ref Vector3 force)
	{
		if (runningState == RunningState.Approaching)
		{
			// Measures the gap from the player's front to the boss's back. The check runs only
			// while Approaching, so the switch to Staying and the ready event happen once.
			if ((GetBackPos().z - GameplayData.Player.GetFrontPos().z) < approachingDistToPlayer)
			{
				runningState = RunningState.Staying;

				EventManager.OnBossReady();
			}
		}

		// Between targetSpeed and targetSpeed + 1 neither branch applies, a one-unit band with no
		// forward force.
		if (rb.velocity.z <= targetSpeed)
		{
			float fwFactor = IsChangingLane() ? accelChangeLaneFactorZ : 1f;
			force.z = accelFw * fwFactor * Time.fixedDeltaTime;
		}
		else if (rb.velocity.z >= (targetSpeed + 1))
		{
			force.z = accelBw * Time.fixedDeltaTime;
		}
	}

	private void endBossHandler(object sender, EndBossEventArgs e)
	{
		if (e.Success)
		{
			EventManager.OnOpponentExplosion(this.transform, true, true);
			StartCoroutine(bossExplode(30f, rb.position + transform.forward, 5f, 1f, 60f));
		}
		else
		{
			runningState = RunningState.Escaping;
			StartCoroutine(bossEscape(e.EndingDuration));
		}
	}

	private IEnumerator bossEscape(float endingDuration)
	{
		float tEnd = GameplayData.RaceTime;
		while ((GameplayData.RaceTime - tEnd) < endingDuration)
		{
			yield return 0;
		}
		EndRunning();
	}

	private IEnumerator bossExplode(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, float forwardForce)
	{
		// Clears the freeze constraints set at spawn so the explosion can tip and lift the body.
		// The forces follow one frame later.
		rb.constraints = RigidbodyConstraints.None;
		yield return 0;
		rb.AddExplosionForce(explosionForce, explosionPosition, explosionRadius, upwardsModifier, ForceMode.VelocityChange);
		rb.AddForce(fw * forwardForce, ForceMode.VelocityChange);
		myCollider.enabled = false;
		EndRunning();
	}

	private void spawnReductiveHandler(object sender, SpawnReductiveEventArgs e)
	{
		float minOdds = GameplayData.events.boss.BossChangeReductorOddsMin;
		float maxOdds = GameplayData.events.boss.BossChangeReductorOddsMax;
		// The odds run from the minimum at BossLoseDistance to the maximum at zero distance, on a
		// 0-100 scale. With min 20, max 80 and distance 25 of 100, prob is 20 + 60 × 0.75 = 65;
		// Range(0, 100) yields 0-99, so 65 of 100 rolls succeed.
		float prob = minOdds + ((maxOdds - minOdds) * (1f - (GameplayData.BossDistanceToPlayer / GameplayData.BossLoseDistance)));
		bool success = UnityEngine.Random.Range(0, 100) < prob;
		StartCoroutine(changeLane(success, e.PoolObj, e.Lane));

		// The assignment inside the vector also resets targetSpeed to normal speed, along with the
		// velocity.
		rb.velocity = new Vector3(rb.velocity.x, rb.velocity.y, targetSpeed = GameplayData.SpeedNormalPlayer);
	}

	private IEnumerator changeLane(bool success, PoolObj obj, Lane lane)
	{
		Transform reductive = obj.Obj.transform;
		
		// Waits until the object is within 30 units ahead of the boss's front, or until the boss
		// is deactivated.
		while (((reductive.position.z - GetFrontPos().z) > 30f) && myGo.activeSelf)
		{
			yield return 0;
		}

		if (myGo.activeSelf)
		{
			// On success the boss moves into the object's lane. On failure it leaves that lane
			// only if it is already in it: edge lanes turn inward and the middle lane picks a side
			// at random.
			if (success && (currentLane.Pos != lane.Pos))
			{
				changeLane(lane);
			}
			else if (!success && (currentLane.Pos == lane.Pos))
			{
				//CHOOSE OTHER
				if (currentLane.Pos == Lane.Left.Pos)
				{
					changeLane(onNextLane(currentLane, InputAction.Right));
				}
				else if (currentLane.Pos == Lane.Right.Pos)
				{
					changeLane(onNextLane(currentLane, InputAction.Left));
				}
				else
				{
					changeLane(onNextLane(currentLane, (UnityEngine.Random.Range(0, 2) == 0) ? InputAction.Left : InputAction.Right));
				}
			}
		}
	}
}

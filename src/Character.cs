/*
 * Holds the motion shared by runners. Subclasses set the speeds and fill a velocity-change vector
 * on each physics step. updateLane adds the sideways part that carries the body from currentLane
 * to newLane. changeLane only sets the target; over the following steps updateLane steers, brakes
 * and finally snaps onto the lane and makes it current.
 */
using System;
using UnityEngine;

// A runner of the race, moved through its Rigidbody along z and from lane to lane.
public abstract class Character : MonoBehaviour
{
	protected Transform modelRoot;
	protected Transform shadow;
	protected BoxCollider myCollider;
	protected Rigidbody rb;

	protected Lane currentLane = Lane.Middle;
	protected Lane newLane = Lane.Middle;
	protected bool running;
	protected bool smoothingPause;

	protected float accelFw;
	protected float accelBw;
	protected float accelChangeLaneX;
	protected float accelChangeLaneEndX;
	protected float rotCoef;
	protected float targetSpeed;
	protected float draftSpeedInc = 2f;
	protected float gripPauseX = 2f;
	protected float gripPauseZ = 2f;
	protected float accelChangeLaneFactorZ = 0.5f;

	public abstract void StartRunningHandler(object sender, EventArgs e);
	public abstract void EndRunningHandler(object sender, EventArgs e);
	protected abstract void initSpeed();
	protected abstract void updateTargetSpeed();
	protected abstract void updateKinematics();
	protected abstract void updateForward(ref Vector3 force);

	public Vector3 GetFrontPos()
	{
		return rb.position + Vector3.forward * (myCollider.size.z / 2f);
	}

	public Vector3 GetBackPos()
	{
		return rb.position - Vector3.forward * (myCollider.size.z / 2f);
	}

	/// <summary>
	/// Finds only a direct child named Shadow, and gives null when there is none.
	/// </summary>
	protected Transform getShadow()
	{
		return transform.Find("Shadow");
	}

	protected void changeLane(Lane lane)
	{
		newLane = lane;
	}

	// The next lane that way, the same lane at the edge of the road.
	protected Lane onNextLane(Lane lane, InputAction action)
	{
		if (action == InputAction.Left)
		{
			return lane == Lane.Right ? Lane.Middle : Lane.Left;
		}
		return lane == Lane.Left ? Lane.Middle : Lane.Right;
	}

	protected bool IsChangingLane()
	{
		return currentLane != newLane;
	}

	// Steers x toward newLane, brakes in time to stop on it, and settles there.
	protected void updateLane(ref Vector3 force)
	{
		if (IsChangingLane())
		{
			float dx = newLane.Pos - rb.position.x;
			float vx = rb.velocity.x;
			// Close enough to reach the lane within this step: the sideways velocity is
			// subtracted, which zeroes it when applied as a velocity change, and x is snapped onto
			// the lane.
			if (Math.Abs(dx) <= Math.Abs(vx) * Time.fixedDeltaTime)
			{
				force.x -= vx;
				rb.position = new Vector3(newLane.Pos, rb.position.y, rb.position.z);
				currentLane = newLane;
			}
			else if (vx * dx > 0f && vx * vx / (2f * accelChangeLaneEndX) >= Math.Abs(dx))
			{
				// The body is moving toward the lane and its stopping distance
				// vx²/(2·accelChangeLaneEndX) is at least the gap, so it brakes. With vx 6 and
				// accelChangeLaneEndX 30 that distance is 0.6, so at dx 0.5 it brakes by 30·0.02 =
				// 0.6.
				force.x -= Math.Sign(vx) * accelChangeLaneEndX * Time.fixedDeltaTime;
			}
			else
			{
				// Otherwise the body is still short of the lane or moving away from it, so it is
				// pushed toward the lane.
				force.x += Math.Sign(dx) * accelChangeLaneX * Time.fixedDeltaTime;
			}
		}
	}

	//EVENT HANDLERS================================================
	public void PauseHandler(object sender, PauseEventArgs e)
	{
		// A plain pause leaves smoothingPause as it was, and only Resume clears it.
		if (e.SmoothPause)
		{
			smoothingPause = true;
		}
	}

	public void ResumeHandler(object sender, EventArgs e)
	{
		smoothingPause = false;
	}
}

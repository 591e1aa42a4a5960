/*
 * Moves a ball back and forth along its local z axis between the init and dest markers and spins
 * it about its own right axis every frame. Both motions stop while the shared gameplay state is a
 * stopped one or a smooth pause is active.
 */
using System;
using UnityEngine;

public class BallBehaviour : MonoBehaviour
{
	private enum BallState
	{
		Init,
		Impulsing,
		Returning
	}

	//VARIABLES
	public Transform ball;
	public Transform init;
	public Transform dest;
	bool inPause;
	/// <summary>
	/// Starts at Init. Start moves it to Impulsing, and after that Update alternates between
	/// Impulsing and Returning.
	/// </summary>
	private BallState state = BallState.Init;
	private float speed = 30.0f;
	private float impulseStep = 0.1f;
	private float returningStep = 0.05f;
	private float turboBoost = 2.0f;

	//EVENTS BINDING=================================================================================
	private void OnEnable()
	{
		EventManager.Pause += new EventHandler<PauseEventArgs>(PauseHandler);
		EventManager.Resume += new EventHandler<System.EventArgs>(ResumeHandler);
	}

	private void OnDisable()
	{
		EventManager.Pause -= new EventHandler<PauseEventArgs>(PauseHandler);
		EventManager.Resume -= new EventHandler<System.EventArgs>(ResumeHandler);
	}

	// Use this for initialization
	void Start()
	{
		if (state == BallState.Init)
		{
			state = BallState.Impulsing;
		}
	}

	// Update is called once per frame
	void Update()
	{
		if ((GameplayData.GameplayState != Gameplay.State.TimeOut) &&
			(GameplayData.GameplayState != Gameplay.State.Dead) &&
			(GameplayData.GameplayState != Gameplay.State.Pause) &&
			(GameplayData.GameplayState != Gameplay.State.DeadEnd) &&
			!inPause)
		{
			ball.Rotate(ball.right * speed);
			if (state == BallState.Impulsing)
			{
				// Turbo doubles the step with the default values: 0.1 becomes 0.2 per frame. The
				// return step is half the outward one.
				float step = impulseStep * (GameplayData.IsTurboEnabled ? turboBoost : 1f);
				// The ball never passes dest. The frame that would overshoot switches to Returning
				// instead, and because the Returning check follows in the same frame, the ball
				// already steps back on that frame.
				if (ball.localPosition.z + step < dest.localPosition.z)
				{
					Vector3 newBallPos = ball.localPosition;
					newBallPos.z += step;
					ball.localPosition = newBallPos;
				}
				else
				{
					state = BallState.Returning;
				}
			}
			if (state == BallState.Returning)
			{
				float step = returningStep * (GameplayData.IsTurboEnabled ? turboBoost : 1f);
				if (ball.localPosition.z - step > init.localPosition.z)
				{
					Vector3 newBallPos = ball.localPosition;
					newBallPos.z -= step;
					ball.localPosition = newBallPos;
				}
				else
				{
					state = BallState.Impulsing;
				}
			}
		}
	}

	public void PauseHandler(object sender, PauseEventArgs e)
	{
		// Only smooth pauses set inPause. Any other pause leaves Update to the GameplayState check
		// alone.
		if (e.SmoothPause)
		{
			inPause = true;
		}
	}

	public void ResumeHandler(object sender, System.EventArgs e)
	{
		inPause = false;
	}
}

using System;
using UnityEngine;

// A timed event of the race: some time after init it is near, then it prepares, then it begins
// and runs until the subclass ends it or its time is out.
public abstract class GameplayEventController : MonoBehaviour
{
	public enum State
	{
		Disabled,
		Initialized,
		Near,
		Preparing,
		Running
	}

	public float nearDelay = 1f;
	public float prepareDelay = 1f;
	public float beginDelay = 1f;
	public float duration = 20f;

	protected State state = State.Disabled;
	protected float prepareT;
	protected float beginT;
	private float initT;

	protected abstract void nearEvent();
	protected abstract void prepareEvent();
	protected abstract void beginEvent();
	protected abstract void run();

	private void Update()
	{
		if (GameplayData.Playing && !GameplayData.Pause)
		{
			if (state == State.Initialized && GameplayData.RaceTime - initT >= nearDelay)
			{
				nearEvent();
			}
			else if (state == State.Near && GameplayData.RaceTime - initT >= nearDelay + prepareDelay)
			{
				prepareEvent();
			}
			else if (state == State.Preparing && GameplayData.RaceTime - prepareT >= beginDelay)
			{
				beginEvent();
			}
			else if (state == State.Running)
			{
				run();
			}
		}
	}

	protected float getTimeLeft()
	{
		return duration - (GameplayData.RaceTime - beginT);
	}

	protected bool timeOut()
	{
		return getTimeLeft() <= 0f;
	}

	//EVENT HANDLERS================================================
	protected void initHandler(object sender, EventArgs e)
	{
		state = State.Initialized;
		initT = GameplayData.RaceTime;
	}
}

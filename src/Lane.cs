using UnityEngine;

// The three lanes of the road, by their x.
public class Lane
{
	public static readonly Lane Left = new Lane(-3f);
	public static readonly Lane Middle = new Lane(0f);
	public static readonly Lane Right = new Lane(3f);

	public readonly float Pos;

	private Lane(float pos)
	{
		Pos = pos;
	}
}

public enum InputAction
{
	Left,
	Right
}

// An object taken from a pool, such as a reductive on the road.
public class PoolObj
{
	public GameObject Obj;
}

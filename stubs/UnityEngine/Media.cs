// A plain stand-in for the Unity engine (not the engine): physics bodies, legacy animation,
// the Animator and audio sources, keeping the state that the scripts set and read. Nothing is
// drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionY = 4,
		FreezeRotation = 112
	}

	public enum ForceMode
	{
		VelocityChange = 2
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (!isKinematic)
			{
				velocity = velocity + force;
			}
		}

		// Pushes away from a point lifted under it by upwardsModifier, weaker with distance, none past the radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			float distance = (position - explosionPosition).magnitude;
			if (distance <= explosionRadius)
			{
				Vector3 away = position - (explosionPosition - Vector3.up * upwardsModifier);
				AddForce(away.normalized * (explosionForce * (1f - distance / explosionRadius)), mode);
			}
		}

		public void MoveRotation(Quaternion rot)
		{
			transform.rotation = rot;
		}

		internal void step()
		{
			if (!isKinematic)
			{
				if ((constraints & RigidbodyConstraints.FreezePositionY) != 0)
				{
					velocity.y = 0f;
				}
				position = position + velocity * Time.fixedDeltaTime;
			}
		}
	}

	public class BoxCollider : Component
	{
		public bool enabled = true;
		public Vector3 size = new Vector3(1f, 1f, 1f);
	}

	public class AnimationClip
	{
		public float length;
	}

	public class AnimationState
	{
		public float speed = 1f;
		internal AnimationClip clip;
	}

	public class Animation : Component
	{
		private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		private string playing;

		public AnimationState this[string name]
		{
			get { return states[name]; }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			states[newName] = new AnimationState { clip = clip };
		}

		public AnimationClip GetClip(string name)
		{
			return states[name].clip;
		}

		public bool IsPlaying(string name)
		{
			return playing == name;
		}

		public void Play(string animation)
		{
			playing = animation;
		}

		// No blending without a renderer: the clip takes over at once.
		public void CrossFade(string animation)
		{
			playing = animation;
		}
	}

	public struct AnimatorStateInfo
	{
		public float length;
	}

	public class Animator : Component
	{
		public float speed = 1f;
		// The stand-in's controller: the state that each bool leads to, by the length of its clip.
		public readonly Dictionary<string, float> stateLengths = new Dictionary<string, float>();
		private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		private string state = string.Empty;

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
			if (value)
			{
				state = name;
			}
		}

		public bool GetBool(string name)
		{
			return bools.TryGetValue(name, out bool value) && value;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			stateLengths.TryGetValue(state, out float length);
			return new AnimatorStateInfo { length = length };
		}
	}

	public class AudioSource : Component
	{
		public float volume = 1f;
		public float pitch = 1f;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public static class AudioListener
	{
		public static bool pause;
	}
}

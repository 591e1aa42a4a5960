// A plain stand-in for the Unity engine (not the engine): scene objects, messages, coroutines,
// Invoke and the frame loop that the host drives, for what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class GameObject
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		public string name;
		public readonly Transform transform = new Transform();
		private bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform.gameObject = this;
			components.Add(transform);
			all.Add(this);
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only OnEnable is sent, and only when the object is active. Unity also calls Awake, which
		/// this stub never sends.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if (activeInHierarchy && component is MonoBehaviour behaviour)
			{
				behaviour.enable(true);
			}
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component component in components)
			{
				if (component is T found)
				{
					return found;
				}
			}
			return null;
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy)
			{
				notify(value);
			}
		}

		private void notify(bool enabled)
		{
			foreach (Component component in components.ToArray())
			{
				(component as MonoBehaviour)?.enable(enabled);
			}
			foreach (Transform child in transform.children.ToArray())
			{
				if (child.gameObject.active)
				{
					child.gameObject.notify(enabled);
				}
			}
		}
	}

	public class Component
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		/// <summary>
		/// Position combines only the parent's position and rotation, since this stub has no scale.
		/// Unity also applies the parent's scale.
		/// </summary>
		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : inverse(parent.rotation) * value; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public void Rotate(Vector3 eulers)
		{
			localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
		}

		/// <summary>
		/// Matches only a direct child with exactly that name. Unity's Find also accepts a path
		/// such as A/B.
		/// </summary>
		public Transform Find(string name)
		{
			return children.Find(child => child.gameObject.name == name);
		}

		private static Quaternion inverse(Quaternion q)
		{
			return new Quaternion(-q.x, -q.y, -q.z, q.w);
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
		private readonly List<Coroutine> coroutines = new List<Coroutine>();
		private readonly List<KeyValuePair<float, string>> invokes = new List<KeyValuePair<float, string>>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(routine);
			if (coroutine.step())
			{
				coroutines.Add(coroutine);
			}
			return coroutine;
		}

		public void StopCoroutine(Coroutine routine)
		{
			coroutines.Remove(routine);
		}

		public void Invoke(string methodName, float time)
		{
			invokes.Add(new KeyValuePair<float, string>(Time.time + time, methodName));
		}

		internal void enable(bool enabled)
		{
			if (!enabled)
			{
				coroutines.Clear();
			}
			message(enabled ? "OnEnable" : "OnDisable");
		}

		// Calls the method of that name, as Unity does: the most derived one, private ones included.
		internal void message(string name)
		{
			for (Type type = GetType(); type != null; type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method != null && !method.IsAbstract)
				{
					method.Invoke(this, null);
					return;
				}
			}
		}

		internal void tick()
		{
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (coroutines.Contains(coroutine) && coroutine.due && !coroutine.step())
				{
					coroutines.Remove(coroutine);
				}
			}
			foreach (KeyValuePair<float, string> invoke in invokes.ToArray())
			{
				if (invoke.Key <= Time.time)
				{
					invokes.Remove(invoke);
					message(invoke.Value);
				}
			}
		}
	}

	public sealed class Coroutine
	{
		private readonly IEnumerator routine;
		private int frame;
		private float time;

		internal Coroutine(IEnumerator routine)
		{
			this.routine = routine;
		}

		internal bool due
		{
			get { return Engine.frameCount >= frame && Time.time >= time; }
		}

		// Runs to the next yield: 0 or null waits for the next frame, WaitForSeconds for game time.
		internal bool step()
		{
			if (!routine.MoveNext())
			{
				return false;
			}
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			frame = Engine.frameCount + 1;
			time = wait == null ? 0f : Time.time + wait.seconds;
			return true;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; internal set; } = 0.02f;
	}

	public static class Random
	{
		private static readonly System.Random random = new System.Random();

		public static int Range(int minInclusive, int maxExclusive)
		{
			return random.Next(minInclusive, maxExclusive);
		}
	}

	public sealed class ExecuteInEditMode : Attribute
	{
	}

	// The host's side of the player loop: Unity runs it, the example and the tests drive it here.
	public static class Engine
	{
		internal static int frameCount;

		/// <summary>
		/// Each step is one frame with exactly one FixedUpdate, and deltaTime equals
		/// fixedDeltaTime. Unity runs FixedUpdate zero or more times per frame, based on real time.
		/// </summary>
		public static void Step()
		{
			frameCount++;
			Time.deltaTime = Time.fixedDeltaTime;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject go in GameObject.all.ToArray())
			{
				if (go.activeInHierarchy)
				{
					behaviours.AddRange(go.components.FindAll(c => c is MonoBehaviour).ConvertAll(c => (MonoBehaviour)c));
				}
			}
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (!behaviour.started && behaviour.gameObject.activeInHierarchy)
				{
					behaviour.started = true;
					behaviour.message("Start");
				}
			}
			send(behaviours, "FixedUpdate");
			foreach (GameObject go in GameObject.all.ToArray())
			{
				if (go.activeInHierarchy)
				{
					go.GetComponent<Rigidbody>()?.step();
				}
			}
			send(behaviours, "Update");
			foreach (MonoBehaviour behaviour in behaviours)
			{
				behaviour.tick();
			}
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / Time.fixedDeltaTime); i > 0; i--)
			{
				Step();
			}
		}

		// Unloads the scene and sets the clock back, as a new play session would.
		public static void Reset()
		{
			// Objects are dropped without OnDisable, unlike a Unity scene unload. Handlers added
			// to EventManager's static events therefore stay subscribed.
			GameObject.all.Clear();
			Time.time = 0f;
			frameCount = 0;
		}

		private static void send(List<MonoBehaviour> behaviours, string message)
		{
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (behaviour.gameObject.activeInHierarchy)
				{
					behaviour.message(message);
				}
			}
		}
	}
}

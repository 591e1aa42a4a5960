/*
 * Builds the race's GameObjects and keeps their main components so Program can print them. Where a
 * script reads fields or sibling components in OnEnable, its object is created inactive, filled,
 * then activated. Clip, Condition and Playing turn the legacy animation, the animator flags and
 * the sound sources into names. It also answers BeginBoss by placing the boss, activating it and
 * raising SpawnBoss.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

// The scene as Unity would load it: the GameObjects with the game's components, their fields set
// before they are enabled. It also does the part of the game that spawns the boss.
public class Scene
{
	/// <summary>
	/// Clip checks these names in this order. Condition lowers each name's first letter to get the
	/// animator flag, so SlipSteam becomes slipSteam.
	/// </summary>
	public static readonly string[] Clips = { "Run", "SlipSteam", "Hit", "Turbo", "TimeOut", "Dead", "Jump" };

	public Player player;
	public Boss boss;
	public BossController bossController;
	public BallBehaviour ball;
	public FlashController flash;
	public Animation animation;
	public Animator animator;
	public SoundManager sound;

	public Scene()
	{
		new GameObject("Gameplay").AddComponent<Gameplay>();
		// Rigidbody and BoxCollider are added before Player, because Player's OnEnable looks them
		// up and runs at once on this active object.
		player = runner(new GameObject("Player")).AddComponent<Player>();

		// The boss starts inactive, so its OnEnable waits until beginBossHandler activates it. Its
		// Model child is active but stays off under the inactive parent.
		GameObject go = runner(child("Boss", null, false));
		go.GetComponent<Rigidbody>().isKinematic = true;
		child("Model", go, true);
		boss = go.AddComponent<Boss>();
		bossController = new GameObject("BossController").AddComponent<BossController>();
		EventManager.BeginBoss += beginBossHandler;

		go = new GameObject("Ball");
		// Ball and Flashes are active, so their scripts' OnEnable runs at AddComponent, before the
		// fields below are set. The fields are in place by their first Start, in the next
		// Engine.Step.
		ball = go.AddComponent<BallBehaviour>();
		ball.init = child("Init", go, true).transform;
		ball.dest = child("Dest", go, true).transform;
		ball.dest.localPosition = new Vector3(0f, 0f, 5f);
		ball.ball = child("Sphere", go, true).transform;

		go = new GameObject("Flashes");
		flash = go.AddComponent<FlashController>();
		flash.isOpposite = true;
		flash.flashes = Enumerable.Range(0, 5).Select(i => child("Flash" + i, go, false)).ToArray();

		go = child("PlayerLegacy", null, false);
		animation = go.AddComponent<Animation>();
		foreach (string clip in Clips)
		{
			animation.AddClip(new AnimationClip { length = 0.5f }, clip);
		}
		go.AddComponent<PlayerLegacyAnimation>().anim = animation;
		go.SetActive(true);

		go = child("PlayerMecanim", null, false);
		animator = go.AddComponent<Animator>();
		animator.stateLengths["hit"] = 0.5f;
		go.AddComponent<PlayerMecanimAnimation>().anim = animator;
		go.SetActive(true);

		go = child("Sound", null, false);
		sound = go.AddComponent<SoundManager>();
		// Each public AudioSource field gets one new source, and any other public field gets an
		// array of two. Every public field of SoundManager must therefore be AudioSource or
		// AudioSource[], since Playing casts the others to that array type.
		foreach (FieldInfo field in typeof(SoundManager).GetFields())
		{
			object source = field.FieldType == typeof(AudioSource) ? go.AddComponent<AudioSource>() : new[] { go.AddComponent<AudioSource>(), go.AddComponent<AudioSource>() };
			field.SetValue(sound, source);
		}
		go.SetActive(true);
	}

	/// <summary>
	/// Returns the first name in Clips that is playing, or null when none is.
	/// </summary>
	public string Clip()
	{
		return Clips.FirstOrDefault(animation.IsPlaying);
	}

	public string Condition()
	{
		return Clips.Select(clip => char.ToLower(clip[0]) + clip.Substring(1)).FirstOrDefault(animator.GetBool);
	}

	// The names of the sources playing; the explosions by their index.
	public string[] Playing()
	{
		// A single source gives its field name. An array field gives the name plus the index of
		// each playing source, such as name0 or name1. Sources that are not playing are dropped.
		return typeof(SoundManager).GetFields().SelectMany(field => field.GetValue(sound) is AudioSource source
			? new[] { source.isPlaying ? field.Name : null }
			: ((AudioSource[])field.GetValue(sound)).Select((s, i) => s.isPlaying ? field.Name + i : null)).Where(name => name != null).ToArray();
	}

	private void beginBossHandler(object sender, EventArgs e)
	{
		// The boss keeps the player's x and y and sits 60 further on z. It is placed and active
		// before SpawnBoss is raised, so that event's handlers get it in place.
		boss.transform.position = player.transform.position + new Vector3(0f, 0f, 60f);
		boss.gameObject.SetActive(true);
		EventManager.OnSpawnBoss(boss, Lane.Middle);
	}

	private static GameObject runner(GameObject go)
	{
		go.AddComponent<Rigidbody>();
		// A z size of 2 puts Character's front and back points 1 ahead of and 1 behind the body's
		// position.
		go.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 2f);
		return go;
	}

	private static GameObject child(string name, GameObject parent, bool active)
	{
		GameObject go = new GameObject(name);
		// The active state is set before parenting, so an inactive child stays off even under an
		// active parent.
		go.SetActive(active);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		return go;
	}
}

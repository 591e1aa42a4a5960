// The race state that the scripts read, the player's speeds, and what the boss event publishes.
public static class GameplayData
{
	public static Gameplay.State GameplayState = Gameplay.State.Menu;
	public static bool Playing;
	public static bool Pause;
	public static bool IsTurboEnabled;
	public static int ComboAmount;
	public static float RaceTime;
	public static Player Player;

	public static float SpeedNormalPlayer = 20f;
	public static float SpeedMaxPlayer = 30f;
	public static float AccelPlayerFw = 20f;
	public static float AccelPlayerBw = -20f;

	public static float BossDistanceToPlayer;
	public static float BossLoseDistance;
	public static float EventTimeLeft;

	public static EventsData events = new EventsData();

	public class EventsData
	{
		public BossEventData boss = new BossEventData();
	}

	// The odds in percent that the boss takes a reductive's lane: Min when it is as far as it may get, Max when caught.
	public class BossEventData
	{
		public float BossChangeReductorOddsMin = 20f;
		public float BossChangeReductorOddsMax = 80f;
	}
}

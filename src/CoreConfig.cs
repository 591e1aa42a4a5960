// The game's configuration, as its config asset would hold it.
public class CoreConfig
{
	public static CoreConfig Instance = new CoreConfig();

	public BossConfig boss = new BossConfig();
	public PlayerConfig[] players = { new PlayerConfig() };

	public class BossConfig
	{
		public float BossDistToPlayer = 30f;
		public float BossApproachingSpeedDec = 0.7f;
	}

	public class PlayerConfig
	{
		public SpeedConfig speed = new SpeedConfig();
	}

	public class SpeedConfig
	{
		public float SpeedPlayer = GameplayData.SpeedNormalPlayer;
	}
}

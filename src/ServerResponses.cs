/*
 * Plain classes with no logic that the server's replies for sign-in, fishing result and supplement
 * map onto, plus an error code. They reuse the shared records such as PlayerProf, PlayerLure and
 * FishingRecord.
 */
using net.dallelin.luregirlsconverter.api;

public class SigninResult
{
	public PlayerProf player;
	public FishingRecord bestRecord;
	public int totalRank;
	public PlayerLure[] lures;
	public LureMissions[] lureMissionsList;
	public WeatherCondition weather;
	public ServiceInformation[] informations;
	public PlayerMail[] mails;
	public int movieLimit;
}

public class FishingResultResponse
{
	public PlayerProf player;
	public PlayerLure[] lures;
	public DetailedScore detailedScore;
	public int acquiredExp;
	public FishingRecord lastRecord;
	public FishingRecord bestRecord;
	public LureMissions lureMissions;
	public AchievedMission[] achievedMissions;
}

public class SupplementResponse
{
	public PlayerProf player;
	public string purchased;
}

// ParseException のメッセージ
public class ErrorResponse
{
	public int code;
}

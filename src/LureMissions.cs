/// <summary>
/// Plain data holders with no logic for a lure's mission states and for achieved missions.
/// </summary>
public class LureMissions
{
	public int lureId;
	public LureMissionState[] missions;
}

public class LureMissionState
{
	public int i;
	public bool a;
}

public class AchievedMission
{
	public int i;
	public int o;
	public int p;
}

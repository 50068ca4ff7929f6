/// <summary>
/// A plain data holder; FishingCondition extends it with catch details.
/// </summary>
public class WeatherCondition
{
	public int month;
	public string timePeriod;
	public string weather;
	public int temperature;
}

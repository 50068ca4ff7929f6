/*
 * Extends WeatherCondition with an id, a fish type and two body lengths.
 */
namespace net.dallelin.luregirlsconverter.api
{
	public class FishingCondition : WeatherCondition
	{
		public string conditionId;
		public string fishType;
		public int bodyLength;
		public int bodyLengthOnFailed;
	}
}

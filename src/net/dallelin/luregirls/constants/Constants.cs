/*
 * An empty static class in the constants namespace.
 */
namespace net.dallelin.luregirls.constants
{
	public static class Constants
	{
	}
}

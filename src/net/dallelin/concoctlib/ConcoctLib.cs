// The studio's shared library; GachaTicketDialogController names its namespace.
namespace net.dallelin.concoctlib
{
	public static class ConcoctLib
	{
	}
}

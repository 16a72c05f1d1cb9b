// Stand-in for the PaperPlaneTools alert package: Alert is only named by IAlertPlatformAdapter.
namespace PaperPlaneTools
{
	public class Alert { }
}

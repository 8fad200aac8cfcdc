/*
 * Three status bar handling modes: ignore, respect buttons, or fully respect.
 */
namespace ChartboostSDK
{
	public enum CBStatusBarBehavior
	{
		Ignore,
		RespectButtons,
		Respect
	}
}

/*
 * Two callback signatures: a bool-returning display check and a void request hook.
 */
namespace ChartboostSDK
{
	public delegate bool ShouldDisplayInterstitial();

	public delegate void ShouldRequestInterstitial();
}

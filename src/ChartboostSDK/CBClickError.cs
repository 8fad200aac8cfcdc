/*
 * Four click error kinds: invalid or unrecognized URI, age gate, internal.
 */
namespace ChartboostSDK
{
	public enum CBClickError
	{
		UriInvalid,
		UriUnrecognized,
		AgeGateFailure,
		Internal
	}
}

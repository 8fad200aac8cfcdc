/// <summary>
/// Store markets a build may be distributed through, two options.
/// </summary>
public enum Market
{
	GooglePlay,
	Amazon
}

/// <summary>
/// The kind of ad TaltetixFacade asks the SDK for; sent as its int value.
/// </summary>
public enum AD_MODE
{
	BANNER,
	FULL
}

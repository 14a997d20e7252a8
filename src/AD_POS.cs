/// <summary>
/// Where the SDK places an ad; sent as its int value.
/// </summary>
public enum AD_POS
{
	MIDDLE_CENTER,
	BOTTOM_CENTER
}

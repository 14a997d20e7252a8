/// <summary>
/// The language of an HL sales request; sent as its int value.
/// </summary>
public enum LANG_CODE
{
}

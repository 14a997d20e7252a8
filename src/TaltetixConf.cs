using System.Collections;

/// <summary>
/// The SDK's configuration, handed over when the SDK reports its init.
/// </summary>
public sealed class TaltetixConf
{
	private TaltetixConf () { }

	/// <summary>
	/// The decoded configuration; null while none was given or it is not a JSON object.
	/// </summary>
	public static Hashtable Conf;

	public static void Init(string json)
	{
		Conf = json != null ? MiniJSON.jsonDecode (json) as Hashtable : null;
	}
}

/*
 * The tests check LangCodeMap name-to-code lookups, including its fallback and unknown cases, and
 * that MCryptUtil.Md5 returns uppercase hexadecimal.
 */
using Xunit;

/// <summary>LangCodeMap and MCryptUtil.</summary>
public class UtilTests
{
	[Fact]
	public void LangCodeMapGivesTheIsoCodeOrNull()
	{
		Assert.Equal("de", LangCodeMap.GetCode("German"));
		Assert.Equal("nb", LangCodeMap.GetCode("Norwegian"));
		// "Unknown" is mapped to "en", while names absent from the map, such as "Klingon", give
		// null.
		Assert.Equal("en", LangCodeMap.GetCode("Unknown"));
		Assert.Null(LangCodeMap.GetCode("Klingon"));
	}

	[Fact]
	public void Md5IsThirtyTwoUppercaseHexDigits()
	{
		// The expected value is the well-known MD5 digest of "abc", written in uppercase.
		Assert.Equal("900150983CD24FB0D6963F7D28E17F72", MCryptUtil.Md5("abc"));
	}
}

/*
 * Maps English language names to short language codes through one static dictionary, filled on the
 * first read of Map while it is empty; GetCode looks names up in it.
 */
using System.Collections.Generic;
public sealed class LangCodeMap
{
	private LangCodeMap () { }
	
	/// <summary>
	/// Shared and publicly mutable through Map: if anything is added before the first read, Count
	/// is no longer zero and the built-in entries never load; clearing it makes the next read
	/// reload them.
	/// </summary>
	private static Dictionary<string, string> _map = new Dictionary<string, string>();
	public static Dictionary<string, string> Map
	{
		get 
		{
			if(_map.Count == 0)
			{
				_map.Add("Afrikaans","af");
				_map.Add("Arabic","ar");
				_map.Add("Basque","eu");
				_map.Add("Belarusian","be");
				_map.Add("Bulgarian","bg");
				_map.Add("Catalan","ca");
				_map.Add("Chinese","zh");
				_map.Add("Czech","cs");
				_map.Add("Danish","da");
				_map.Add("Dutch","nl");
				_map.Add("English","en");
				_map.Add("Estonian","et");
				_map.Add("Faroese","fo");
				_map.Add("Finnish","fi");
				_map.Add("French","fr");
				_map.Add("German","de");
				_map.Add("Greek","el");
				_map.Add("Hebrew","he");
				_map.Add("Icelandic","is");
				_map.Add("Indonesian","id");
				_map.Add("Italian","it");
				_map.Add("Japanese","ja");
				_map.Add("Korean","ko");
				_map.Add("Latvian","lv");
				_map.Add("Lithuanian","lt");
				_map.Add("Norwegian","nb");
				_map.Add("Portuguese","pt");
				_map.Add("Romanian","ro");
				_map.Add("Russian","ru");
				_map.Add("SerboCroatian","sr");
				_map.Add("Slovenian","sl");
				_map.Add("Spanish","es");
				_map.Add("Swedish","sv");
				_map.Add("Thai","th");
				_map.Add("Turkish","tr");
				_map.Add("Ukrainian","uk");
				_map.Add("Vietnamese","vi");
				_map.Add("Unknown","en");
				_map.Add("Hungarian","hu");
			}
			return _map;
		}
	}
	
	/// <summary>
	/// Returns null for a name that is not in the map. Lookups are exact and case-sensitive, so
	/// "english" misses, and a null name throws ArgumentNullException from TryGetValue.
	/// </summary>
	public static string GetCode(string lang)
	{
		string ret;
		Map.TryGetValue(lang,out ret);
		return ret;
	}
}

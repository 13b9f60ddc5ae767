/*
 * Loads one string table when the class is first used and serves lookups from it. The static
 * constructor picks a language code from the system language, then loads the text resource of that
 * name and parses its quoted key-value lines. Lookups fall back to a caller-supplied default.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Localization
{	
public class LocalizationManager : MonoBehaviour 
{
	#region -Vars
	static private string lang = string.Empty;
	static private readonly Dictionary<string,string> table = new Dictionary<string,string>();
	static private bool _useRussianFont = false; public static bool UseRussianFont { get { return _useRussianFont; } }
	
	#endregion
	/// <summary>
	/// Init must run first, because the resource path is built from lang.
	/// </summary>
	static LocalizationManager() {
		Init();
		ReadInLocalizationFile();
	}
	
	#region -Utility Functions
	static void Init() {
		// For example, French gives "fr" and sets the font flag, and any unlisted language falls
		// back to "en".
		switch (Application.systemLanguage) {
		  	case SystemLanguage.German:
				lang = "de";
			break;
			case SystemLanguage.French:
				lang = "fr";
				_useRussianFont = true;
			break;
			case SystemLanguage.Italian:
				lang = "it";
				_useRussianFont = true;
			break;
				
			default:
				lang ="en";
			break;
		}
	}
	
    static void ReadInLocalizationFile() {
		string text = string.Empty;
		TextAsset textAsset = Resources.Load("Localization/"+lang) as TextAsset;
		text = textAsset.text;
		string[] lines = Regex.Split (text, "\r\n|\r|\n");
		Debug.Log ("------------> read in "+lines.Length);
		bool inBlockComment = false;	
		foreach (string l in lines) {
			string line = l.Trim();
			if (line==string.Empty)
				continue; 
			if (!inBlockComment && line.StartsWith("/*")) {
				inBlockComment = true;
			}
			// A closing marker ends the block, and the rest of that same line is still parsed.
			if (inBlockComment && line.IndexOf("*/")>=0) {
				inBlockComment = false;
				line = line.Substring(line.IndexOf("*/")+2).Trim();
			}
			if (inBlockComment) continue;
			// Matches lines like "key" = "value"; where each captured part must be non-empty and
			// must not start with a quote.
			Regex regex = new Regex("\"([^\"].*)\"\\s*=\\s*\"([^\"].*)\";");
            Match match = regex.Match(line);
            if (match.Success) {
                string key = match.Groups[1].Value;
                // Literal backslash-n pairs in the file become real newlines.
                string value = match.Groups[2].Value.Replace("\\n","\n");
                if (key!=string.Empty && value!=string.Empty){ 
				try {
				table.Add(key,value);
				}
				catch(System.ArgumentException e) {
					Debug.LogWarning(e);
					Debug.LogWarning("key:  "+key);
				}
				}
            }
		}
	}
	

	/// <summary>
	/// Returns defaultString whenever the key was not loaded.
	/// </summary>
	static public string getLocalizedString(string key, string defaultString) {
		if ((table.ContainsKey(key))) {
			return table[key];
		} else {
			return defaultString;
		}
	}
	
	static public string GetLanguage() { return lang; }
	
	#endregion
}
}

/*
 * Loads a JSON object with "language", "subject" and a "dictionary" object of string pairs.
 * Translate looks a word up and falls back to the word itself. TranslateReplace and
 * MultiTranslateReplace fill numbered <<n>> placeholders in the translated text. Parse returns
 * null for anything that is not such an object. LoadDictionary then logs and throws, putting the
 * name and the raw text in the message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Language from JSON Files
/// </summary>
[System.Serializable]
public class Translator 
{
	protected Dictionary<string, string> dictionary;
    private string _language;
    private string _subject;

    private Translator() { }

    public Translator(TextAsset textFile) : this(textFile.text, textFile.name) { }

    private Translator(string text) : this(text, "<unnamed>") { }

    public Translator(string text, string name)
    {
        LoadDictionary(text, name);
    }

    public string language { get { return _language; } }
    public string subject { get { return _subject; } }

    protected static Hashtable Parse(string text)
    {
        object data = JSON.JsonDecode(text);
        if (data == null || !JSON.LastDecodeSuccessful())
        {
            // A JSON syntax error is logged with the position and snippet the JSON class reports.
            Debug.LogError(JSON.GetLastErrorIndex() + ": " + JSON.GetLastErrorSnippet());
        }
        else if (data is Hashtable)
        {
            Hashtable json = (Hashtable)data;
            // A well-formed object that lacks any of the three fields also ends in null.
            if (json.Contains("language") && json.Contains("subject") && json.Contains("dictionary") && json["dictionary"] is Hashtable)
            {
                return json;
            }
        }
        return null;
    }

    private Dictionary<string, string> MakeDictionary(Hashtable ht)
    {
        Dictionary<string, string> dict = new Dictionary<string,string>();
        foreach (DictionaryEntry de in ht)
        {
            // Keys and values are cast to string, so a number or nested object in the dictionary
            // throws InvalidCastException.
            dict.Add((string)de.Key, (string)de.Value);
        }
        return dict;
    }

    public void LoadDictionary(string text, string name)
    {
        Hashtable json = Parse(text);
        if (json != null)
        {
            dictionary = MakeDictionary((Hashtable)json["dictionary"]);
            _language = (string)json["language"];
            _subject = (string)json["subject"];
        }
        else
        {
            Debug.Log("TextAsset '" + name + "' is invalid!\n\"" + text + "\"\n");
            throw new Exception("TextAsset '" + name + "' is invalid!\n\"" + text + "\"\n");
        }
    }

	public string Translate(string word) 
	{
		if(word == null)
		{
			 return string.Empty;
		}
		// dictionary is null only for an instance made by the parameterless constructor; unknown
		// words come back unchanged.
		if(dictionary == null || !dictionary.ContainsKey(word)) 
		{
			return word;
		}
		return dictionary[word];
	}

	public string TranslateReplace(string word, params string[] replacements) 
	{
		// If "score" translates to "You got <<1>> of <<2>>", replacements "3" and "5" give "You
		// got 3 of 5". Placeholders are replaced in order, so a replacement containing "<<2>>" is
		// itself filled in by the next pass.
		System.Text.StringBuilder result = new System.Text.StringBuilder(Translate(word));
		for (int i = 0; i < replacements.Length; i++) 
		{
			System.Text.StringBuilder str = new System.Text.StringBuilder("<<");
			str.Append((i+1).ToString());
			str.Append(">>");
			result.Replace(str.ToString(), replacements[i]);
		}
		return result.ToString();
	}

	public string MultiTranslateReplace(string word, params string[] replacements) 
	{
		System.Text.StringBuilder result = new System.Text.StringBuilder(Translate(word));
		for (int i = 0; i < replacements.Length; i++) 
		{
			System.Text.StringBuilder str = new System.Text.StringBuilder("<<");
			str.Append((i+1).ToString());
			str.Append(">>");
			// Unlike TranslateReplace, each replacement is translated before it is inserted.
			result.Replace(str.ToString(), Translate(replacements[i]));
		}
		return result.ToString();
	}
}

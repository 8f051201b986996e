/*
 * Keeps string key/value pairs in one PlayerPrefs entry, joined with '|', plus a second entry
 * holding a hash that Load checks before trusting the text. Every public method first calls Load,
 * which rebuilds the static dictionary from PlayerPrefs, so that dictionary is only scratch space
 * between calls. Set then writes the whole dictionary back through Save. The getters that take a
 * default put it into the dictionary but never call Save, so a default is only stored once a later
 * Set writes everything out.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class EncryptedPrefs
{
	private static Dictionary<string, string> content = new Dictionary<string, string> ();
	private const string key = "_ep";
	private const string hash = "_sp";
	private const string pass = "PLACEHOLDER_PREFS_PASS";
	private const char mainSep = '|';

	public static void Set (string key, string value)
	{
		Load ();
		if (!content.ContainsKey (key)) {
			content.Add (key, value);
		} else {
			content [key] = value;
		}
		Save ();
	}

	public static string Get (string key)
	{
		Load ();
		// A key missing from the stored data throws KeyNotFoundException; use the overloads with a
		// default to avoid that.
		return content [key];
	}

	public static float GetFloat (string key)
	{
		Load ();
		return float.Parse (content [key]);
	}

	public static bool GetBool (string key)
	{
		Load ();
		return bool.Parse (content [key]);
	}

	public static int GetInt (string key)
	{
		Load ();
		return int.Parse (content [key]);
	}

	public static string Get (string key, string def)
	{
		Load ();
		if (!content.ContainsKey (key)) {
			content [key] = def;
		}
		return content [key];
	}

	public static float GetFloat (string key, float def)
	{
		Load ();
		if (!content.ContainsKey (key)) {
			content [key] = def.ToString ();
		}
		return float.Parse (content [key]);
	}

	public static bool GetBool (string key, bool def)
	{
		Load ();
		if (!content.ContainsKey (key)) {
			content [key] = def.ToString ();
		}
		return bool.Parse (content [key]);
	}

	public static int GetInt (string key, int def)
	{
		Load ();
		if (!content.ContainsKey (key)) {
			content [key] = def.ToString ();
		}
		return int.Parse (content [key]);
	}

	private static void Load ()
	{
		content.Clear ();
		if (PlayerPrefs.HasKey (key) && PlayerPrefs.HasKey (hash)) {
			string text = PlayerPrefs.GetString (key);
			string textHash = PlayerPrefs.GetString (hash); // Get Hash
			// If the stored hash does not equal GetHash(text + GetHash(pass)), content stays
			// empty, so tampered or stale data reads as if nothing were saved.
			if (Support.GetHash (text + Support.GetHash (pass)) == textHash) { // Check Hash
				// Save ends every pair with a separator, so "a|1|b|2|" splits into five parts; the
				// Length - 1 bound skips the empty last part and yields (a,1),(b,2). A '|' inside
				// a key or value shifts every later pair.
				string[] strs = text.Split (mainSep);  
				// Split string | 1-1 1-2 2-1 2-2 3-1 3-2
				for (int i=0; i<strs.Length - 1; i+=2) {
					content.Add (strs [i], strs [i + 1]); // Key 1-1, value 1-2....
				}
			}
		}
	}

	private static void Save ()
	{
		StringBuilder eps = new StringBuilder ();
		foreach (var kvp in content) {
			eps.Append (kvp.Key);
			eps.Append (mainSep);
			eps.Append (kvp.Value);
			eps.Append (mainSep);
		}
		PlayerPrefs.SetString (key, eps.ToString ());
		
		// The hash is taken over the text just stored plus GetHash(pass), which is the same value
		// Load rebuilds for its check.
		eps.Append (Support.GetHash (pass));
		PlayerPrefs.SetString (hash, Support.GetHash (eps.ToString ()));
	}
}

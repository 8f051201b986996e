/*
 * Helpers for hex-string hashing with SHA256 or MD5, with hashKey added to the data, and for
 * reading query parameters and the base folder from Application.absoluteURL. Each hash object is
 * created on first use and then reused.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

public class Support
{
	public static string hashKey = "PLACEHOLDER_HASH_KEY";
	
	public enum Encryption
	{
		MD5,
		SHA256
	}
	private static SHA256 sha;
	private static MD5 md5;
    private static string webRoot = string.Empty;

	private static byte[] GetCrypt (byte[] bytes, Encryption e)
	{
		byte[] hash = null;
		switch (e) {
		case Encryption.MD5:
			if (md5 == null) {
				md5 = MD5.Create ();
			}
			hash = md5.ComputeHash (bytes);
			break;
		case Encryption.SHA256:
			if (sha == null) {
				sha= new SHA256Managed ();
			}
			hash= sha.ComputeHash (bytes);
			break;
		}
		return hash;
	}

	public static string GetHash (string data)
	{
		return GetHash (data, Encryption.SHA256);
	}

	public static string GetHash (string data, Encryption e)
	{
		StringBuilder builder = new StringBuilder ();
		builder.Append (data);
		builder.Append (hashKey);
		byte[] hash = GetCrypt (System.Text.Encoding.Default.GetBytes (builder.ToString ()), e);
		builder.Length = 0;
		for (int i=0; i<hash.Length; i++) {
			// Each byte becomes two lowercase hex digits, so SHA256 gives 64 characters and MD5
			// gives 32.
			builder.Append (hash[i].ToString ("x2"));
		}
		return builder.ToString ();
	}

	public static string GetParameter(string s) {
		return GetParameter(s, string.Empty);
	} 
	
	public static string GetParameter(string s, string defaultValue)
	{
		// For a URL ending in "page?lvl=3&x=1", level[1] is "lvl=3&x=1" and GetParameter("lvl")
		// returns "3". Names are trimmed but values are not, and a pair with no '=' or more than
		// one '=' is skipped.
		string[] level = Application.absoluteURL.Split (new char[]{'?'});
		if (level.Length<2) {
			return defaultValue;
		}
		string var = level[1];
		string[] vars = var.Split (new char[]{'&'});
		foreach (var item in vars) {
			string[] obj = item.Split (new char[]{'='});
			if (obj.Length==2) {
				if(obj[0].Trim()==s) {
					return obj[1];
				}
			}
		}
		return defaultValue;
	}

    public static string absoluteAddress
    {
        get
        {
            if (webRoot == null || webRoot == string.Empty)
            {
                // Keeps everything up to and including the last '/'. An empty result is worked out
                // again on each access.
                int index = Application.absoluteURL.LastIndexOf('/');
                webRoot = Application.absoluteURL.Substring(0, (index + 1));
            }
            return webRoot;
        }
    }
}

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One Translator a subject, read once from the language file Resources/Languages/English/subject.
/// </summary>
public static class Languages
{
	static Dictionary<string, Translator> translators = new Dictionary<string, Translator>();

	public static Translator GetTranslator(string subject)
	{
		Translator translator;
		if (!translators.TryGetValue(subject, out translator))
		{
			translator = new Translator((TextAsset)Resources.Load("Languages/English/" + subject));
			translators[subject] = translator;
		}
		return translator;
	}

	/// <summary>
	/// Resources.Load reads a file the moment it is asked for, so there is nothing left to wait for.
	/// </summary>
	public static IEnumerator WaitForTranslator()
	{
		yield break;
	}
}

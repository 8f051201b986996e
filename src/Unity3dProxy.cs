/*
 * Forwards highscore results, as raw strings, to the Highscores component on the object tagged
 * Highscores. It looks that component up again on every call.
 */
using UnityEngine;

public class Unity3dProxy : MonoBehaviour
{
	private Highscores highscores;
	public static string gameIdToLoad = "null";
	public static string userNameToSend = "null";

	void onSubmitHighScore(string scoreData)
	{
		highscores = GameObject.FindGameObjectWithTag("Highscores").GetComponent<Highscores>();
		highscores.OnHighscoreSubmitted(scoreData);
	}

	void onLoadHighScores(string scoreData)
	{
		highscores = GameObject.FindGameObjectWithTag("Highscores").GetComponent<Highscores>();
		highscores.OnHighscoresRetrieved(scoreData);
	}
}

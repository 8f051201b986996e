/*
 * Exchanges highscores with the hosting page through Application.ExternalCall. RetreiveScores asks
 * for the table, and SubmitScore sends a score with the user name and game id from Unity3dProxy.
 * The reply strings handed to OnHighscoresRetrieved and OnHighscoreSubmitted both go through
 * ReadScores, which rebuilds results. The status texts are static, so every instance shares them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Retrieves and submits highscores through an external service provided by the hosting page.
/// </summary>
public class Highscores : MonoBehaviour
{
    private Vector2 scroll;

    public bool loadHighscoresOnStart;
    public List<Result> results = new List<Result>();

	public class Result
	{
	    /// <summary>
	    /// Stays -1 for a placeholder made by the empty constructor.
	    /// </summary>
	    public int rank = -1;
	    public float score;
	    public string name;

	    public Result()
	    {
	    }

	    /// <summary>
	    /// Reads the keys pn{count} and ps{count}. The rank is count plus one, so index 0 is rank
	    /// 1. A missing key or a score that cannot be parsed throws, which ReadScores catches.
	    /// </summary>
	    public Result(Dictionary<string, string> d, int count)
	    {
	        var nameKey = "pn" + count;
            var scoreKey = "ps" + count;
	        name = d[nameKey];
	        score = float.Parse(d[scoreKey]);
	        rank = count + 1;
	    }

	    public Result(int r, float s, string n)
	    {
	        rank = r;
	        score = s;
	        name = n;
	    }

        /// <summary>
        /// A null name marks a placeholder, and all three screen fields then give empty text.
        /// </summary>
        public string screenRank
        {
            get
            {
                return name == null ? string.Empty : rank.ToString();
            }
        }

        public string screenScore
        {
            get
            {
                return name == null ? string.Empty : score.ToString();
            }
        }

        public string screenName
        {
            get
            {
                return name == null ? string.Empty : name;
            }
        }
	}

	public static string leaderBoardStatusText = "no highscores";
	public static string submitStatusText = string.Empty;

    public void OnHighscoresRetrieved(string data)
    {
        leaderBoardStatusText = "HIGHSCORE LIST CALLBACK - message - '" + data + "'";
        ReadScores(data);
    }

    public void OnHighscoreSubmitted(string data)
    {
        submitStatusText = "HIGHSCORE SUBMISSION CALLBACK - message = '" + data + "'";
        ReadScores(data);
    }

    void Start()
    {
        if (loadHighscoresOnStart)
        {
            RetreiveScores();
        }
    }

    public void RetreiveScores()
    {
        leaderBoardStatusText = "Retrieving highscores from External for game '" + Unity3dProxy.gameIdToLoad + "'";
        Application.ExternalCall("Unity3dProxy.doLoadHighScores", new object[] { Unity3dProxy.gameIdToLoad });
    }

    /// <summary>
    /// Splits a payload such as count=1&amp;pn0=A&amp;ps0=12.5 on '&amp;' and then on '='. A pair
    /// without '=' or a repeated key throws, and text after a second '=' in a pair is dropped.
    /// </summary>
    private Dictionary<string, string> CreateDictionary(string s)
    {
        var dict = new Dictionary<string, string>();
        string[] sa = s.Split(new char[] { '&' });
        foreach (string e in sa)
        {
            string[] e2 = e.Split(new char[] { '=' });
            string key = e2[0].Trim();
            string value = e2[1].Trim();
            dict.Add(key, value);
        }
        return dict;
    }

    /// <summary>
    /// The list is replaced before parsing, and a failure keeps the entries read before it. For the
    /// example above, count 1 yields one Result with rank 1 and score 12.5. float.Parse uses the
    /// current culture.
    /// </summary>
    private void ReadScores(string data)
    {
        results = new List<Result>(100);
        try
        {

            var dict = CreateDictionary(WWW.UnEscapeURL(data));
            int count = int.Parse(dict["count"]);
            for (int i = 0; i < count; ++i)
            {
                results.Add(new Result(dict, i));
            }
        }
        catch (System.Exception e)
        {
            Debug.LogWarning("Error while parsing highscore table: " + e);
        }
    }

    /// <summary>
    /// Splits markup on '&lt;', '&gt;' and '/' and looks for the first segment whose part before
    /// '=' contains tms. It returns that segment's value, trimmed and without quotes, taking only
    /// the text up to the next '='. Returns &lt;nokey&gt; when no segment matches.
    /// </summary>
    private string GetKey(string xml)
    {
        string[] data = xml.Split(new char[] { '<', '>', '/' });
        foreach (string d in data)
        {
            if (d.Contains("="))
            {
                string[] data2 = d.Split(new char[] { '=' });

                Debug.Log(data2[0]);
                if (data2[0].Contains("tms"))
                {
                    string key = data2[1].Trim();
                    key = key.Replace("\"", string.Empty);
                    return key;
                }
            }
        }
        return "<nokey>";
    }

    private int submitScore;
    private int submitLevel;

    /// <summary>
    /// The score and level are kept for UploadKey. The external call itself sends the game id,
    /// score and user name.
    /// </summary>
    public void SubmitScore(int score, int level)
    {
        string status = "Submitting '" + score + "' of username '" + Unity3dProxy.userNameToSend + " to External...";
        submitStatusText = status;

        submitScore = score;
        submitLevel = level;
        Application.ExternalCall("Unity3dProxy.doSubmitHighScore", new object[] { Unity3dProxy.gameIdToLoad, submitScore, Unity3dProxy.userNameToSend });
    }

    /// <summary>
    /// Sends the kept level and score as strings, with the key found in data.
    /// </summary>
    private void UploadKey(string data)
    {
        Application.ExternalCall("SubmitScore", new object[] { submitLevel.ToString(), submitScore.ToString(), GetKey(data), string.Empty });
    }

}

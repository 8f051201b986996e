// Stand-in for the hosting web page's highscore service, which the game reaches by Application.ExternalCall
// ("Unity3dProxy.doLoadHighScores" with the game id, "Unity3dProxy.doSubmitHighScore" with the game id, score and
// user name): keeps the submitted scores per game id, best first, and answers either call with the table, sent to
// the "Unity3dProxy" object ("onLoadHighScores" / "onSubmitHighScore") as "count=N&pn0=NAME&ps0=SCORE...".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public class HighscoreService {
	readonly Dictionary<string, List<KeyValuePair<string, int>>> games = new Dictionary<string, List<KeyValuePair<string, int>>>();

	public void Call(string function, object[] args) {
		if (function != "Unity3dProxy.doLoadHighScores" && function != "Unity3dProxy.doSubmitHighScore") return;
		string game = "" + args[0];
		if (!games.ContainsKey(game)) games[game] = new List<KeyValuePair<string, int>>();
		List<KeyValuePair<string, int>> table = games[game];
		if (function == "Unity3dProxy.doSubmitHighScore") {
			int score = Convert.ToInt32(args[1]), at = table.FindIndex(e => e.Value < score);
			table.Insert(at < 0 ? table.Count : at, new KeyValuePair<string, int>("" + args[2], score));
		}
		StringBuilder answer = new StringBuilder("count=" + table.Count);
		for (int i = 0; i < table.Count; i++)
			answer.Append("&pn" + i + "=" + table[i].Key + "&ps" + i + "=" + table[i].Value.ToString(CultureInfo.InvariantCulture));
		GameObject proxy = GameObject.Find("Unity3dProxy");
		if (proxy == null) Debug.LogError("SendMessage: object Unity3dProxy not found!");
		else proxy.SendMessage(function == "Unity3dProxy.doSubmitHighScore" ? "onSubmitHighScore" : "onLoadHighScores", answer.ToString());
	}
}

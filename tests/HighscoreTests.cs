/*
 * Drives the Highscores component of the _Highscores scene. Scores submitted under names set on
 * Unity3dProxy are expected, best first, after the scene is loaded again. A reply that is not a
 * table leaves the results empty with a single warning.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class HighscoreTests {
	static Highscores Table() {
		return GameObject.FindWithTag("Highscores").GetComponent<Highscores>();
	}

	[Fact]
	public void SubmittedScoresAreInTheNextTableBestFirstAndBackClosesIt() {
		Player.Start();
		Player.Execute("load _Highscores");
		Unity3dProxy.userNameToSend = "Ann";
		Table().SubmitScore(120, 2);
		Unity3dProxy.userNameToSend = "Bob";
		Table().SubmitScore(340, 2);
		Player.Execute("load _Highscores");
		Player.Frames(1);
		Assert.Equal(new[] { "1 Bob 340", "2 Ann 120" }, Table().results.Select(r => r.screenRank + " " + r.screenName + " " + r.screenScore));
		Assert.Contains(GUIPasses.lastRepaint, d => d.text == "Bob");
		Player.Execute("click BACK_BTN");
		Assert.Null(GameObject.FindWithTag("Highscores"));
	}

	[Fact]
	public void AnAnswerThatIsNoTableLeavesAnEmptyTableWithAWarning() {
		Player.Start();
		Player.Execute("load _Highscores");
		Table().SubmitScore(120, 2);
		List<string> warnings = new List<string>();
		Application.RegisterLogCallback((text, stack, type) => { if (type == LogType.Warning) warnings.Add(text); });
		// The reply goes through SendMessage to the proxy's onLoadHighScores, as a text that
		// cannot be parsed as a table.
		try { GameObject.Find("Unity3dProxy").SendMessage("onLoadHighScores", "Service unavailable"); }
		finally { Application.RegisterLogCallback(null); }
		Assert.Empty(Table().results);
		Assert.StartsWith("Error while parsing highscore table", Assert.Single(warnings));
	}
}

/*
 * These tests check that translations load from the language files. A MonoBehaviour added to the
 * loading screen waits for the translator and then reads three keys after two frames. They also
 * check that <<n>> placeholders fill in order and that malformed JSON makes the Translator
 * constructor throw.
 */
using System;
using System.Collections;
using UnityEngine;
using Xunit;

public class TranslationTests {
	class MenuText : MonoBehaviour {
		public string next, singleRace, unknown;
		IEnumerator Start() {
			yield return Languages.WaitForTranslator();
			Translator translator = Languages.GetTranslator("mainmenu");
			next = translator.Translate("Next");
			singleRace = translator.Translate("SINGLE_RACE");
			unknown = translator.Translate("NO_SUCH_KEY");
		}
	}

	[Fact]
	public void ASceneGetsItsTextsFromTheLanguageFilesAndUnknownKeysPassThrough() {
		Player.Start();
		MenuText text = GameObject.Find("LoadingScreen").AddComponent<MenuText>();
		// Two frames give the Start coroutine time to pass WaitForTranslator and fill its fields.
		Player.Frames(2);
		Assert.Equal("Next", text.next);
		Assert.Equal("Single race", text.singleRace);
		// A key missing from the dictionary is returned unchanged.
		Assert.Equal("NO_SUCH_KEY", text.unknown);
		foreach (string subject in new[] { "mainmenu", "levels", "loading", "results", "highscores", "popups", "tips", "vehicles" })
			Assert.Equal(subject, Languages.GetTranslator(subject).subject);
	}

	[Fact]
	public void PlaceholdersFillInOrderAndMultiTranslateTranslatesTheValues() {
		Translator t = new Translator("{\"language\":\"English\",\"subject\":\"hud\",\"dictionary\":{\"LAP\":\"Lap <<1>> of <<2>>\",\"last\":\"final\"}}", "hud");
		Assert.Equal("Lap 3 of 9", t.TranslateReplace("LAP", "3", "9"));
		// MultiTranslateReplace first translates "last" to "final". The value "9" has no entry, so
		// it passes through as is.
		Assert.Equal("Lap final of 9", t.MultiTranslateReplace("LAP", "last", "9"));
	}

	[Theory]
	[InlineData("{\"language\":\"English\",\"subject\":\"hud\",\"dictionary\":{\"LAP\":\"Lap\"")]
	[InlineData("{\"language\":\"English\",\"subject\":\"hud\",\"dictionary\":[]}")]
	public void AnInvalidFileMakesTheTranslatorThrow(string text) {
		Assert.Throws<Exception>(() => new Translator(text, "hud"));
	}
}

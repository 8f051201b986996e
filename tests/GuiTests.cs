/*
 * Checks the 2D layout and the fade: rectangles named in Master2D are scaled from the 950 by 500
 * reference screen, a table element splits into cells, and a coroutine waiting on Fader.FadeOut
 * resumes only once the screen is fully black.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class GuiTests {
	static void Near(Rect expected, Rect actual) {
		Assert.Equal(expected.x, actual.x, 2);
		Assert.Equal(expected.y, actual.y, 2);
		Assert.Equal(expected.width, actual.width, 2);
		Assert.Equal(expected.height, actual.height, 2);
	}

	[Fact]
	public void ElementsAreScaledFromTheReferenceScreenAndTablesSplitIntoCells() {
		Player.Start();
		Element2D table = new GameObject("TABLE").AddComponent<Element2D>();
		table.referenceRect = new Rect(95, 50, 380, 200);
		table.aspect.aspect.aspectType = AspectType.scaleWithResolution;
		table.columns = 4;
		table.rows = 10;
		// The resolution goes back to 950 by 500 in finally, for the tests that follow.
		Screen.SetResolution(1920, 1080, true);
		try {
			// LOADINGBAR is 400x30 at (275, 360) on the 950x500 reference: its centre keeps its place on the screen
			// and it keeps its shape at the new width.
			float s = 1920f / 950f;
			Near(new Rect(960f - 200f * s, 375f / 500f * 1080f - 15f * s, 400f * s, 30f * s), Master2D.Rectangle("LOADINGBAR"));
			// Cell (2, 3) at 1920 by 1080: x is 95/950*1920 = 192 and columns are 768/4 = 192
			// wide; y is 50/500*1080 = 108 and rows are 432/10 = 43.2 high; so the cell sits at x
			// 576 and y 237.6.
			Near(new Rect(192f + 2 * 192f, 108f + 3 * 43.2f, 192f, 43.2f), Master2D.Rectangle("TABLE", 2, 3));
			Assert.Equal(10, Master2D.GetRowCount("TABLE"));
		}
		finally { Screen.SetResolution(950, 500, false); }
	}

	class FadeBeforeLoading : MonoBehaviour {
		public bool faded;
		IEnumerator Start() {
			yield return Fader.FadeOut(0.5f);
			faded = true;
		}
	}

	[Fact]
	public void FadeOutCompletesAfterItsTimeWithTheScreenBlack() {
		Player.Start();
		FadeBeforeLoading waiter = new GameObject("Waiter").AddComponent<FadeBeforeLoading>();
		Player.Frames(25);
		Assert.False(waiter.faded);
		Player.Frames(10);
		Assert.True(waiter.faded);
		GUIDrawing top = GUIPasses.lastRepaint[GUIPasses.lastRepaint.Count - 1];
		Assert.Equal("fade", top.texture.name);
		Assert.Equal(1f, top.alpha);
		Near(new Rect(0, 0, 950, 500), top.rect);
	}
}

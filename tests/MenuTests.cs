using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests {
	static string[] Texts() {
		return GUIPasses.lastRepaint.Where(d => d.text != null).Select(d => d.text).ToArray();
	}

	[Fact]
	public void BeginGameLeadsFromTheFilledBarToTrackSelection() {
		Player.Start();
		Player.Frames(30);
		Assert.Contains(GUIPasses.lastRepaint, d => d.texture != null && d.texture.name == "loading_bar_fg");
		Assert.DoesNotContain("Begin game", Texts());
		Player.Frames(40);
		Assert.Contains("Begin game", Texts());
		Player.Execute("click STARTBUTTON");
		Player.Frames(40);
		Assert.Equal("_TrackSelectionScreen", Application.loadedLevelName);
		Assert.True(Hierarchy.GetComponentWithTag<AdditiveSceneLoader>("Loader").ready);
		Assert.Equal(3, Levels.all.Count);
	}

	[Fact]
	public void LevelLoadingShowsTheLevelsTipsBeforeTheGeneralOnesThenLoadsTheLevel() {
		Player.Start();
		Player.Frames(70);
		Player.Execute("click STARTBUTTON");
		Player.Frames(40);
		LevelLoadingScreen.level = Levels.all[0];
		Player.Execute("load _LevelLoadingScreen");
		Player.Frames(50);
		string[] harbour = { "Lorvodor: Watch out for the ships in the harbour!", "Lorvodor: Falling into the water costs you time." };
		string shown = Texts().Last(t => t.StartsWith("Lorvodor: "));
		Tips tips = Hierarchy.GetComponentWithTag<Tips>("Tips");
		Assert.Equal(harbour.OrderBy(t => t), new[] { shown, tips.tip }.OrderBy(t => t));
		Assert.DoesNotContain(tips.tip, harbour);
		Player.Frames(60);
		Assert.Equal("Harbour", Application.loadedLevelName);
	}
}

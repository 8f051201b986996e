// The end of a cup, _TournamentResult: its loader adds the cars scene (where CarSelection spawns every car as AI, 50
// apart along x), the ground and start locations they drop onto (podiums by rank; the fifth, rank -1, for the car with
// no standing), the screen ranking them by the standings (a rank mark over each of the first three places, the
// player's cup with its flash, confetti), its camera and its Menu button.
using UnityEngine;

public static partial class Scenes {
	static void TournamentResult() {
		TournamentResultScreen screen = new GameObject("TournamentResultScreen").AddComponent<TournamentResultScreen>();
		Loader("_Cars");
		GameObject ground = new GameObject("Ground");
		ground.layer = LayerMask.NameToLayer("Road");
		BoxCollider box = ground.AddComponent<BoxCollider>();
		box.center = new Vector3(150, -0.5f, 0);
		box.size = new Vector3(300, 1, 40);
		for (int i = 0; i < 5; i++) {
			StartPosition start = Child(ground, "StartLocation" + i, new Vector3(50 + 50 * i, 0, 0)).AddComponent<StartPosition>();
			start.tag = "StartLocation";
			start.rank = i < 4 ? i : -1;
			start.type = StartPositionType.podium;
		}
		screen.confetti = Child(screen.gameObject, "Confetti", new Vector3(125, 15, 0));
		Child(screen.confetti, "Emitter", Vector3.zero).AddComponent<ParticleEmitter>();

		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(125, 12, -110);
		camera.transform.LookAt(new Vector3(125, 1, 0));
		CameraEndScene end = camera.AddComponent<CameraEndScene>();
		end.cameraNode = Child(ground, "CameraNode", new Vector3(125, 10, -90)).transform;
		end.targetNode = Child(ground, "Podium", new Vector3(125, 2, 0)).transform;
		camera.AddComponent<CameraControl>().startScript = end;
		GameObject icons = new GameObject("HUDCamera");
		icons.AddComponent<Camera>();
		icons.AddComponent<HUDIconLayer>();

		string[] cups = { "gold", "silver", "bronze" };
		screen.rankIcons = new TournamentResultScreen.RankNumber[3];
		for (int i = 0; i < 3; i++) {
			TournamentResultScreen.RankNumber rank = screen.rankIcons[i] = new TournamentResultScreen.RankNumber();
			rank.element2D = "RANK_" + (i + 1);
			Element(rank.element2D, 0, 0, 60, 60, Art("rank_" + (i + 1), 60, 60));
			rank.attachpoint = Child(screen.gameObject, "Place" + i, new Vector3(50 + 50 * i, 4, 0)).transform;
			rank.flash = Icon(screen.transform, "CUP_FLASH", Art("cup_flash", 180, 180), 1, 1);
			rank.cup = Icon(screen.transform, "CUP", Art("cup_" + cups[i], 150, 150), 1, 1);
			rank.cup.startAlpha = rank.flash.startAlpha = 0;
		}
		Element("CUP_FLASH", 385, 40, 180, 180, null);
		Element("CUP", 400, 55, 150, 150, null);

		new GameObject("MenuMusic").AddComponent<MenuMusic>();
		Buttons();
		ButtonElements("PLAY", 375, 425, 200, 60);
	}
}

// The stand-in for the Unity player: fills the scene registry, loads scene 0, runs frames of 1/60 s
// and takes typed commands, one a line, until "quit" or the end of input.
using System;
using System.Globalization;
using System.Threading;
using UnityEngine;

public static class Player {
	public static void Main(string[] args) {
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		PlayerPrefs.UseFile("PlayerPrefs.json");
		Start();
		string line;
		while ((line = Console.ReadLine()) != null && Execute(line)) { }
		PlayerPrefs.Save();
	}

	/// <summary>Forgets everything, registers the scenes and loads scene 0.</summary>
	public static void Start() {
		PlayerLoop.Reset();
		Scenes.Register();
		Application.LoadLevel(0);
		Application.LoadPending();
	}

	/// <summary>Runs one command; false once the player should stop.</summary>
	public static bool Execute(string line) {
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		switch (w[0]) {
			case "quit":
				return false;
			case "frames":
				Frames(int.Parse(w[1]));
				break;
			case "load":
				Application.LoadLevel(w[1]);
				Frames(1);
				break;
			case "where":
				Where(w[1]);
				break;
			default:
				Console.WriteLine("unknown command: " + w[0]);
				break;
		}
		return true;
	}

	public static void Frames(int n) {
		for (int i = 0; i < n; i++) PlayerLoop.Frame();
	}

	static void Where(string nameOrTag) {
		GameObject go = GameObject.Find(nameOrTag) ?? GameObject.FindWithTag(nameOrTag);
		if (go == null) { Console.WriteLine("where: no object " + nameOrTag); return; }
		Console.WriteLine(go.name + " at " + go.transform.position.ToString("F2") + " rotation " + go.transform.eulerAngles.ToString("F0"));
	}
}

/*
 * Tests shared library pieces: MessageCenter delivery and unsubscription, a VisibilitySystem
 * watcher's enter and exit events, moving along a Line and a CompoundedCurve, and reading page
 * parameters through Support. Listener, Leaver and Guard are small components that record or react
 * to what they receive.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LibraryTests {
	class Listener : MonoBehaviour {
		public List<object> heard = new List<object>();
		void Hit(object value) { heard.Add(value); }
	}

	[Fact]
	public void MessageCenterReachesOnlyTheSubscribersOfTheMessageOnceAnObject() {
		Player.Start();
		Listener a = new GameObject("A").AddComponent<Listener>(), b = new GameObject("B").AddComponent<Listener>();
		MessageCenter.Subscribe("Hit", a);
		// The component and its transform on one object are both subscribed, yet the emit of 3
		// must reach the object once.
		MessageCenter.Subscribe("Hit", a.transform);
		MessageCenter.Subscribe("Miss", b);
		MessageCenter.Emit("Hit", 3);
		Assert.Equal(new object[] { 3 }, a.heard);
		Assert.Empty(b.heard);

		MessageCenter.Unsubscribe("Hit", a);
		MessageCenter.Unsubscribe("Hit", a.transform);
		MessageCenter.Emit("Hit", 4);
		Assert.Single(a.heard);
	}

	class Leaver : MonoBehaviour {
		/// <summary>
		/// Unsubscribes itself from inside the handler, while Emit is still delivering Hit.
		/// </summary>
		void Hit(object value) { MessageCenter.Unsubscribe("Hit", this); }
	}

	[Fact]
	public void MessageCenterLetsAHandlerUnsubscribeAndTakesAnUnknownMessage() {
		Player.Start();
		Listener a = new GameObject("A").AddComponent<Listener>();
		MessageCenter.Subscribe("Hit", new GameObject("L").AddComponent<Leaver>());
		MessageCenter.Subscribe("Hit", a);
		MessageCenter.Emit("Hit", 1);
		Assert.Equal(new object[] { 1 }, a.heard);
		// Unsubscribing from a message with no subscribers must not throw.
		MessageCenter.Unsubscribe("Jump", a);
	}

	class Guard : EyesBase {
		public List<string> events = new List<string>();
		public override void OnEnterView(Eyes other) { events.Add("enter " + other.objectRoot.name); }
		public override void OnExitView(Eyes other) { events.Add("exit " + other.objectRoot.name); }
	}

	[Fact]
	public void AWatcherSeesPreyEnterItsViewAndLoseItBehindAWall() {
		Player.Start();
		Guard guard = null;
		EyesBase thief = null;
		PlayerLoop.Build(() => {
			new GameObject("VisibilitySystem").AddComponent<VisibilitySystem>();
			guard = new GameObject("Guard").AddComponent<Guard>();
			guard.viewingRange = 20;
			guard.viewingAngle = 0.5f;
			thief = new GameObject("Thief").AddComponent<EyesBase>();
			thief.transform.position = new Vector3(0, 0, -10);
		});
		guard.isActive = thief.isActive = true;
		VisibilitySystem.instance.SubscribeWatcher(guard);
		VisibilitySystem.instance.SubscribePrey(thief);
		Player.Frames(3);
		// The thief at z -10 is behind the guard, which faces +z as a new object does, so no event
		// is raised.
		Assert.Empty(guard.events);

		thief.transform.position = new Vector3(0, 0, 10);
		Player.Frames(3);
		Assert.Equal(new[] { "enter Thief" }, guard.events);

		GameObject wall = new GameObject("Wall");
		// A 10 by 10 by 1 box on the Surface layer at z 5 stands between the guard and the thief
		// at z 10, which gives the exit.
		wall.layer = LayerMask.NameToLayer("Surface");
		wall.AddComponent<BoxCollider>().size = new Vector3(10, 10, 1);
		wall.transform.position = new Vector3(0, 0, 5);
		Player.Frames(3);
		Assert.Equal(new[] { "enter Thief", "exit Thief" }, guard.events);
	}

	[Fact]
	public void MovingOverALineLeavesOnlyTheDistancePastItsEnd() {
		Line line = new Line(Vector3.zero, new Vector3(10, 0, 0));
		float distance = 5, t;
		Assert.True(line.MoveOverCurve(0.8f, ref distance, 0, out t) == line.destination);
		Assert.Equal(3f, distance, 4);
		Assert.Equal(1f, t);

		CompoundedCurve path = new CompoundedCurve(new List<Curve> { line, new Line(line.destination, new Vector3(10, 0, 10)) });
		distance = 4;
		Assert.True(path.MoveOverCurve(0, ref distance, 0, out t) == new Vector3(4, 0, 0));
		// The 4 units fit on the first segment, ending at (4, 0, 0) with nothing left.
		Assert.Equal(0f, distance);
	}

	[Fact]
	public void SupportReadsThePagesParameters() {
		Application.absoluteURL = "http://games.example/kart/index.html?level=2&name=Ann&broken";
		Assert.Equal("2", Support.GetParameter("level"));
		Assert.Equal("Ann", Support.GetParameter("name", "none"));
		// A parameter without an equals sign gives the default.
		Assert.Equal("none", Support.GetParameter("broken", "none"));
		Assert.Equal("http://games.example/kart/", Support.absoluteAddress);
		Application.absoluteURL = "";
	}
}

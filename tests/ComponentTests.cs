using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ComponentTests
{
	/// <summary>
	/// Goes through PosterScene.Child and then sets the local position, so the coordinates given
	/// are relative to the parent.
	/// </summary>
	private static GameObject Child(string name, GameObject parent, Vector3 position)
	{
		GameObject go = PosterScene.Child(name, parent);
		go.transform.localPosition = position;
		return go;
	}

	[Fact]
	public void LogosAreBornOnDarkLandOnly()
	{
		PlayerLoop.Reset();
		var earth = new GameObject("Earth");
		GameObject globe = Child("MapMonde", earth, Vector3.zero);
		globe.layer = LayerMask.NameToLayer("MapMonde");
		globe.AddComponent<Renderer>().material.mainTexture = PosterScene.Map();
		// With the stub's sphere colliders, this makes the globe a sphere of radius 0.5 at the
		// origin, on the MapMonde layer set above.
		globe.AddComponent<Collider>();
		var spawn = globe.AddComponent<SpawnLogosOnSphere>();
		spawn.nbSpawnMax = 4;
		var prefab = new GameObject("Logo");
		// The prefab is inactive, yet the loop below expects every spawned logo to be active and
		// to carry TranslationAnimationObject and ScrRotate.
		prefab.SetActive(false);
		spawn.SetLogosPrefabs(new[] { prefab });

		var born = new HashSet<Transform>();
		for (int frame = 0; frame < 200; frame++) {
			PlayerLoop.Frame();
			foreach (Transform logo in earth.transform) {
				// HashSet.Add is false for a logo already seen, so each logo is checked once, on
				// the frame it appears; the globe itself is skipped.
				if (logo == globe.transform || !born.Add(logo)) continue;
				Assert.True(logo.position.y < 0f, "a logo born on a white pixel at " + logo.position);
				Assert.True(logo.gameObject.activeSelf && logo.GetComponent<TranslationAnimationObject>() && logo.GetComponent<ScrRotate>());
			}
		}
		// 200 frames are enough to reach nbSpawnMax, and no more logos than that are made.
		Assert.Equal(4, born.Count);

		spawn.nbSpawnMax = 10;
		spawn.ratioSpawnNumerateur = 0;
		// With the numerator at zero nothing more spawns despite the raised maximum: the five
		// children are the globe and the four earlier logos.
		PlayerLoop.Run(1f);
		Assert.Equal(5, earth.transform.childCount);
	}

	[Fact]
	public void ButterfliesFlyAwayTopFirst()
	{
		PlayerLoop.Reset();
		var go = new GameObject("Butterflies");
		// Kept inactive while the fields are set, so they are in place when activation starts the
		// engine; AllButterFly is filled by the time SetActive(true) returns.
		go.SetActive(false);
		GameObject root = Child("Root", go, Vector3.zero);
		Transform low = Child("Low", root, new Vector3(1, 0, 0)).transform;
		Transform top = Child("Top", root, new Vector3(1, 2, 0)).transform;
		Transform middle = Child("Middle", root, new Vector3(1, 1, 0)).transform;
		var engine = go.AddComponent<ButterflyEngine>();
		engine.ButterflysRoot = root.transform;
		engine.EmitterDirection = Child("Emitter", go, Vector3.zero).transform;
		engine.TransitionTime = 1f;
		engine.FlyDelay = 1f;
		engine.FlyPosFactor = 2f;
		engine.NoiseFactor = 0f;
		go.SetActive(true);
		// Created low, top, middle, but listed by height, highest first.
		Assert.Equal(new[] { top, middle, low }, engine.AllButterFly.ConvertAll(b => b.srt));

		PlayerLoop.Run(0.3f);
		// How much further from the world origin a butterfly is than where it began; zero until it
		// starts to fly.
		float Flown(Transform t) { return t.position.magnitude - engine.AllButterFly.Find(b => b.srt == t).PosOrigin.magnitude; }
		Assert.True(Flown(top) > Flown(middle) && Flown(middle) > 0f);
		// At 0.3 s the lowest has not started, while the top one has gone further than the middle
		// one, so departures go from the top down.
		Assert.Equal(0f, Flown(low), 3);

		PlayerLoop.Run(1f);
		// By 1.3 s even the lowest has moved out by 2, the same as FlyPosFactor with noise at
		// zero.
		Assert.Equal(2f, Flown(low), 3);
		engine.enabled = false;
		engine.enabled = true;
		// Disabling and enabling again sends the butterflies back: one frame later the top one is
		// within 0.1 of its start.
		PlayerLoop.Frame();
		Assert.True(Flown(top) < 0.1f);
	}

	[Fact]
	public void MotionComponentsFollowTheirSettings()
	{
		PlayerLoop.Reset();
		var rotate = new GameObject("Door").AddComponent<SmoothAnimationRotate>();
		rotate.localEulerAnglesToGo = new Vector3(0, 0, 90);
		rotate.speedAnim = 5f;
		int reached = 0, rescaled = 0, ended = 0;
		var step = new GameObject("Step").AddComponent<TranslationAnimationObject>();
		step.positionToGo = new Vector3(1, 0, 0);
		step.callbackOnPositionReached = caller => reached++;
		var curve = new GameObject("Curve").AddComponent<TranslationAnimationObject>();
		curve.useAnimationCurve = true;
		curve.animationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		curve.positionToGo = new Vector3(2, 0, 0);
		var grow = new GameObject("Grow").AddComponent<SmoothRescale>();
		grow.scaleToGo = Vector3.one * 2f;
		grow.callbackOnRescaleFinished = caller => rescaled++;
		var growCurve = new GameObject("GrowCurve").AddComponent<SmoothRescale>();
		growCurve.useAnimationCurve = true;
		growCurve.animationCurve = curve.animationCurve;
		growCurve.scaleToGo = Vector3.one * 3f;
		var orbit = new GameObject("Orbit").AddComponent<MoveAroundEllipticTrajectory>();
		orbit.x_axis = 1f;
		orbit.z_axis = 2f;
		orbit.height = 0.5f;
		orbit.speed = 90f;
		var stop = new GameObject("Stop").AddComponent<MoveAroundEllipticTrajectory>();
		stop.loop = false;
		stop.finalAngle = 90f;
		stop.speed = 90f;
		stop.onEndCallback = () => ended++;
		var wander = new GameObject("Wander").AddComponent<RandomMove>();
		var spin = new GameObject("Spin").AddComponent<ScrRotate>();
		spin.speed = 90f;
		spin.rotationAxis = Vector3.up;

		PlayerLoop.Run(0.5f);
		Assert.Equal(0.96f, curve.transform.position.x, 2);
		Assert.Equal(2f, growCurve.transform.localScale.x, 2);
		// 90 degrees per second for 0.5 s puts the orbit at 45 degrees: x is x_axis times cos 45,
		// z is z_axis times sin 45, and y is height.
		Vector3 expected = new Vector3(Mathf.Cos(45 * Mathf.Deg2Rad), 0.5f, 2 * Mathf.Sin(45 * Mathf.Deg2Rad));
		Assert.True(Vector3.Distance(expected, orbit.transform.position) < 0.01f);
		// The same rate about the up axis turns the spin by 45 degrees.
		Assert.Equal(45f, spin.transform.rotation.eulerAngles.y, 1);

		PlayerLoop.Run(2.5f);
		Assert.Equal(0f, Quaternion.Angle(Quaternion.Euler(0, 0, 90), rotate.transform.localRotation));
		Assert.Equal(new Vector3(1, 0, 0), step.transform.position);
		Assert.Equal(Vector3.one * 2f, grow.transform.localScale);
		// Allows one fixed step of overshoot: 90 degrees per second times 0.02 s is 1.8 degrees.
		Assert.True(Mathf.Abs(stop.angle - 90f) < 90f * Time.fixedDeltaTime);
		// 3 s at 90 degrees per second is 270 degrees, well past the 180 checked.
		Assert.True(orbit.angle > 180f);
		Assert.NotEqual(Vector3.zero, wander.transform.position);
		Vector3 stoppedAt = stop.transform.position;
		PlayerLoop.Run(0.5f);
		// A finished non-looping orbit stays where it stopped.
		Assert.Equal(stoppedAt, stop.transform.position);
		// Each callback has fired exactly once, not once per frame after its target was reached.
		Assert.Equal((1, 1, 1), (reached, rescaled, ended));
		growCurve.scaleToGo = Vector3.one;
		PlayerLoop.Run(0.5f);
		// Half a second after scaleToGo changes, the scale is 2, between 3 and the new target 1,
		// so a changed target starts a new rescale.
		Assert.Equal(2f, growCurve.transform.localScale.x, 2);
	}

	[Fact]
	public void SphereMirrorFlipsU()
	{
		PlayerLoop.Reset();
		var go = new GameObject("Sphere");
		go.AddComponent<MeshFilter>().mesh.uv = new[] { new Vector2(0.25f, 0.1f), new Vector2(1f, 0.5f) };
		go.AddComponent<SphereMirror>();
		PlayerLoop.Frame();
		// U becomes 1 - u (0.25 to 0.75, 1 to 0), and v is kept.
		Assert.Equal(new[] { new Vector2(0.75f, 0.1f), new Vector2(0f, 0.5f) }, go.GetComponent<MeshFilter>().mesh.uv);
	}

	[Fact]
	public void DebugTextKeepsTheFirstInstance()
	{
		PlayerLoop.Reset();
		var first = new GameObject("Debug").AddComponent<DebugText>();
		first.textMesh = first.gameObject.AddComponent<TextMesh>();
		first.guiTextDebug = first.gameObject.AddComponent<GUIText>();
		var second = new GameObject("Debug2");
		second.AddComponent<DebugText>();
		PlayerLoop.Frame();

		DebugText.instance.Log("hello");
		Assert.Equal(("hello", "hello"), (first.textMesh.text, first.guiTextDebug.text));
		// The second DebugText removes only its own component: its GameObject still exists, as the
		// bool check shows.
		Assert.Null(second.GetComponent<DebugText>());
		Assert.True(second);
	}

	[Fact]
	public void InterfaceButtonsOpenTheirPages()
	{
		var buttons = new GameObject("Interface").AddComponent<InterfaceManager>();
		string printed = PropertiesTests.Printed(() => {
			buttons.ClickBtnMarqueur();
			buttons.ClickBtnPrivacyPolicy();
		});
		// The stub's OpenURL prints each address, so the captured output lists the pages in click
		// order.
		Assert.Equal("OpenURL http://www.studio.example/markers/\nOpenURL http://www.brand.example/fr/confidentialite\n", printed);
	}

	[Fact]
	public void TestPlayVideoPlaysTheFile()
	{
		PlayerLoop.Reset();
		var go = new GameObject("Video");
		go.SetActive(false);
		var player = go.AddComponent<MediaPlayerCtrl>();
		player.m_strFileName = "clip.mp4";
		go.AddComponent<TestPlayVideo>().mediaPlayerCtrl = player;
		go.SetActive(true);
		PlayerLoop.Frame();
		// One frame after activation the player is playing, and the file name set on it is
		// unchanged.
		Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, player.GetCurrentState());
		Assert.Equal("clip.mp4", player.m_strFileName);
	}

	[Fact]
	public void ShowRenderersReachesInactiveChildrenWhenForced()
	{
		PlayerLoop.Reset();
		var root = new GameObject("Root");
		var shown = root.AddComponent<Renderer>();
		var hidden = Child("Hidden", root, Vector3.zero);
		var inactive = hidden.AddComponent<Renderer>();
		hidden.SetActive(false);

		// False hides: the active root's renderer is turned off, but the renderer on the inactive
		// child is left on.
		GameObjectUtils.ShowRenderersOfGameObject(root, false);
		Assert.False(shown.enabled);
		Assert.True(inactive.enabled);
		// The third argument makes renderers on inactive children change as well.
		GameObjectUtils.ShowRenderersOfGameObject(root, false, true);
		Assert.False(inactive.enabled);
	}
}

/*
 * Runs the whole scene from PosterScene.Build, with the stub image target reported as found, lost
 * or found again. The tests check the overlay that finding creates, its timed run of doors, globe,
 * video, orbiting logos and words, and its subtitles. FoundPoster records the found time that At
 * counts from, so At measures seconds from the overlay's first frame. SrtRules checks the subtitle
 * parser on its own.
 */
using System;
using System.IO;
using UnityEngine;
using Vuforia;
using Xunit;

public class PosterSceneTests
{
	private PosterScene scene;
	private float found;

	// The scene as the example builds it, with the poster found at the end of its first frame.
	private ZenmevexAnimationVideo FoundPoster()
	{
		PlayerLoop.Reset();
		scene = PosterScene.Build();
		PlayerLoop.Frame();
		scene.poster.CameraReports(TrackableBehaviour.Status.TRACKED);
		found = Time.time;
		return scene.Overlay();
	}

	// Runs until the overlay, started the frame after it was found, has run for the given seconds.
	private void At(float seconds)
	{
		// Found plus one fixed step is the overlay's first frame, and subtracting the current time
		// turns the target into a duration: with found at 0.02 s, At(2) runs until 2.04 s.
		PlayerLoop.Run(found + Time.fixedDeltaTime + seconds - Time.time);
	}

	private static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + ", got " + actual);
	}

	[Fact]
	public void PosterFoundAndLost()
	{
		PlayerLoop.Reset();
		scene = PosterScene.Build();
		GameObject part = PosterScene.Child("PosterPart", scene.poster.gameObject);
		// The part starts hidden and without collisions, so the asserts below can see that finding
		// the poster turns both on.
		part.AddComponent<Renderer>().enabled = false;
		part.AddComponent<Collider>().enabled = false;
		PlayerLoop.Frame();

		scene.poster.CameraReports(TrackableBehaviour.Status.TRACKED);
		PlayerLoop.Frame();
		scene.poster.CameraReports(TrackableBehaviour.Status.EXTENDED_TRACKED);
		PlayerLoop.Frame();
		// TRACKED followed by EXTENDED_TRACKED still leaves a single overlay.
		Assert.Single(scene.poster.GetComponentsInChildren<ZenmevexAnimationVideo>());
		Assert.True(part.GetComponent<Renderer>().enabled && part.GetComponent<Collider>().enabled);
		Assert.False(scene.panelScan.activeSelf);
		Assert.True(scene.activatedOnFound.activeSelf);
		Assert.Equal("French", scene.languageManager.currentLanguage);
		Assert.Equal("Visez l'affiche avec votre caméra", scene.scanText.text);

		ZenmevexAnimationVideo overlay = scene.Overlay();
		scene.poster.CameraReports(TrackableBehaviour.Status.NOT_FOUND);
		PlayerLoop.Frame();
		// The lost overlay is destroyed, so its bool test is false.
		Assert.False(overlay);
		Assert.Null(scene.Overlay());
		Assert.False(part.GetComponent<Renderer>().enabled || part.GetComponent<Collider>().enabled);
		Assert.True(scene.panelScan.activeSelf);
		Assert.False(scene.activatedOnFound.activeSelf);

		// While the application is paused, a detection creates no overlay and the scan panel stays
		// up.
		PlayerLoop.ApplicationPause(true);
		scene.poster.CameraReports(TrackableBehaviour.Status.DETECTED);
		PlayerLoop.Frame();
		Assert.Null(scene.Overlay());
		Assert.True(scene.panelScan.activeSelf);

		PlayerLoop.ApplicationPause(false);
		scene.poster.CameraReports(TrackableBehaviour.Status.DETECTED);
		PlayerLoop.Frame();
		// After resuming, a new detection brings the overlay back.
		Assert.NotNull(scene.Overlay());
	}

	[Fact]
	public void OverlaySequence()
	{
		ZenmevexAnimationVideo overlay = FoundPoster();
		scene.poster.transform.position = new Vector3(0f, 0f, 2f); // tracked away from the world origin
		Transform leftDoor = overlay.boxDoors.leftDoor.transform, rightDoor = overlay.boxDoors.rightDoor.transform;
		At(0.1f);
		Assert.Same(scene.handler.textureAffiche, overlay.boxDoors.transform.GetChild(0).GetComponent<Renderer>().material.mainTexture);
		// A negative y scale mirrors the video quad vertically.
		Assert.True(overlay.goVideoQuad.transform.localScale.y < 0);

		At(2f);
		Assert.InRange(leftDoor.localRotation.eulerAngles.z, 90f, 170f);
		Assert.InRange(rightDoor.localRotation.eulerAngles.z, 190f, 270f);
		Assert.True(overlay.audioSource.isPlaying);

		At(5f);
		// The expected globe positions carry the poster's z of 2, so they follow the poster and
		// not the world origin.
		Near(new Vector3(-0.9f, 0f, 2f), overlay.goMapMonde.transform.position);
		Near(Vector3.one * 1.75f, overlay.goMapMonde.transform.localScale);
		Assert.True(overlay.goVideoQuad.activeSelf && overlay.goVideoQuad.GetComponent<Renderer>().enabled);
		Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, scene.mediaPlayer.GetCurrentState());
		// The media player draws onto the overlay's video quad.
		Assert.Same(overlay.goVideoQuad, scene.mediaPlayer.m_TargetMaterial[0]);

		At(9.9f);
		MoveAroundEllipticTrajectory[] orbits = overlay.GetComponentsInChildren<MoveAroundEllipticTrajectory>();
		Assert.Equal(4, orbits.Length);
		foreach (MoveAroundEllipticTrajectory orbit in orbits) {
			Vector3 fromCentre = orbit.transform.position - orbit.ellipseCenter;
			// Every logo orbits 0.8 from its centre in the horizontal plane, whatever its height.
			Assert.Equal(0.8f, new Vector3(fromCentre.x, 0f, fromCentre.z).magnitude, 3);
		}
		Assert.True(orbits[0].angle > orbits[1].angle);
		GameObject logo = orbits[0].gameObject;
		Vector3 orbitingAt = logo.transform.position;

		// Standard error is captured while the orbits end, and it must stay empty.
		TextWriter stderr = Console.Error, errors = new StringWriter();
		Console.SetError(errors);
		At(11f);
		Console.SetError(stderr);
		Assert.Equal("", errors.ToString());
		Assert.Empty(overlay.GetComponentsInChildren<MoveAroundEllipticTrajectory>());
		Assert.True(logo.GetComponent<ScrRotate>().enabled);
		// With its orbit component removed, the logo keeps moving (more than 0.15 away) while
		// ScrRotate stays enabled.
		Assert.True(Vector3.Distance(orbitingAt, logo.transform.position) > 0.15f);
		Assert.False(overlay.goVideoQuad.activeSelf);
		Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.STOPPED, scene.mediaPlayer.GetCurrentState());
		// Pitch -2 runs the audio backwards at double speed, and the stub's AudioSource moves its
		// time back to match.
		Assert.Equal(-2f, overlay.audioSource.pitch);

		At(17f);
		Near(new Vector3(0.3f, 0f, 2f), overlay.goMapMonde.transform.position);
		Assert.False(overlay.goMapMonde.activeSelf || overlay.goFlare.activeSelf || overlay.goMask.activeSelf || overlay.goFond.activeSelf);

		At(21.6f);
		Assert.True(overlay.goMotEnvie.GetComponentInChildren<mask>().gameObject.activeSelf);
		Assert.Equal("Envie", overlay.goMotEnvie.GetComponentInChildren<mot>().text.text);
		// goMotFierte has no mask component at all, unlike goMotEnvie.
		Assert.Null(overlay.goMotFierte.GetComponentInChildren<mask>());
		At(24.1f);
		Assert.False(overlay.goMotEnvie.activeSelf || overlay.goMotEnergie.activeSelf || overlay.goMotFierte.activeSelf);
		// By 24.1 s the words are hidden and both doors are closed again.
		Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, leftDoor.localRotation), 1);
		Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, rightDoor.localRotation), 1);
	}

	[Fact]
	public void VideoSubtitles()
	{
		FoundPoster();
		string subtitle() { return scene.dialogueManager.textSubtitle.text; }
		At(3.8f);
		Assert.Equal("Chaque voyage commence par une envie.", subtitle());
		Assert.True(scene.dialogueManager.imgBackgroundSubtitle.gameObject.activeSelf);
		At(9f);
		Assert.Equal("Ensemble, avec fierté et énergie.", subtitle());

		scene.poster.CameraReports(TrackableBehaviour.Status.NOT_FOUND);
		PlayerLoop.Frame();
		// Losing the poster clears the subtitle and hides its background.
		Assert.Equal("", subtitle());
		Assert.False(scene.dialogueManager.imgBackgroundSubtitle.gameObject.activeSelf);
	}

	[Fact]
	public void SrtRules()
	{
		// Three entries: a numbered one whose text runs over two lines, one numbered T, and one
		// with a dot before the milliseconds.
		string srt = "1\n00:00:01,500 --> 00:00:02,000\nfirst\nline\n\nT\n00:00:03,000 --> 00:00:04,000\nglobe|Shrink\n\n2\n00:00:05.250 --> 00:00:06,000\nlast\n";
		var parsed = new DialogueManager.DialogueSousTitres(new TextAsset(srt), "srt");

		Assert.Equal(2, parsed.dialogueSousTitre.Count);
		Assert.Equal(TimeSpan.FromSeconds(1.5), parsed.dialogueSousTitre[0].TimeIn);
		// The lines of one cue are joined with no separator.
		Assert.Equal("firstline", parsed.dialogueSousTitre[0].Text);
		Assert.Equal(TimeSpan.FromSeconds(5.25), parsed.dialogueSousTitre[1].TimeIn);
		Assert.Equal("last", parsed.dialogueSousTitre[1].Text);
		// The T entry becomes a trigger, not a subtitle; the part before the bar names its object,
		// and its TimeOut is the cue's end time.
		DialogueManager.Trigger trigger = Assert.Single(parsed.dialogueTrigger);
		Assert.Equal(TimeSpan.FromSeconds(4), trigger.TimeOut);
		Assert.Equal("globe", trigger.TriggerObject);
		Assert.Equal("Grow", trigger.TriggerFunction);

		// With the format "vtt", the same text gives no subtitles.
		Assert.Empty(new DialogueManager.DialogueSousTitres(new TextAsset(srt), "vtt").dialogueSousTitre);
	}
}

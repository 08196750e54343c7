/*
 * Builds the poster scene and runs 0.1 s of game time. It then reports the poster as found for 25
 * s of frames, and as lost for a single frame. Show prints a one-line summary of the screen
 * whenever it changes or a label is given.
 */
using System;
using UnityEngine;
using Vuforia;

// The host's part: builds the poster scene, runs it, and prints what the screen shows as it changes.
string last = null;
PosterScene scene = PosterScene.Build();
PlayerLoop.Run(0.1f);
Show(scene, "start");

scene.poster.CameraReports(TrackableBehaviour.Status.TRACKED);
// Runs 25 s of game time at one frame per fixedDeltaTime.
for (int frame = 0; frame < 25f / Time.fixedDeltaTime; frame++) {
	PlayerLoop.Frame();
	Show(scene, null);
}

scene.poster.CameraReports(TrackableBehaviour.Status.NOT_FOUND);
PlayerLoop.Frame();
Show(scene, "poster lost");

void Show(PosterScene scene, string when)
{
	ZenmevexAnimationVideo overlay = scene.Overlay();
	string words = "";
	if (overlay) {
		foreach (GameObject word in new[] { overlay.goMotEnvie, overlay.goMotEnergie, overlay.goMotFierte }) {
			var panel = word.GetComponentInChildren<mask>();
			if (panel) words += " " + panel.GetComponentInChildren<UnityEngine.UI.Text>().text;
		}
	}
	string screen = string.Format("scan panel: {0} | overlay: {1} | video: {2} | subtitle: \"{3}\" | words:{4}",
		scene.panelScan.activeSelf ? "\"" + scene.scanText.text + "\"" : "hidden",
		overlay ? "shown" : "none",
		overlay && overlay.goVideoQuad.activeSelf ? scene.mediaPlayer.GetCurrentState().ToString() : "hidden",
		scene.dialogueManager.textSubtitle.text, words);
	// A labelled call always prints; an unlabelled one prints only when the summary differs from
	// the one printed last.
	if (when != null || screen != last) Console.WriteLine("[screen {0,5:F2} s{1}] {2}", Time.time, when == null ? "" : ", " + when, screen);
	last = screen;
}

/*
 * Shows or hides every renderer under a game object, and under inactive children too when
 * forceInactive is set.
 */
using UnityEngine;

public static class GameObjectUtils {

	public static void ShowRenderersOfGameObject(GameObject go, bool show, bool forceInactive = false) {
		Renderer[] renderers = go.GetComponentsInChildren<Renderer>(forceInactive);
		foreach(Renderer r in renderers) {
			r.enabled = show;
		}
	}
}

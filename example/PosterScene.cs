using UnityEngine;
using UnityEngine.UI;
using Vuforia;

/// <summary>
/// The main scene as the Unity scene holds it, built in code: every root is built inactive and
/// activated at the end, as a loaded scene wakes up. The overlay prefab stays an inactive root.
/// </summary>
public class PosterScene
{
	public LanguageManager languageManager;
	public GameObject panelScan;
	public Text scanText;
	public DialogueManager dialogueManager;
	public MediaPlayerCtrl mediaPlayer;
	public TrackableBehaviour poster;
	public ZenmevexTrackableEventHandler handler;
	public GameObject overlayPrefab;
	public GameObject activatedOnFound;

	/// <summary>
	/// Handed to the LanguageManager in Build as this same array instance, not a copy, so every
	/// scene built shares it.
	/// </summary>
	public static readonly SystemLanguage[] RecognizedLanguages = {
		SystemLanguage.French, SystemLanguage.English, SystemLanguage.Spanish, SystemLanguage.Greek,
		SystemLanguage.Italian, SystemLanguage.Polish, SystemLanguage.Portuguese, SystemLanguage.Romanian,
		SystemLanguage.Russian, SystemLanguage.Ukrainian, SystemLanguage.Chinese,
	};

	/// <summary>
	/// The overlay is built before the image target because the handler's prefab field takes it,
	/// and every field is set while the roots are still inactive.
	/// </summary>
	public static PosterScene Build()
	{
		var scene = new PosterScene();
		GameObject canvas = Root("Canvas");
		scene.panelScan = Child("PanelScan", canvas);
		scene.scanText = Child("scanPoster", scene.panelScan).AddComponent<Text>();
		scene.activatedOnFound = Child("PanelPoster", canvas);
		// Off by its own flag, so the poster panel stays hidden once the canvas is activated,
		// since activeInHierarchy needs both flags on.
		scene.activatedOnFound.SetActive(false);

		GameObject languages = Root("LanguageManager");
		scene.languageManager = languages.AddComponent<LanguageManager>();
		scene.languageManager.arrayOfRecognizedLanguages = RecognizedLanguages;
		scene.languageManager.textToTranslate = new[] { scene.scanText };

		GameObject dialogue = Root("DialogueManager");
		scene.dialogueManager = dialogue.AddComponent<DialogueManager>();
		// The subtitle Text and its background hang under the canvas, not under the
		// DialogueManager root, so they become live when the canvas is activated.
		scene.dialogueManager.textSubtitle = Child("Subtitle", canvas).AddComponent<Text>();
		scene.dialogueManager.imgBackgroundSubtitle = Child("SubtitleBackground", canvas).AddComponent<Image>();
		scene.dialogueManager.imgBackgroundSubtitle.gameObject.SetActive(false);

		scene.mediaPlayer = Root("VideoManager").AddComponent<MediaPlayerCtrl>();
		scene.mediaPlayer.m_strFileName = "zenmevex.mp4";

		GameObject logos = Root("Logos");
		// Six inactive logo roots, each with a Renderer; the activation loop below leaves them
		// out, so they stay inactive.
		logos.AddComponent<generation_logos>().logos = new[] { Logo("LogoA"), Logo("LogoB"), Logo("LogoC"), Logo("LogoD"), Logo("LogoE"), Logo("LogoF") };

		scene.overlayPrefab = BuildOverlay();

		GameObject target = Root("ImageTarget");
		scene.poster = target.AddComponent<TrackableBehaviour>();
		scene.poster.TrackableName = "affiche";
		scene.handler = target.AddComponent<ZenmevexTrackableEventHandler>();
		scene.handler.prefabZenmevexAnimationVideo = scene.overlayPrefab;
		scene.handler.goPanelScan = scene.panelScan;
		scene.handler.textureAffiche = new Texture2D(8, 8);
		scene.handler.languageOfImageTarget = LanguageManager.ZenmevexLanguages.French;
		scene.handler.allGoToActivateOnFoundAndDesactivateOnLost = new[] { scene.activatedOnFound };

		// Each SetActive(true) walks that root's tree, sending Awake and then OnEnable to one
		// component before moving to the next, so the components of earlier roots have woken
		// before those on the image target.
		foreach (GameObject root in new[] { canvas, languages, dialogue, scene.mediaPlayer.gameObject, logos, target }) {
			root.SetActive(true);
		}
		return scene;
	}

	/// <summary>The overlay under the poster, once found.</summary>
	public ZenmevexAnimationVideo Overlay()
	{
		// Searches only the target's object and its active descendants and gives null when none
		// matches; the inactive prefab from BuildOverlay is not under the target, so only a copy
		// placed there can be returned.
		return poster.GetComponentInChildren<ZenmevexAnimationVideo>();
	}

	private static GameObject BuildOverlay()
	{
		GameObject root = Root("ZenmevexAnimationVideo");
		var zav = root.AddComponent<ZenmevexAnimationVideo>();
		// The scene's value: the globe switches off once it has left (11 s). At the default 10 s it
		// would switch off in the frame the logos disperse, stopping their noise and spin coroutines.
		zav.TIME_BEFORE_DESACTIVATE_FLARE_AND_MASK = 16f;
		zav.audioSource = root.AddComponent<AudioSource>();
		// Two seconds of mono sound: 44100 * 2 = 88200 samples at 44100 Hz, one channel, not
		// streamed.
		zav.audioSource.clip = AudioClip.Create("arrival", 44100 * 2, 1, 44100, false);

		GameObject box = Child("BoxDoors", root);
		zav.boxDoors = box.AddComponent<BoxDoors>();
		Child("FrontFace", box).AddComponent<Renderer>();
		zav.boxDoors.leftDoor = Child("LeftDoor", box).AddComponent<SmoothAnimationRotate>();
		zav.boxDoors.rightDoor = Child("RightDoor", box).AddComponent<SmoothAnimationRotate>();
		zav.boxDoors.leftDoor.enabled = zav.boxDoors.rightDoor.enabled = false;

		zav.goMapMonde = Child("MapMonde", root);
		zav.goMapMonde.layer = LayerMask.NameToLayer("MapMonde");
		zav.goMapMonde.transform.localScale = Vector3.one * 0.5f;
		zav.goMapMonde.AddComponent<Renderer>().material.mainTexture = Map();
		zav.goMapMonde.AddComponent<Collider>();
		zav.goMapMonde.AddComponent<TranslationAnimationObject>().enabled = false;
		zav.goMapMonde.AddComponent<SmoothRescale>().enabled = false;
		var spawn = zav.goMapMonde.AddComponent<SpawnLogosOnSphere>();
		// Six, the same count as the logo roots that Build hands to generation_logos.
		spawn.nbSpawnMax = 6;
		spawn.enabled = false;

		zav.goVideoQuad = Child("VideoQuad", root);
		zav.goVideoQuad.transform.localPosition = new Vector3(0f, 0.6f, 0f);
		zav.goVideoQuad.AddComponent<Renderer>();
		zav.goVideoQuad.SetActive(false);

		zav.goMotEnvie = Word("envie", root, 0.8f);
		zav.goMotEnergie = Word("energie", root, 0f);
		zav.goMotFierte = Word("fierte", root, -0.8f);
		zav.goFlare = Child("Flare", root);
		zav.goMask = Child("Mask", root);
		zav.goFond = Child("Fond", root);
		return root;
	}

	// A word: its line grows towards the panel, which then shows the word's Text, named by its key.
	private static GameObject Word(string key, GameObject parent, float height)
	{
		GameObject word = Child("Mot_" + key, parent);
		GameObject line = Child("Line", word);
		GameObject panel = Child("Panel", word);
		panel.transform.localPosition = new Vector3(1f, height, 0f);
		panel.AddComponent<RectTransform>();
		panel.AddComponent<mask>().root = word;
		line.AddComponent<LineRenderer>();
		var lines = line.AddComponent<Lines>();
		lines.text_root = lines.MotPanel = panel;
		var mot = word.AddComponent<mot>();
		mot.line = line;
		mot.motPanel = panel;
		mot.text = Child(key, panel).AddComponent<Text>();
		// Off by its own flag, so the word stays hidden even under an active overlay, and
		// Program's lookup, which skips inactive objects, shows no text for it.
		word.SetActive(false);
		return word;
	}

	// Placeholder map: dark land on the southern half, white elsewhere.
	public static Texture2D Map()
	{
		var map = new Texture2D(16, 8);
		for (int x = 0; x < 16; x++) {
			for (int y = 0; y < 4; y++) map.SetPixel(x, y, Color.black);
		}
		return map;
	}

	private static GameObject Logo(string name)
	{
		GameObject logo = Root(name);
		logo.AddComponent<Renderer>();
		return logo;
	}

	/// <summary>
	/// Switched off right after creation, so components added later get no Awake until the root is
	/// activated.
	/// </summary>
	private static GameObject Root(string name)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// worldPositionStays false keeps the child's default local values; the child stays on by its
	/// own flag and comes alive with its parent chain.
	/// </summary>
	public static GameObject Child(string name, GameObject parent)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}
}

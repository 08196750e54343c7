/*
 * Checks language handling, which follows the machine culture through the stub's
 * Application.systemLanguage. It covers LanguageManager's translation of UI texts, the locale
 * text, and DialogueManager's timed subtitles for an audio clip and then a video. Culture sets
 * both the formatting culture and the UI culture, and each case resets the loop before building
 * its objects.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LanguageTests
{
	private static void Culture(string name)
	{
		CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo(name);
	}

	[Fact]
	public void PhoneLanguagePicksTheTranslations()
	{
		// pt-BR and pt-PT expect different texts, so the region counts as well as the language;
		// de-DE has no member in the stub's SystemLanguage and expects the English line.
		foreach (var (culture, shown) in new[] {
			("fr-FR", "Visez l'affiche avec votre caméra"),
			("pt-BR", "Aponte a câmera para o pôster"),
			("pt-PT", "Aponte a câmara para o cartaz"),
			("de-DE", "Point your camera at the poster"),
		}) {
			PlayerLoop.Reset();
			Culture(culture);
			var go = new GameObject("LanguageManager");
			go.SetActive(false);
			var manager = go.AddComponent<LanguageManager>();
			manager.arrayOfRecognizedLanguages = PosterScene.RecognizedLanguages;
			manager.textToTranslate = new[] { new GameObject("scanPoster").AddComponent<Text>() };
			go.SetActive(true);
			PlayerLoop.Frame();
			Assert.Equal(shown, manager.textToTranslate[0].text);
		}

		PlayerLoop.Reset();
		Culture("es-ES");
		// A bare manager recognises no language: English, even on a Spanish phone.
		Assert.Equal("Desire", LanguageManager.instance.GetTraduction("envie"));
		// A key with no translation comes back as the key, a dot and the language name.
		Assert.Equal("absent.English", LanguageManager.instance.GetTraduction("absent"));
		PlayerLoop.Frame();
		Assert.Equal("English", LanguageManager.instance.currentLanguage);
	}

	[Fact]
	public void PreciseLocaleTextShowsTheLocale()
	{
		PlayerLoop.Reset();
		Culture("pt-BR");
		var text = new GameObject("Locale").AddComponent<Text>();
		text.gameObject.AddComponent<PreciseLocaleText>();
		PlayerLoop.Frame();
		// Every part of the line comes from the pt-BR culture: the id joins language and region
		// with an underscore, followed by the region's currency code and symbol.
		Assert.Equal("LANGUAGE ID: pt_BR \nLANGUAGE: pt \n REGION: BR \n CURRENCY CODE: BRL \n CURRENCY SYMBOL: R$", text.text);
	}

	[Fact]
	public void AudioDialogueSubtitles()
	{
		PlayerLoop.Reset();
		Culture("en-US");
		var go = new GameObject("DialogueManager");
		go.SetActive(false);
		var dialogue = go.AddComponent<DialogueManager>();
		dialogue.textSubtitle = new GameObject("Subtitle").AddComponent<Text>();
		go.SetActive(true);
		// A second manager waking leaves the first one and its AudioSource in place.
		AudioSource shared = DialogueManager.DialogueAudioSource;
		new GameObject("DialogueManager(Clone)").AddComponent<DialogueManager>();
		PlayerLoop.Frame();
		Assert.Same(dialogue, DialogueManager.Instance);
		Assert.Same(shared, DialogueManager.DialogueAudioSource);
		// Four seconds of silence: 44100 * 4 samples at 44100 Hz.
		AudioClip clip = AudioClip.Create("voice", 44100 * 4, 1, 44100, false);

		dialogue.BeginDialogue(clip, Resources.Load("Subtitles") as TextAsset, "srt");
		Assert.Same(clip, DialogueManager.DialogueAudioSource.clip);
		Assert.True(DialogueManager.DialogueAudioSource.isPlaying);
		PlayerLoop.Run(0.4f);
		Assert.Null(dialogue.textSubtitle.text);
		// Blank at 0.4 s, shown at 0.6 s: the first cue in Resources/Subtitles.txt starts between
		// the two.
		PlayerLoop.Run(0.2f);
		Assert.Equal("Every journey starts with a desire.", dialogue.textSubtitle.text);
		PlayerLoop.Run(2f);
		// At 2.6 s the second cue has replaced the first.
		Assert.Equal("Brands from all over the world share it.", dialogue.textSubtitle.text);

		// A video dialogue after the audio one follows the video's position.
		var video = new GameObject("Video").AddComponent<MediaPlayerCtrl>();
		video.Load("zenmevex.mp4");
		video.m_bAutoPlay = true;
		dialogue.BeginDialogue(video, Resources.Load("Subtitles") as TextAsset, "srt");
		PlayerLoop.Run(0.6f);
		Assert.Equal("Every journey starts with a desire.", dialogue.textSubtitle.text);

		// Audio with no subtitle file: Update must not fail.
		TextWriter stderr = Console.Error, errors = new StringWriter();
		Console.SetError(errors);
		dialogue.BeginDialogue(clip, null, "srt");
		PlayerLoop.Frame();
		Console.SetError(stderr);
		Assert.Equal("", errors.ToString());
	}
}

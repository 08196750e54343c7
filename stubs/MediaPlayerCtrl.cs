// Stand-in for the video player plug-in's MediaPlayerCtrl: it decodes and shows nothing. Load makes
// it READY; with m_bAutoPlay it is PLAYING from its next Update, and its position then moves with
// game time; Stop makes it STOPPED at 0.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
	public enum MEDIAPLAYER_STATE { NOT_READY, READY, END, PLAYING, PAUSED, STOPPED, ERROR }

	public string m_strFileName;
	public bool m_bAutoPlay;
	public GameObject[] m_TargetMaterial;

	private MEDIAPLAYER_STATE state = MEDIAPLAYER_STATE.NOT_READY;
	private float seconds;

	public void Load(string strFileName)
	{
		m_strFileName = strFileName;
		state = MEDIAPLAYER_STATE.READY;
		seconds = 0f;
	}

	public MEDIAPLAYER_STATE GetCurrentState() { return state; }

	// Milliseconds from the start of the video.
	public int GetSeekPosition() { return (int)(seconds * 1000f); }

	public void Stop()
	{
		state = MEDIAPLAYER_STATE.STOPPED;
		seconds = 0f;
	}

	void Update()
	{
		if (state == MEDIAPLAYER_STATE.PLAYING) seconds += Time.deltaTime;
		else if (state == MEDIAPLAYER_STATE.READY && m_bAutoPlay) state = MEDIAPLAYER_STATE.PLAYING;
	}
}

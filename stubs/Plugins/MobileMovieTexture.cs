// Stand-in for Red Owl's Mobile Movie Texture: nothing is decoded or drawn. The movie at m_path
// (under StreamingAssets; its placeholder file holds the length in seconds) plays from Start for
// its length, then raises onFinished.
using System.Globalization;
using System.IO;
using UnityEngine;

public class MobileMovieTexture : MonoBehaviour {
	public delegate void OnFinished(MobileMovieTexture sender);

	public event OnFinished onFinished;

	public string m_path;

	private float m_length;
	private float m_time;
	private bool m_playing;

	void Start() {
		string file = Application.streamingAssetsPath + "/" + m_path;
		if (!File.Exists(file)) {
			Debug.LogError("MobileMovieTexture: no movie " + m_path);
			return;
		}
		m_length = float.Parse(File.ReadAllText(file).Trim(), CultureInfo.InvariantCulture);
		m_time = 0f;
		m_playing = true;
	}

	void Update() {
		if (!m_playing) {
			return;
		}
		m_time += Time.deltaTime;
		if (m_time >= m_length) {
			m_playing = false;
			if (onFinished != null) {
				onFinished(this);
			}
		}
	}

	public void Stop() {
		m_playing = false;
		m_time = 0f;
	}
}

/*
 * Plays sounds by number on AudioSources added to this object: one each for BGM, common SE and
 * voice, plus a pool of SE channels. AudioInit must run before the play and stop calls, because
 * they use those sources. Each number maps to one cached clip, and every play path goes through
 * Play, which sets loop and resets volume. GameGlobal.MusicPlay gates BGM and GameGlobal.SoundPlay
 * gates the other sounds. Update drives the BGM fade-out that _BGMFStop arms.
 */
using UnityEngine;
using System.Collections.Generic;

/// サウンド再生の基本 (SoundID で BGM・SE・共通SE・ボイスを各 AudioSource で鳴らす)
public class SoundBase : MonoBehaviour
{
	const float BGM_FADE_TIM = 1.0f;		///< BGMフェードアウトの時間

	private AudioSource m_Bgm;			///< BGM
	private AudioSource m_ComSe;			///< 共通SE (UI)
	private AudioSource m_Voice;			///< ボイス
	private AudioSource[] m_Se;			///< SEチャンネル
	private int m_SeNext = 0;				///< 次に使うSEチャンネル
	private float m_BgmFade = 0.0f;			///< フェードアウトの残り時間
	private Dictionary<int, AudioClip> m_Clip = new Dictionary<int, AudioClip>();

	/// サウンド番号のクリップ (番号を名前に持つ)
	AudioClip GetClip(int no)
	{
		AudioClip clip;
		if( !m_Clip.TryGetValue(no, out clip) ){
			// A number not yet seen gets a one-second mono clip at 44100 Hz (44100 samples) named
			// after the number. It is created once and reused, so the same number always yields
			// the same clip object.
			clip = AudioClip.Create(no.ToString(), 44100, 1, 44100, false, false);
			m_Clip[no] = clip;
		}
		return clip;
	}

	void Play(AudioSource src, int no, float delay, bool loop)
	{
		src.clip = GetClip(no);
		src.loop = loop;
		src.volume = 1.0f;
		src.PlayDelayed(delay);
	}

	/// SEチャンネルの確保 (ループ中のチャンネルは使わない)
	int GetSeChannel()
	{
		// Round-robin search starting at m_SeNext that skips looping channels: with 4 channels and
		// m_SeNext 3 it tries 3, 0, 1, 2. m_SeNext may become Length, which the modulo wraps. A
		// channel still playing a one-shot can be taken over. Returns -1 when every channel loops,
		// and the callers then play nothing.
		for( int i = 0; i < m_Se.Length; i++ ){
			int ch = (m_SeNext + i) % m_Se.Length;
			if( !m_Se[ch].loop ){
				m_SeNext = ch + 1;
				return ch;
			}
		}
		return -1;
	}

	protected void _BGMPlay(int no)
	{
		// With music off the call returns before touching m_Bgm, so a track already playing keeps
		// playing.
		if( !GameGlobal.MusicPlay ) return;
		m_BgmFade = 0.0f;
		m_Bgm.volume = 1.0f;
		// If the same clip is already playing it is left running rather than restarted. Since fade
		// and volume were reset above, this also cancels a fade-out in progress.
		if( m_Bgm.clip == GetClip(no) && m_Bgm.isPlaying ) return;
		Play(m_Bgm, no, 0.0f, true);
	}

	protected void _BGMStop()
	{
		m_BgmFade = 0.0f;
		m_Bgm.Stop();
	}

	protected void _BGMFStop()
	{
		m_BgmFade = BGM_FADE_TIM;
	}

	protected void _BGMPause()
	{
		m_Bgm.Pause();
	}

	protected void _ComSEPlay(int no)
	{
		_ComSEPlay(no, 0.0f);
	}

	protected void _ComSEPlay(int no, float delay)
	{
		if( GameGlobal.SoundPlay ) Play(m_ComSe, no, delay, false);
	}

	protected void _SEPlay(int no)
	{
		_SEPlay(no, 0.0f);
	}

	protected void _SEPlay(int no, float delay)
	{
		if( !GameGlobal.SoundPlay ) return;
		int ch = GetSeChannel();
		if( ch >= 0 ) Play(m_Se[ch], no, delay, false);
	}

	/// ループ再生 (戻り値はSEStopに渡す制御番号、鳴らさなかったら-1)
	protected int _SELoop(int no)
	{
		if( !GameGlobal.SoundPlay ) return -1;
		int ch = GetSeChannel();
		if( ch >= 0 ) Play(m_Se[ch], no, 0.0f, true);
		return ch;
	}

	protected void _SEStop(int ctlno)
	{
		if( ctlno < 0 || ctlno >= m_Se.Length ) return;
		m_Se[ctlno].Stop();
		// Clearing loop puts the channel back in GetSeChannel's pool; a looping channel is not
		// handed out until this runs.
		m_Se[ctlno].loop = false;
	}

	protected void _VoicePlay(int no)
	{
		_VoicePlay(no, 0.0f);
	}

	protected void _VoicePlay(int no, float delay)
	{
		if( GameGlobal.SoundPlay ) Play(m_Voice, no, delay, false);
	}

	/// AudioSourceの生成 (SEは同時にsePlayMax個まで)
	protected void AudioInit(int sePlayMax)
	{
		m_Bgm = gameObject.AddComponent<AudioSource>();
		m_ComSe = gameObject.AddComponent<AudioSource>();
		m_Voice = gameObject.AddComponent<AudioSource>();
		m_Se = new AudioSource[sePlayMax];
		for( int i = 0; i < sePlayMax; i++ ){
			m_Se[i] = gameObject.AddComponent<AudioSource>();
		}
	}

	protected void Start()
	{
	}

	protected void Update()
	{
		if( m_BgmFade > 0.0f ){
			m_BgmFade -= Time.deltaTime;
			// Volume falls linearly with the time left: 0.25 s into the 1 s fade, 0.75 s remain,
			// giving volume 0.75. The source stops once the remainder reaches zero.
			m_Bgm.volume = Mathf.Max(m_BgmFade / BGM_FADE_TIM, 0.0f);
			if( m_BgmFade <= 0.0f ){
				m_Bgm.Stop();
			}
		}
	}
}

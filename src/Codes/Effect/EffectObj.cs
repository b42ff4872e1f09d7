/*
 * Plays one particle effect for a fixed second after an optional delay, then stops emitting and
 * destroys its object, unless NonDestroy was called.
 */
using UnityEngine;

/// 再生中のエフェクト１つ
public class EffectObj : MonoBehaviour
{
	const float PLAY_TIM = 1.0f;			///< 再生時間

	public ParticleEmitter m_Emit;
	float m_Delay = 0.0f;					///< 再生までの待ち
	float m_Tim = 0.0f;						///< 再生の残り時間
	bool m_NonDestroy = false;				///< 終わっても消さない

	public void Play(float delay)
	{
		m_Delay = delay;
		m_Tim = PLAY_TIM;
		// A zero delay starts emitting now; otherwise Update turns emission on when the delay runs
		// out.
		m_Emit.emit = (delay <= 0.0f);
	}

	public bool IsEnd()
	{
		return m_Delay <= 0.0f && m_Tim <= 0.0f;
	}

	public void NonDestroy()
	{
		m_NonDestroy = true;
	}

	public void SizeScale(float scale)
	{
		transform.localScale = transform.localScale * scale;
	}

	public void VelocityScale(float scale)
	{
		m_Emit.localVelocity = m_Emit.localVelocity * scale;
	}

	void Update()
	{
		if( m_Delay > 0.0f ){
			m_Delay -= Time.deltaTime;
			if( m_Delay > 0.0f ) return;
			m_Emit.emit = true;
		}
		if( m_Tim <= 0.0f ) return;
		m_Tim -= Time.deltaTime;
		// After emission stops, IsEnd is true; the object stays only when NonDestroy was set.
		if( m_Tim <= 0.0f ){
			m_Emit.emit = false;
			if( !m_NonDestroy ) Destroy(gameObject);
		}
	}
}

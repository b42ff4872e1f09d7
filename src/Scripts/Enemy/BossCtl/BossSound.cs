/*
 * Gives boss stages a SoundBase of their own behind static methods: Awake registers the component
 * as instance and passes m_SePlayMax to AudioInit. Every call does nothing while no instance
 * exists, with SELoop returning -1, and InstDestroy destroys the object and clears instance so
 * later calls fall back to that.
 */
using UnityEngine;

/// <summary>
/// ボス戦のサウンド (ボスチャプターのSoundMgr)
/// </summary>
public class BossSound : SoundBase
{
	public int m_SePlayMax;

	private static BossSound instance = null;

	/// <summary>
	/// ボス戦BGM再生
	/// </summary>
	public static void BgmPlay()
	{
		if( instance == null ){
			return;
		}
		// The main SoundMgr BGM is stopped first so the two tracks do not overlap.
		SoundMgr.BGMStop();
		instance._BGMPlay( SoundID.BGM_BOSS );
	}

	public static void BgmStop()
	{
		if( instance != null ) instance._BGMStop();
	}

	public static void SEPlay( int no )
	{
		if( instance != null ) instance._SEPlay( no );
	}

	public static void SEPlay( int no, float delay )
	{
		if( instance != null ) instance._SEPlay( no, delay );
	}

	/// <summary>
	/// 繰り返し再生 (戻り値はSEStopに渡す制御番号)
	/// </summary>
	public static int SELoop( int no )
	{
		if( instance != null ) return instance._SELoop( no );
		return -1;
	}

	public static void SEStop( int ctlno )
	{
		if( instance != null ) instance._SEStop( ctlno );
	}

	/// <summary>
	/// ボス戦のサウンドを消す (ボスチャプターを出る時)
	/// </summary>
	public static void InstDestroy()
	{
		if( instance != null ){
			Destroy( instance.gameObject );
			instance = null;
		}
	}

	void Awake()
	{
		instance = this.gameObject.GetComponent<BossSound>();
		AudioInit( m_SePlayMax );
	}
}

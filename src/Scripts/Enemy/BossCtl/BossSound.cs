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
		SoundMgr.BGMStop();
		instance._BGMPlay( SoundID.BGM_BOSS );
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

using UnityEngine;

/// プレイヤー管理 (シーンに１つ、静的APIで操作)
public class PlayerMgr : MonoBehaviour {

	public static PlayerMgr instance = null;

	public static float PlayTimer {get; private set;}		///< ステージのプレイ時間(秒)

	private static bool m_HimeDraw = false;					///< 姫を表示する

	private Player m_Player;
	private int m_MatoNum;
	private int m_MatoBreakNum;

	public static Player GetPlayer(){
		if( instance == null ){
			return null;
		}
		return instance.m_Player;
	}

	public static bool IsAllMatoBreak(){
		if( instance == null ){
			return false;
		}
		return instance.m_MatoBreakNum >= instance.m_MatoNum;
	}

	public static void HimeDraw(){
		m_HimeDraw = true;
	}
}

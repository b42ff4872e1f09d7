using UnityEngine;

public class Title : MonoBehaviour {
	private int m_State;
	
	// Use this for initialization
	void Start () {

#if UNITY_IPHONE
		iOSBackFetch.Setup();
#endif

		// TitleUI 制御
		TitleUI.Disable();
		
		SoundMgr.BGMPlay( SoundID.BGM_TITLE );

		m_State = 0;
	}
	
	// Update is called once per frame
	void Update () {
		switch ( m_State ) {
		case 0:
			// OBB
			if ( AndroidOBBSeq.IsEnd() ) {
				GameGlobal.AndroidOBBLoaded = true;
				BackUp.Save();
				m_State++;
			}
			break;
			
		case 1:
			if ( GameGlobal.ReviewPoint ) {
				// アラート表示
				AlertUI.On1( YbText.GetLang( YbText.ReviewThankyou ) );

				SoundMgr.SEPlay( SoundID.SE_GETCOIN );
				GameGlobal.Koban += 3000;
				GameGlobal.ReviewFlg = true;

				GameGlobal.ReviewPoint = false;
				BackUp.Save();

				m_State++;
			}
			else {
				m_State = 3;
			}
			break;

		case 2:
			// アラート閉じるまで待つ
			if ( AlertUI.IsClosed() ) {
				m_State++;
			}
			break;

		// リワード加算処理
		// 状態にあるチェックを入れる
		case 3:
			// アラート表示
			if ( GameGlobal.RewordPoint ) {
				AdMgr.GetRewordRequest(3);
				AlertUI.OnNoBtn( YbText.GetLang( YbText.reword_getwait ) );
				m_State++;
			}
			else {
				m_State = 10;
			}
			break;

		case 4:
			// リワード取得完了したら終了
			if ( AdMgr.IsRewordPoint() ) {
				AlertUI.ForceClose();
				m_State++;
			}
			break;

		case 5:
			if ( AlertUI.IsClosed() ) {

				GameGlobal.RewordPoint = false;
				int getpt = AdMgr.GetRewordPoints();
				// 取得ポイント0は加算＆表示なしでスルー
				if ( AdMgr.IsRewordPointGet() && getpt != 0 ) {
					SoundMgr.SEPlay( SoundID.SE_GETCOIN );
					GameGlobal.Koban += getpt;
					string work = string.Format( YbText.GetLang( YbText.reword_coin ) , getpt );
					AlertUI.On1( work );
					m_State++;
				}
				else {
					m_State = 10;
				}

				BackUp.Save();
			}
			break;

		case 6:
			// アラートが消えたら次へ
			if ( AlertUI.IsClosed() ) {
				m_State=10;
			}
			break;

		case 10:
			// TitleUI 制御
			TitleUI.Enable();
			m_State++;
			break;
		}
	}
}

/*
 * Shows the result panel and waits for the player to pick next, title or retry. Start instantiates
 * the panel hidden and turns the three named children into buttons 1–3 at depth 9. UIStart, which
 * needs Start to have run, reads the stars, banks the coins, saves, fills the panel and plays
 * ResultIN. Update then steps mState from IN (wait for the animation to stop) to TOUCH (wait for a
 * click) to END, where it stops. Callers poll ResultSelect, which stays -1 until a button is
 * clicked.
 */
using UnityEngine;

/// <summary>
/// リザルト画面
/// 獲得した星と小判を表示して、次へ・タイトル・リトライを選ぶ
/// </summary>
public class ResultMgr : MonoBehaviour
{
	public GameObject result_prefab = null;

	private enum EResultState
	{
		NONE = 0,
		IN,
		TOUCH,
		END,
	};

	private static ResultMgr instance = null;

	private GameObject result_ui = null;
	private Camera UICam;
	private BtnUtil mBtnUtil;
	/// <summary>
	/// Holds an EResultState value cast to int; NONE and END match no case in Update, so nothing
	/// runs in those states.
	/// </summary>
	private int mState = 0;
	private int mSelect = -1;
	private int mDepth = 9;

	/// <summary>
	/// The order here decides the ResultSelect values: 0 next, 1 title, 2 retry.
	/// </summary>
	private static readonly string[] BtnName = { "btn_next", "btn_title", "btn_retry" };

	/// <summary>
	/// リザルト開始
	/// </summary>
	public static void UIStart()
	{
		instance._UIStart();
	}
	/// <summary>
	/// 選択結果 -1:未選択 0:次へ 1:タイトル 2:リトライ
	/// </summary>
	public static int ResultSelect()
	{
		return instance.mSelect;
	}

	private void Awake()
	{
		instance = this.gameObject.GetComponent<ResultMgr>();
	}
	void Start ()
	{
		UICam = CameraMgr.GetCameraGameObject(CameraMgr.eCamID.UI).GetComponent<Camera>();

		result_ui = GameObject.Instantiate( this.result_prefab ) as GameObject;
		result_ui.SetActive(false);
		result_ui.transform.parent = transform;

		// ボタン処理
		for( int i = 0; i < BtnName.Length; i++ ){
			GameObject btn = Util.FindChild( result_ui.transform , BtnName[i] ).gameObject;
			BoxCollider cbox = btn.AddComponent<BoxCollider>();
			cbox.isTrigger = true;
			cbox.size = new Vector3( 1.5f , 0.35f , 0.5f );
			BtnUI tBtn = btn.AddComponent<BtnUI>();
			// Indices start at 1 because the click test in Update accepts only TouchIndex 1 or
			// more.
			tBtn.BtnIndex = i + 1;
			tBtn.Depth = mDepth;
		}
		mBtnUtil = new BtnUtil( UICam , mDepth );
	}

	void Update ()
	{
		switch( mState ){
		case (int)EResultState.IN:
			if( !result_ui.animation.isPlaying ){
				mState = (int)EResultState.TOUCH;
			}
			break;
		case (int)EResultState.TOUCH:
			mBtnUtil.Update();
			if( mBtnUtil.TouchState() == BtnUtil.BTN_CLICK && mBtnUtil.TouchIndex() >= 1 ){
				SoundMgr.ComSEPlay( SoundID.COM_OK );
				// Maps back to the array position, e.g. clicking btn_title gives index 2 and
				// mSelect 1.
				mSelect = mBtnUtil.TouchIndex() - 1;
				mState = (int)EResultState.END;
			}
			break;
		}
	}

	private void _UIStart()
	{
		// 星 0:なし 1:今回獲得 2:獲得済み (保存前に判定する)
		int[] star = { GameGlobal.GetStar1(), GameGlobal.GetStar2(), GameGlobal.GetStar3() };
		// The stars were read above before ResultSave, so a star won this run still reads 1; the
		// value returned here is the coin count shown and added.
		int koban = GameGlobal.SetResultWork( GameGlobal.StageKoban );

		GameGlobal.Koban += koban;
		// Clamps the bank, e.g. Koban 990 plus 50 with a KobanMax of 999 ends at 999; the panel
		// still shows the full 50.
		if( GameGlobal.Koban > GameGlobal.KobanMax ){
			GameGlobal.Koban = GameGlobal.KobanMax;
		}
		GameGlobal.ResultSave();

		result_ui.SetActive(true);
		for( int i = 0; i < star.Length; i++ ){
			Transform s = Util.FindChild( result_ui.transform , "star" + (i + 1) );
			// The star object shows for 1 (new) and 2 (earlier); the "new" mark below only shows
			// for 1.
			s.gameObject.SetActive( star[i] != 0 );
			Util.FindChild( s , "new" ).gameObject.SetActive( star[i] == 1 );
		}
		UIMgr.SetText( Util.FindChild( result_ui.transform , "koban" ).gameObject , koban.ToString() );

		result_ui.animation.Play("ResultIN");
		// Resetting here makes ResultSelect read -1 again until the new panel is clicked.
		mSelect = -1;
		mState = (int)EResultState.IN;
	}
}

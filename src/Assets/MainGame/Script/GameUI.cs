/*
 * Builds the in-stage HUD and handles its coin counter and three skill buttons. Awake instantiates
 * ui_prefab, stores the static instance and finds the coin, hawk-button and hawk-ready objects.
 * Start, which runs after Awake, puts colliders and BtnUI on the hawk (1), horse (2) and kaburaya
 * (3) buttons and creates a BtnUtil at the same depth. Each Update redraws the coin text when
 * GameGlobal.StageKoban changes, turns the hawk button on when the skill gauge is full, and calls
 * PlayerMgr skills on click. Apart from UIEnable and UIDisable, the static accessors dereference
 * instance unchecked, so a GameUI must already have woken.
 */
using UnityEngine;

/// ステージ中のUI
public class GameUI : MonoBehaviour
{
	public GameObject ui_prefab = null;

	private static GameUI instance = null;

	private GameObject game_ui = null;
	private GameObject zeni = null;				///< 拾ったお金
	private GameObject taka_btn = null;			///< 鷹ボタン (必殺技)
	private GameObject taka_on = null;			///< 必殺技が使える
	private Camera UICam;
	private BtnUtil mBtnUtil;
	private bool mSkillBtn = false;
	/// <summary>
	/// Starts at -1 so the first Update writes the text, unless StageKoban is itself -1.
	/// </summary>
	private long mZeni = -1;
	/// <summary>
	/// The same depth is given to each BtnUI and to BtnUtil, which only reports buttons at its own
	/// depth.
	/// </summary>
	private int mDepth = 2;

	/// 拾ったお金をステージの小判に足す
	public static void GetZeni(int zeni)
	{
		// Only the global total changes here; Update sees it differ from mZeni and redraws the
		// text on the next frame.
		GameGlobal.StageKoban += zeni;
	}

	/// UIを出す (ステージ以外では何もしない)
	public static void UIEnable()
	{
		if( instance != null ){
			instance.game_ui.SetActive(true);
		}
	}

	/// UIを消す (ステージ以外では何もしない)
	public static void UIDisable()
	{
		if( instance != null ){
			instance.game_ui.SetActive(false);
		}
	}

	/// お金の表示を消す (リザルト)
	public static void ZeniInVisible()
	{
		instance.zeni.SetActive(false);
	}

	/// 鷹ボタン
	public static GameObject GetTakaBtnObject()
	{
		return instance.taka_btn;
	}

	/// 鷹ボタンが押された
	public static bool IsSkillButton()
	{
		return instance.mSkillBtn;
	}

	/// 鷹の必殺技の発動 (ボタンは次に溜まるまで使えない)
	public static void TakaSkillOn()
	{
		// This lasts only until the next Update, which sets taka_on from the gauge again, so the
		// gauge must also be cleared, as Skill1Clr does below.
		instance.taka_on.SetActive(false);
	}

	void Awake()
	{
		instance = this.gameObject.GetComponent<GameUI>();
		game_ui = GameObject.Instantiate( this.ui_prefab ) as GameObject;
		game_ui.transform.parent = transform;
		zeni = Util.FindChild( game_ui.transform , "zeni" ).gameObject;
		taka_btn = Util.FindChild( game_ui.transform , "btn_taka" ).gameObject;
		taka_on = Util.FindChild( taka_btn.transform , "btnON" ).gameObject;
	}

	void Start()
	{
		UICam = CameraMgr.GetCameraGameObject(CameraMgr.eCamID.UI).GetComponent<Camera>();
		AddBtn( taka_btn , 1 );
		AddBtn( Util.FindChild( game_ui.transform , "btn_uma" ).gameObject , 2 );
		AddBtn( Util.FindChild( game_ui.transform , "btn_kaburaya" ).gameObject , 3 );
		mBtnUtil = new BtnUtil( UICam , mDepth );
	}

	private void AddBtn( GameObject btn , int idx )
	{
		BoxCollider cbox = btn.AddComponent<BoxCollider>();
		cbox.isTrigger = true;
		// The same hit box is used for all three buttons, in local units of the button.
		cbox.size = new Vector3( 0.4f , 0.4f , 0.5f );
		BtnUI tBtn = btn.AddComponent<BtnUI>();
		tBtn.BtnIndex = idx;
		tBtn.Depth = mDepth;
	}

	void Update()
	{
		mSkillBtn = false;
		// mSkillBtn has already been cleared above, so a paused HUD never reports a stale press.
		if( !game_ui.activeSelf || PlayerMgr.instance == null ){		// 次のステージの読み込み中は止める
			return;
		}
		if( mZeni != GameGlobal.StageKoban ){
			mZeni = GameGlobal.StageKoban;
			UIMgr.SetText( zeni , mZeni.ToString() );
		}

		// 必殺技のゲージが溜まったら鷹ボタンが使える
		bool ready = PlayerMgr.GetParam().SkillTim1 >= 1.0f;
		// e.g. SkillTim1 0.6 keeps the button dark and a click on index 1 does nothing; at 1.0 or
		// more it lights up and a click fires.
		taka_on.SetActive( ready );
		mBtnUtil.Update();
		if( ready && mBtnUtil.TouchState() == BtnUtil.BTN_CLICK && mBtnUtil.TouchIndex() == 1 ){
			// Stays true for this one frame only, because the first line of Update clears it.
			mSkillBtn = true;
			// チュートリアル中はTutorialが発動させる
			if( !GameGlobal.Tutorial ){
				// Order matters: hide the ready mark, fire the skill, then empty the gauge so the
				// next frame reads not ready.
				TakaSkillOn();
				PlayerMgr.Skill_SouyouTotsugeki();
				PlayerMgr.Skill1Clr();
			}
		}

		// 跳馬 (ガード) と鏑矢: アップグレードしてあれば使える
		if( mBtnUtil.TouchState() == BtnUtil.BTN_CLICK ){
			// Fires only when the horse skill has been bought and no guard is already running; a
			// click on index 1 falls through both tests.
			if( mBtnUtil.TouchIndex() == 2 && GameGlobal.Skill_Uma > 0 && !PlayerMgr.IsGuard() ){
				PlayerMgr.Skill_Guard();
			}
			if( mBtnUtil.TouchIndex() == 3 && GameGlobal.Skill_Ya > 0 && !PlayerMgr.IsKaburaya() ){
				PlayerMgr.Skill_Kaburaya();
			}
		}
	}
}

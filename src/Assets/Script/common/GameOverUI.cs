/*
 * Drives the game-over window. On plays its PauseIN clip by hand, then Update polls a depth-8
 * BtnUtil for three buttons and shows a button's btnON child while it is held. Clicking upgrade
 * opens PowupMgr and idles in BTN_TOUCH until Back returns the state to TOUCH. Retry and main menu
 * call PlayerMgr.Muteki and GameGlobal.ReStart, hand over to Sequence, and idle in FADEOUT. When
 * OUT's PauseOUT clip ends, the game and the game UI are re-enabled.
 */
using UnityEngine;

public class GameOverUI : MonoBehaviour
{
	public GameObject go_prefab = null;
	private enum EGOState
	{
		NONE = 0,
		IN,
		TOUCH,
		OUT,
		FADEOUT,
		BTN_TOUCH,
	};
	
	private GameObject go_ui = null;
	
	private GameObject upgrade_btn = null;
	private GameObject restart_btn = null;
	private GameObject mainmenu_btn = null;
	private GameObject mUpgradeLoop = null;
	private GameObject icon_ex = null;

	private Camera UICam;
	private BtnUtil mBtnUtil;
	
	private float mAnimTim;
	/// <summary>
	/// Every Awake overwrites this; the static On and Back use it.
	/// </summary>
	private static GameOverUI instance;
	private int mState = 0;
	
	/// <summary>
	/// Differs from AlertUI's 10, so each BtnUtil sees only its own window's buttons.
	/// </summary>
	private int mDepth = 8;
	
	/********************************************************
	 *  ゲームオーバー画面を開く
	 ********************************************************/
	public static void On()
	{
		instance._On();
	}
	
	/********************************************************
	 *  コンティニュー用落下画面から戻ってきたときの処理
	 ********************************************************/
	public static void Back()
	{
		instance._Back();
	}
	
	/****************
	 * 　初期処理
	 ****************/
	// Use this for initialization
	private void Awake(){
		instance = this.gameObject.GetComponent<GameOverUI>();
	}
	private void Start ()
	{
		if( this.go_prefab == null ){
			return;
		}
		UICam = CameraMgr.GetCameraGameObject(CameraMgr.eCamID.UI).GetComponent<Camera>();
		
		go_ui = GameObject.Instantiate( this.go_prefab ) as GameObject;
		go_ui.SetActive(false);
		go_ui.transform.parent = transform;
		
		// ボタン処理
		upgrade_btn = Util.FindChild( go_ui.transform , "btn_upgrade" ).gameObject;
		BtnUI tBtn;
		BoxCollider cbox = upgrade_btn.gameObject.AddComponent<BoxCollider>();
		cbox.isTrigger = true;
		cbox.size = new Vector3( 1.5f , 0.35f , 0.5f );
		tBtn = upgrade_btn.gameObject.AddComponent<BtnUI>();
		// Indices: 1 is upgrade, 2 is restart, 3 is main menu. BtnTouch, SelectBtn and SelectOut
		// switch on these values.
		tBtn.BtnIndex = 1;
		tBtn.Depth = mDepth;

		// ボタン処理
		restart_btn = Util.FindChild( go_ui.transform , "btn_restart" ).gameObject;
		cbox = restart_btn.gameObject.AddComponent<BoxCollider>();
		cbox.isTrigger = true;
		cbox.size = new Vector3( 1.5f , 0.35f , 0.5f );
		tBtn = restart_btn.gameObject.AddComponent<BtnUI>();
		tBtn.BtnIndex = 2;
		tBtn.Depth = mDepth;

		// ボタン処理
		mainmenu_btn = Util.FindChild( go_ui.transform , "btn_mainmenu" ).gameObject;
		cbox = mainmenu_btn.gameObject.AddComponent<BoxCollider>();
		cbox.isTrigger = true;
		cbox.size = new Vector3( 1.5f , 0.35f , 0.5f );
		tBtn = mainmenu_btn.gameObject.AddComponent<BtnUI>();
		tBtn.BtnIndex = 3;
		tBtn.Depth = mDepth;
		
		
		icon_ex = Util.FindChild( go_ui.transform , "icon_ex" ).gameObject;
		mUpgradeLoop = Util.FindChild( go_ui.transform , "btn_upgradeLoop" ).gameObject;
		
		mBtnUtil = new BtnUtil( UICam , mDepth );


		// めんどくさいのでここに！
		BtnUpgradeCheck();
		
		mState = (int)EGOState.NONE;
		return;
	}
	/****************
	 * 　ループ処理
	 ****************/
	// Update is called once per frame
	private void Update ()
	{
		switch( mState ){
		case (int)EGOState.NONE:
			break;
		case (int)EGOState.IN:
			if( InAnim() )
			{
				mState = (int)EGOState.TOUCH;
			}
			break;
		case (int)EGOState.TOUCH:
			// Must run before BtnTouch so that the state read there reflects this frame's input.
			mBtnUtil.Update();
			BtnTouch();
			break;
		case (int)EGOState.OUT:
			if( OutAnim() )
			{
				GameGlobal.ReStart();
				GameUI.UIEnable();
				mState = (int)EGOState.NONE;
			}
			break;
		// These two states ignore input; in this file only Back leaves them.
		case (int)EGOState.FADEOUT:
			break;
		case (int)EGOState.BTN_TOUCH:
			break;
		}
	}
	
	//--------------------------------------------
	// ゲームオーバー画面を開く
	//--------------------------------------------
	private void _On()
	{
		go_ui.SetActive(true);
		go_ui.animation.Play("PauseIN");
		// Restarts the clip clock so InAnim samples PauseIN from its beginning.
		mAnimTim = 0;
		mState = (int)EGOState.IN;
	}
	private void _Back()
	{
		mState = (int)EGOState.TOUCH;
	}
	
	/***********************************
	 * 	UIのIN演出
	 ***********************************/
	private bool InAnim()
	{
		bool end_flg = false;
		// Adds SubTime's NO_PAUSE delta and clamps at the clip length. For example, a 0.5 s clip
		// with 0.25 s frames ends on the second call.
		mAnimTim += SubTime.deltaTime( SubTime.NO_PAUSE );
		if( mAnimTim >= go_ui.animation["PauseIN"].length )
		{
			mAnimTim = go_ui.animation["PauseIN"].length;
			end_flg = true;
		}
		go_ui.animation["PauseIN"].time = mAnimTim;
		go_ui.animation.Sample();
		return end_flg;
	}
	/***********************************
	 * 	UIのOUT演出
	 ***********************************/
	private bool OutAnim()
	{
		bool end_flg = false;
		mAnimTim += SubTime.deltaTime( SubTime.NO_PAUSE );
		if( mAnimTim >= go_ui.animation["PauseOUT"].length )
		{
			mAnimTim = go_ui.animation["PauseOUT"].length;
			end_flg = true;
		}
		go_ui.animation["PauseOUT"].time = mAnimTim;
		go_ui.animation.Sample();
		return end_flg;
	}
	
	/*****************************************
	 * 	ボタン処理
	 *****************************************/
	private void BtnTouch()
	{
		// The held button is highlighted. In every other state, including the click frame (5) and
		// drags off the button, the first-pressed button is un-highlighted, so no highlight
		// remains after a click.
		if( (mBtnUtil.TouchState() == BtnUtil.BTN_IN)||(mBtnUtil.TouchState() == BtnUtil.BTN_STC) )	// ON / ON2
		{
			SelectBtn( mBtnUtil.TouchIndex() );
		}else{
			SelectOut( mBtnUtil.TouchFirst() );
		}
		if( mBtnUtil.TouchState() == BtnUtil.BTN_CLICK )	// TOUCH
		{
			// TouchIndex is -1 when the release missed the pressed button, which matches no case.
			switch( mBtnUtil.TouchIndex() )
			{
			case 1:	//  強化
				SoundMgr.ComSEPlay( SoundID.COM_OK );
				
				PowupMgr.UIStart( PowupMgr.SEQ_GAMEOVER );
				// Waits here, taking no input, until Back is called.
				mState = (int)EGOState.BTN_TOUCH;
				break;
				
			case 2:	//  リトライ
				SoundMgr.ComSEPlay( SoundID.COM_OK );
				PlayerMgr.Muteki();
				GameGlobal.ReStart();
				Sequence.Retry();
				// FADEOUT does nothing in Update, so the window stays inert while Sequence takes
				// over.
				mState = (int)EGOState.FADEOUT;
				break;
				
			case 3:	//  スクールマップへ
				SoundMgr.ComSEPlay( SoundID.COM_OK );
				PlayerMgr.Muteki();		//スクールマップに帰る時に、死なないようにする
				GameGlobal.ReStart();
				Sequence.Title( GameGlobal.Chapter );
				mState = (int)EGOState.FADEOUT;
				break;
			}
		}
	}
	void SelectBtn( int idx ){
		switch( idx ){
		case 1:
			Util.FindChild( upgrade_btn.transform , "btnON" ).gameObject.SetActive( true );
			break;
		case 2:
			Util.FindChild( restart_btn.transform , "btnON" ).gameObject.SetActive( true );
			break;
		case 3:
			Util.FindChild( mainmenu_btn.transform , "btnON" ).gameObject.SetActive( true );
			break;
		}
		
	}
	void SelectOut( int idx )
	{
		switch( idx ){
		case 1:
			Util.FindChild( upgrade_btn.transform , "btnON" ).gameObject.SetActive( false );
			break;
		case 2:
			Util.FindChild( restart_btn.transform , "btnON" ).gameObject.SetActive( false );
			break;
		case 3:
			Util.FindChild( mainmenu_btn.transform , "btnON" ).gameObject.SetActive( false );
			break;
		}
		
	}
	
	/// <summary>
	/// In this file this runs only from Start, so the upgrade marks reflect GameGlobal.IsItemBuy()
	/// at that moment.
	/// </summary>
	void BtnUpgradeCheck()
	{
		icon_ex.SetActive( GameGlobal.IsItemBuy() );
		mUpgradeLoop.SetActive( GameGlobal.IsItemBuy() );
	}
}

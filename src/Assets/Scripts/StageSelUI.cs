/*
 * Runs a stage-select screen as a state machine stepped in Update. It waits in IN for the intro
 * animation, reads gestures and buttons in SEL, and scrolls a row of map panels in SLIDE or SWIPE.
 * SHOP and NO_SHOP wait on the store or an alert, and OUT waits for a fade before starting the
 * stage. Awake builds the panel and one anchor per map, and Start wires the button colliders and
 * touch helpers, so _In must run after both. The scroll offset MapNullBaseX is shared by MapSlide,
 * MapSwipe and NullBasePos, and BtnUtil touch indices encode both the fixed buttons and map/stage
 * picks.
 */
using UnityEngine;

public class StageSelUI : MonoBehaviour {

	enum EState {
		NONE,
		IN,
		SEL,
		SLIDE,
		SWIPE,		// スワイプ
		OUT,		// 単体アニメのOUT
		SHOP,		// ストア
		NO_SHOP,	// ネット接続なし
	};

	/// <summary>
	/// Set in Awake; most static wrappers dereference it unchecked, and only BackBtnOn and SetKoban
	/// tolerate a null instance.
	/// </summary>
	public static StageSelUI instance;
	public GameObject stgsel_prefab;
	public GameObject setnull;

	// ステージセレクト情報
	private GameObject stgselui;
	private Camera UICam = null;

	// オブジェクト参照
	private GameObject backbtn = null;	// 戻る
	private GameObject backbtn_ON = null;
	private GameObject backbtn_colli = null;
	private GameObject Rbtn = null;		// →ボタン
	private GameObject Lbtn = null;		// ←ボタン
	private GameObject Rbtn_ON = null;
	private GameObject Lbtn_ON = null;
	private GameObject SubTitle = null;
	private GameObject btn_topnode = null;
	private GameObject header;
	private GameObject footer;

	private BtnUtil mBtnUtil = null;

	// マップセレクト情報
	private int mStageMax = 5;
	/// <summary>
	/// Number of maps the player may page to; CalcClrStage recomputes it on each _In, and it bounds
	/// the right arrow, SetArrow and the swipe range.
	/// </summary>
	private int mMapEnableNum = 5;
	private string[] stagenull = {"null1","null2","null3","null4","null5","null6"};
	private string[] subtitle_sprite = {"Menu_ch01","Menu_ch02","Menu_ch03","Menu_ch04","Menu_ch05"};
	private string[] subtitle_sprite_jp = {"Menu_ch01_JP","Menu_ch02_JP","Menu_ch03_JP","Menu_ch04_JP","Menu_ch05_JP"};
	private string[] koban_sprite = {
		"Text_Zeni0" , "Text_Zeni1" , "Text_Zeni2" , "Text_Zeni3" , "Text_Zeni4" , 
		"Text_Zeni5" , "Text_Zeni6" , "Text_Zeni7" , "Text_Zeni8" , "Text_Zeni9" , 
	} ;

	// ステージ管理
	private int mClrStage = 0;
	/// <summary>
	/// Stages per map; _In subtracts these in turn to split the cleared-stage count across maps.
	/// </summary>
	private int[] MapStageNumTbl = {5,5,5,5,6};

	// マップセレクト管理
	private MapSelUI[] mapsc;
	// ステージセレクトのOBJ
	private GameObject[] stagebtn;

	// シーンサイズを考慮して調整
	// 縦サイズで調整するように考慮する
	private float[] MapNullPos = {0,3.5f,7f,10.5f,14f,17.5f};
	private GameObject[] nullbase;
	/// <summary>
	/// Page width, equal to the MapNullPos spacing: a base offset of -3.5*idx puts anchor idx at
	/// local x 0.
	/// </summary>
	public static float MapNullIntr = 3.5f;
	/// <summary>
	/// Current horizontal scroll offset added to every anchor by NullBasePos.
	/// </summary>
	private float MapNullBaseX;

	private int MapSelectIdx = 0;
	private int mState = (int)EState.NONE;

	// Zeni
	private ZeniUI zeni_ui;

	// Touch
	private CommonGesture mGesture;

	//--------
	// 共通
	//--------
	public static void In( int page ) { instance._In( page ); }

	public static float GetNullPos( int idx ) {
		return instance._GetNullPos( idx );
	}
	public static float GetNullLocalPos( int idx ) { return instance._GetNullLocalPos( idx ); }
	public static Transform GetNullObject( int idx ) { return instance._GetNullObject( idx ); }

	/// <summary>
	/// Returns to SEL from an outside screen, re-enabling the back collider that the store path
	/// hides and refreshing the coin display.
	/// </summary>
	public static void SelectEnable() {
		instance.backbtn_colli.SetActive( true );
		instance.MapEnable();
		instance.zeni_ui.SetZeni( GameGlobal.Koban );
		instance.mState = (int)EState.SEL;
	}

	public static void BtnCancel() { instance.mBtnUtil.Cancel(); }

	public static GameObject BackBtnObject() { return instance.backbtn; }

	public static void BackBtnOn( bool flg ) {
		if ( instance != null ) {
			instance.backbtn_ON.SetActive( flg );
		}
	}

	// Zeni
	public static void SetKoban( long koban ) {
		// Shows the current GameGlobal.Koban; with no instance the call does nothing.
		if ( instance != null ) {
			instance.zeni_ui.SetZeni( GameGlobal.Koban );
		}
	}

	//===================================
	// ゲームのシステム
	//===================================
	private void Awake () {
		instance = gameObject.GetComponent<StageSelUI>();
		// Kept inactive until _In activates it, so nothing shows before the first call.
		stgselui = Instantiate( stgsel_prefab ) as GameObject;
		stgselui.transform.parent = transform;
		stgselui.SetActive( false );

		// ボタンにまとまっているnullのトップノード
		btn_topnode = new GameObject();
		btn_topnode.transform.parent = transform;
		btn_topnode.transform.localPosition = Vector3.zero;

		// ステージのサムネイルと星の情報 mStageMax
		mapsc = new MapSelUI[mStageMax];
		nullbase = new GameObject[mStageMax];
		Vector3 nullpos;

		Transform tmptr;
		// Each child "Map1".."Map5" is moved under the prefab instance and given an anchor under
		// btn_topnode at MapNullPos[i].
		for ( int i = 0 ; i < mStageMax ; i++ ) {
			int id = i+1;
			tmptr = Util.FindChild( transform , "Map" + id );
			mapsc[i] = tmptr.GetComponent<MapSelUI>();
			nullbase[i] = Instantiate( setnull ) as GameObject;
			nullbase[i].transform.parent = btn_topnode.transform;
			nullpos = Vector3.zero;
			nullpos.x = MapNullPos[i];
			nullbase[i].transform.localPosition = nullpos;
			mapsc[i].SetNullBase( nullbase[i] );
			mapsc[i].SetNull( Util.FindChild( nullbase[i].transform , "nullSet" ).gameObject );
			tmptr.parent = stgselui.transform;
		}
	}

	// Use this for initialization
	void Start () {
		// refabが読み込めない場合はreturn
		if ( stgselui == null ) {
			return;
		}

		UICam = CameraMgr.GetCameraGameObject( CameraMgr.eCamID.UI ).GetComponent<Camera>();
		backbtn = Util.FindChild( stgselui.transform , "btn_back" ).gameObject;
		Transform workobj;
		BtnUI workbtn;
		// Collider objects are reparented onto the visible buttons so they follow them; the
		// BtnIndex values 1 to 4 are the ids BtnTouch switches on.
		workobj = Util.FindChild( transform , "back_colli" );
		workobj.parent = backbtn.transform;
		workobj.localPosition = Vector3.zero;
		backbtn_colli = workobj.gameObject;
		workbtn = workobj.gameObject.AddComponent<BtnUI>();
		workbtn.BtnIndex = 1;		// 戻る
		workbtn.Depth = 2;
		UIMgr.UIPosCnvLeft( backbtn.transform );

		backbtn_ON = Util.FindChild( stgselui.transform , "btn_backON" ).gameObject;
		backbtn_ON.SetActive( false );
		UIMgr.UIPosCnvLeft( backbtn_ON.transform );

		Rbtn = Util.FindChild( stgselui.transform , "btn_R" ).gameObject;
		workobj = Util.FindChild( transform , "R_colli" );
		workobj.parent = Rbtn.transform;
		workobj.localPosition = Vector3.zero;
		workbtn = workobj.gameObject.AddComponent<BtnUI>();
		workbtn.BtnIndex = 2;		// →ボタン
		workbtn.Depth = 2;
		
		Rbtn_ON = Util.FindChild( stgselui.transform , "btn_RON" ).gameObject;
		Rbtn_ON.SetActive( false );

		Lbtn = Util.FindChild( stgselui.transform , "btn_L" ).gameObject;
		workobj = Util.FindChild( transform , "L_colli" );
		workobj.parent = Lbtn.transform;
		workobj.localPosition = Vector3.zero;
		workbtn = workobj.gameObject.AddComponent<BtnUI>();
		workbtn.BtnIndex = 3;		// ←ボタン
		workbtn.Depth = 2;

		Lbtn_ON = Util.FindChild( stgselui.transform , "btn_LON" ).gameObject;
		Lbtn_ON.SetActive( false );

		SubTitle = Util.FindChild( stgselui.transform , "subtitle" ).gameObject;
	
		// Zeni
		GameObject zenibox = Util.FindChild( transform , "zeni" ).gameObject;
		zeni_ui = zenibox.AddComponent<ZeniUI>();
		if ( zeni_ui != null ) {
			zeni_ui.SetKeta( 9 );
			zeni_ui.SetSpriteNameTbl( koban_sprite );
			zeni_ui.SetZeniObject( zenibox , GameGlobal.Koban , "num_{0:00}" );
		}
		UIMgr.UIPosCnvRight( zenibox.transform );

		workobj = Util.FindChild( transform , "store_colli" );
		workobj.parent = zenibox.transform;
		workobj.localPosition = Vector3.zero;
		workbtn = workobj.gameObject.AddComponent<BtnUI>();
		workbtn.BtnIndex = 4;		// ストア
		workbtn.Depth = 2;

		header = Util.FindChild( stgselui.transform , "header" ).gameObject;
		UIMgr.UIPosCnvUp( header.transform );
		footer = Util.FindChild( stgselui.transform , "footer" ).gameObject;
		UIMgr.UIPosCnvBottom( footer.transform );

		UIMgr.UIPosCnvCenterUp( btn_topnode.transform );

		// タッチ制御はCommonGestureと共存しないので注意
		// マップセレクトの初期ページ制御を追加
		mBtnUtil = new BtnUtil( UICam , 2 );
		// Same area as the gesture's at 229, so button taps and swipes compete for one region;
		// SelInput lets movement win.
		mBtnUtil.SetTouchArea( -1.0f , 1.0f , -0.5f , 1.0f );
		mBtnUtil.TouchAreaIndex( 10 , 9999 );

		MapSelectIdx = 0;

		SetSubtitle();

		mGesture = gameObject.GetComponent<CommonGesture>();
		mGesture.SetTouchArea( -1.0f , 1.0f , -0.5f , 1.0f );

		// Stays NONE until In is called, so Update does nothing meanwhile.
		mState = (int)EState.NONE;
	}
	
	// Update is called once per frame
	void Update () {
		if ( stgselui == null ) {
			return;
		}

		if ( mGesture == null ) {
			return;
		}

		switch ( mState ) {
		case (int)EState.IN :
			// Input starts only once the StageIN animation has stopped.
			if ( !stgselui.animation.isPlaying ) {
				mState = (int)EState.SEL;
			}
			break;
		case (int)EState.SEL :
			SelInput();
			break;
		case (int)EState.SLIDE :
			MapSlide();
			break;
		case (int)EState.SWIPE :
			MapSwipe();
			// When the gesture reports scrolling has ended, its PageIndex becomes the selected
			// map.
			if ( !mGesture.IsScroll ) {
				SoundMgr.ComSEPlay( SoundID.SE_ARROW_SEL );
				MapSelectIdx = mGesture.PageIndex;
				MapEnable();
				SetArrow();
				SetSubtitle();

				mState = (int)EState.SEL;
			}
			break;
		case (int)EState.OUT :
			// Reached from both the back button and a stage pick; Sequence.StartStage is called
			// once FadeOut.IsEnd is true.
			if ( FadeOut.IsEnd() ) {
				// ステージ開始
				Sequence.StartStage();
				
				mState = (int)EState.NONE;
			}
			break;
		case (int)EState.SHOP :
			// Idle; leaving needs an outside call to SelectEnable.
			break;
		case (int)EState.NO_SHOP :
			if ( AlertUI.IsClosed() ) {
				MapEnable();
				mState = (int)EState.SEL;
			}
			break;
		}
	}
	
	void LateUpdate () {
		if ( stgselui == null ) {
			return;
		}

		if ( mGesture == null ) {
			return;
		}

		switch ( mState ) {
		// LateUpdate runs after the frame's animations are applied, so re-applying header
		// anchoring and anchor x offsets here holds them in place while the IN/OUT animations
		// play.
		case (int)EState.IN :
			UIMgr.UIPosCnvUp( header.transform );
			NullBasePos();
			break;
		case (int)EState.OUT :
			UIMgr.UIPosCnvUp( header.transform );
			NullBasePos();
			break;
		}
	}

	//====================
	// StageSelのゲーム制御
	//====================
	// 選択入力
	private void SelInput() {
		mGesture.DeltaTim = Time.deltaTime;

		// マップセレクトのスワイプをスキップ
		bool chk = false;
		// While any map panel scrolls on its own, gesture input is cleared so a page swipe cannot
		// start.
		foreach ( var item in mapsc ) {
			if ( item.IsScroll() ) {
				chk = true;
				break;
			}
		}
		if ( chk ) {
			mGesture.Clr();
			return;
		}
		// スワイプ中でもセレクトに反応するように
		//	スワイプ動作が優先
		else if ( mGesture.IsMov ) {
			// Gesture movement takes priority: panel scrolling stops, any pending button press is
			// cancelled, and the finger drives MapSwipe.
			MapDisable();
			BtnCancel();
			mState = (int)EState.SWIPE;
			return;
		}

		// Buttons are processed only when neither case above applied.
		mBtnUtil.Update();
		BtnTouch();
	}

	// Buttonタッチ
	private void BtnTouch() {
		// 押してる
		if ( (mBtnUtil.TouchState() == BtnUtil.BTN_IN) || (mBtnUtil.TouchState() == BtnUtil.BTN_STC) ) {
			// While pressed, the button's ON sprite is shown; the store button (4) has none. 1000
			// and 1001 are special stages on maps 0 and 4.
			if ( mBtnUtil.TouchIndex() == 1 ) {
				backbtn_ON.SetActive( true );
			}
			else if ( mBtnUtil.TouchIndex() == 2 ) {
				Rbtn_ON.SetActive( true );
			}
			else if ( mBtnUtil.TouchIndex() == 3 ) {
				Lbtn_ON.SetActive( true );
			}
			else if ( mBtnUtil.TouchIndex() == 1000 ) {
				mapsc[0].BtnSelect( mBtnUtil.TouchIndex() );
			}
			else if ( mBtnUtil.TouchIndex() == 1001 ) {
				mapsc[4].BtnSelect( mBtnUtil.TouchIndex() );
			}
			else if ( mBtnUtil.TouchIndex() >= 10 ) {
				// Indices from 10 encode 10 + map*10 + slot; for 23, map = 13/10 = 1 and slot = 3.
				int map = (mBtnUtil.TouchIndex()-10)/10;
				int chap = mBtnUtil.TouchIndex()%10;
				mapsc[map].BtnSelect( chap );
			}
		}
		else if ( mBtnUtil.TouchFirst() == 1 ) {
			// When not pressed, TouchFirst names the button the touch began on, and its highlight
			// is cleared.
			backbtn_ON.SetActive( false );
		}
		else if ( mBtnUtil.TouchFirst() == 2 ) {
			Rbtn_ON.SetActive( false );
		}
		else if ( mBtnUtil.TouchFirst() == 3 ) {
			Lbtn_ON.SetActive( false );
		}
		else if ( mBtnUtil.TouchFirst() == 1000 ) {
			mapsc[0].BtnSelOut( mBtnUtil.TouchFirst() );
		}
		else if ( mBtnUtil.TouchFirst() == 1001 ) {
			mapsc[4].BtnSelOut( mBtnUtil.TouchFirst() );
		}
		else if ( mBtnUtil.TouchFirst() >= 10 ) {
			int map = (mBtnUtil.TouchFirst()-10)/10;
			int chap = mBtnUtil.TouchFirst()%10;
			mapsc[map].BtnSelOut( chap );
		}

		// 離してる
		if ( mBtnUtil.TouchState() == BtnUtil.BTN_CLICK ) {
			// A click is a release on the button.
			switch ( mBtnUtil.TouchIndex() ) {
			case 1:		// 戻る
				SoundMgr.ComSEPlay( SoundID.SE_BACKBTN );
				MapDisable();
				stgselui.animation.Play("StageOUT");
				MenuCloudUI.Out();
				NullOut();
				mState = (int)EState.OUT;
				
				// Stores the current page in GameGlobal.StageSelPage.
				GameGlobal.StageSelPage = MapSelectIdx;

				TitleUI.Enable();
				
				AdMgr.AdBannerClose();
				break;
				
			case 2:		// →ボタン
				// Only when another enabled map lies to the right; the gesture is disabled until
				// MapSlide finishes.
				if ( MapSelectIdx < (mMapEnableNum-1) ) {
					mGesture.SetEnable( false );
					SoundMgr.ComSEPlay( SoundID.SE_ARROW_SEL );
					MapSelectIdx++;
					SetSubtitle();
					mState = (int)EState.SLIDE;
				}
				break;
				
			case 3:		// ←ボタン
				if ( MapSelectIdx > 0 ) {
					mGesture.SetEnable( false );
					SoundMgr.ComSEPlay( SoundID.SE_ARROW_SEL );
					MapSelectIdx--;
					SetSubtitle();
					mState = (int)EState.SLIDE;
				}
				break;
				
			case 4:		// ストア
				// Without a connection an alert is shown; with a store the store screen opens;
				// otherwise a closed-store alert is shown.
				if ( !NetUtil.IsNetAvailable() ) {
					SoundMgr.ComSEPlay( SoundID.COM_CANCEL );
					AlertUI.On1( YbText.GetLang( YbText.neterror ) );
					mState = (int)EState.NO_SHOP;
				}
				else if ( StoreMgr.IsStore() ) {
					MapDisable();
					SoundMgr.ComSEPlay( SoundID.COM_OK );
					backbtn_colli.SetActive( false );
					StoreUIMgr.On( StoreUIMgr.STAGESEL );
					mState = (int)EState.SHOP;
				}
				else {
					// 課金処理でリクエストしてないとき
					// ストア処理呼び出し
					if ( !StoreMgr.IsPayment() && StoreMgr.IsUseInfo() ) {
						// Product data is requested only when no payment is in progress and
						// IsUseInfo holds.
						StoreMgr.RequestProductData();
					}

					MapDisable();
					SoundMgr.ComSEPlay( SoundID.COM_CANCEL );
					AlertUI.On1( YbText.GetLang( YbText.StoreClosed ) );	// とりあえずストア準備中
					mState = (int)EState.NO_SHOP;
				}
				break;
				
				//=====================================================
				// ステージセレクトの処理
				//=====================================================
			case 1000:
				SoundMgr.ComSEPlay( SoundID.SE_CHAPTER_SEL );
				MapDisable();
				FadeOut.On();
				// StageSelAnim subtracts one, so map 0 animates index 1000 and the chapter is 0;
				// case 1001 uses map 4, index 1001 and chapter 27.
				StageSelAnim( 0 , 1001 );
				GameGlobal.Chapter = 0;
				AdMgr.AdBannerClose();
				mState = (int)EState.OUT;
				break;
			case 1001:
				SoundMgr.ComSEPlay( SoundID.SE_CHAPTER_SEL );
				MapDisable();
				FadeOut.On();
				StageSelAnim( 4 , 1002 );
				GameGlobal.Chapter = 27;
				AdMgr.AdBannerClose();
				mState = (int)EState.OUT;
				break;
			default:
				if ( mBtnUtil.TouchIndex() >= 10 ) {
					SoundMgr.ComSEPlay( SoundID.SE_CHAPTER_SEL );
					MapDisable();
					int mapsel = (mBtnUtil.TouchIndex()-10)/10;
					int stagesel = (mBtnUtil.TouchIndex()%10)+1;
					// The chapter is 1-based: index 23 gives mapsel 1, stagesel 4 and gstage 9;
					// index 10 gives chapter 1.
					int gstage = mapsel*5+stagesel;
					GameGlobal.Chapter = gstage;
					StageSelAnim( mapsel , stagesel );
					AdMgr.AdBannerClose();
					FadeOut.On();

					mState = (int)EState.OUT;
				}
				break;
			}
		}
	}

	// スライド
	private void MapSlide() {
		// 遷移方向と、スクロール方向を厳密化する
		// 交点方向にスクロールさせる
		float step = (-MapNullIntr*MapSelectIdx);
		// Each frame closes 1/2.5 of the remaining distance. From page 0 to 1, step is -3.5 and
		// the base goes 0, -1.4, -2.24, … reaching within 0.01 after 12 frames, then snapping.
		MapNullBaseX += (step-MapNullBaseX)/2.5f;

		// The side the base approaches from decides which bound ends the slide.
		if ( MapNullBaseX > step ) {
			if ( MapNullBaseX <= (step+0.01f) ) {
				SetArrow();
				SetSubtitle();
				MapNullBaseX = step;
				// Gives the page to the gesture so the next swipe starts from it.
				mGesture.SetSwipePage( MapSelectIdx );
				mGesture.SetEnable( true );
				mState = (int)EState.SEL;
			}
		}
		else {
			if ( MapNullBaseX >= (step-0.01f) ) {
				SetArrow();
				SetSubtitle();
				MapNullBaseX = step;
				mGesture.SetSwipePage( MapSelectIdx );
				mGesture.SetEnable( true );
				mState = (int)EState.SEL;
			}
		}
		NullBasePos();
	}

	// マップ送りスワイプ
	private void MapSwipe() {
		mGesture.DeltaTim = Time.deltaTime;
		// During a swipe the gesture owns the position.
		MapNullBaseX = mGesture.MoveXPos;
		NullBasePos();
	}

	// 共通
	private void _In( int page ) {
		MapSelectIdx = page;
		// Negative pages clamp to 0.
		if ( MapSelectIdx < 0 ) MapSelectIdx = 0;
		AdMgr.AdBanner();
		MenuCloudUI.In();

		CalcClrStage();
		stgselui.SetActive( true );
		if ( stgselui != null ) {	// instanceで呼んで呼んでるので絶対入る
			int clrstage = mClrStage;
			// MapSelがInitよりあとに生成されてることだろう
			for ( int i = 0 ; i < mStageMax ; i++ ) {
				// Splits the cleared count over maps: with mClrStage 8, map 0 gets 5, map 1 gets 3
				// and later maps go negative and clamp to 0.
				int tmpstage = clrstage;
				if ( tmpstage < 0 ) tmpstage = clrstage;
				// >> で0やマイナス値にならないように
				if ( tmpstage < 0 ) tmpstage = 0;
				if ( tmpstage > MapStageNumTbl[i] ) tmpstage = MapStageNumTbl[i];
				mapsc[i].SelectStage( tmpstage );
				clrstage -= MapStageNumTbl[i];
			}
			stgselui.animation["StageIN"].time = 0.0f;
			stgselui.animation.Play("StageIN");
			NullIn();

			if ( mapsc != null ) {
				for ( int i = 0 ; i < mStageMax ; i++ ) {
					ChangeMapNullSet( i );
					mapsc[i].ActiveBtn();			// null置き換え
					mapsc[i].SetStarUpdate();
				}
			}
		}

		// swipe
		mGesture.SetSwipeX( -(mMapEnableNum-1)*MapNullIntr , 0.0f , MapNullIntr , MapSelectIdx , mMapEnableNum );
		MapNullBaseX = (-MapNullIntr*MapSelectIdx);
		SetArrow();
		NullBasePos();
		SetSubtitle();
		mState = (int)EState.IN;
	}

	// マップのサムネイルのトランスフォームを取得
	private Transform _GetNullObject( int idx ) {
		// Turns a 0-based index into the 1-based child name, so 0 finds "null1".
		idx++;
		return Util.FindChild( stgselui.transform , "null" + idx );
	}

	// マップのサムネイルのポジションY取得
	// マップ毎ではなく表示はNum1になっている
	private float _GetNullPos( int idx ) {
		float pos = 0;
		idx++;
		Transform work = Util.FindChild( stgselui.transform , "null" + idx );
		pos = work.position.y;

		return pos;
	}
	private float _GetNullLocalPos( int idx ) {
		float pos = 0;
		idx++;
		Transform work = Util.FindChild( stgselui.transform , "null" + idx );
		pos = work.localPosition.y;

		return pos;
	}

	// マップセレクト__ - - - - - - - - - - - - - - - - -
	private void MapDisable() {
		for ( int i = 0 ; i < mStageMax ; i++ ) {
			mapsc[i].ScrollDisable();
		}
	}
	private void MapEnable() {
		for ( int i = 0 ; i < mStageMax ; i++ ) {
			mapsc[i].ScrollEnable();
		}
	}
	private void ChangeMapNullSet( int idx ) {
		mapsc[idx].LinkBtn();
	}

	// null__ - - - - - - - - - - - - - - - - -
	private void NullIn() {
		for ( int i = 0 ; i < mStageMax ; i++ ) {
			nullbase[i].animation["StageIN"].time = 0.0f;
			nullbase[i].animation.Play( "StageIN" );
		}
	}
	private void NullOut() {
		for ( int i = 0 ; i < mStageMax ; i++ ) {
			nullbase[i].animation["StageOUT"].time = 0.0f;
			nullbase[i].animation.Play( "StageOUT" );
		}
	}
	private void NullBasePos() {
		for ( int i = 0 ; i < mStageMax ; i++ ) {
			Vector3 pos = nullbase[i].transform.localPosition;
			// Anchor x is the scroll offset plus its fixed slot.
			pos.x = MapNullBaseX + MapNullPos[i];
			nullbase[i].transform.localPosition = pos;
		}
	}

	// スプライト切り替え__ - - - - - - - - - - - - - - - - -
	private void SetSubtitle() {
		if ( GameGlobal.Laungage == GameGlobal.JP ) {
			// Indexed by MapSelectIdx, so it must stay 0..4 for these five-entry tables.
			SubTitle.GetComponent<tk2dSprite>().SetSprite( subtitle_sprite_jp[MapSelectIdx] );
		}
		else {
			SubTitle.GetComponent<tk2dSprite>().SetSprite( subtitle_sprite[MapSelectIdx] );
		}
	}

	// ステージセレクトのアニメOUTステートを登録
	private void StageSelAnim( int mapno , int stage ) {
		// stage is 1-based; SelAnim receives it minus one.
		mapsc[mapno].SelAnim( stage-1 );
	}

	// 矢印描画制御
	private void SetArrow() {
		// The left arrow hides on the first page and the right arrow on the last enabled page; a
		// single enabled map hides both.
		if ( MapSelectIdx == 0 ) {
			if ( mMapEnableNum <= 1 ) {
				RArrowDraw( false );
			}
			else {
				RArrowDraw( true );
			}
			LArrowDraw( false );
		}
		else if ( MapSelectIdx >= (mMapEnableNum-1) ) {
			RArrowDraw( false );
			LArrowDraw( true );
		}
		else {
			RArrowDraw( true );
			LArrowDraw( true );
		}
	}
	// R Drawのみ
	private void RArrowDraw( bool flg ) {
		Rbtn.SetActive( flg );
	}
	// L Drawのみ
	private void LArrowDraw( bool flg ) {
		Lbtn.SetActive( flg );
	}

	//------------------
	// Original API
	//------------------
	private void CalcClrStage() {
		//-------------
		// Save情報から
		//-------------
		mClrStage = 0;	// はクリアしてない
		int i=1;
		// Scans from stage 1 for the first uncleared stage.
		for ( ; i < GameGlobal.AllStage ; i++ ) {
			if ( !GameGlobal.CheckClear( i ) ) {
				// クリアしてない次のステージをカウント0にする
				mClrStage = i;
				break;
			}
		}
		// 最終までクリアしている場合は最後のステージを入れてる
		mClrStage = i;

		//---------------------------
		// マップの有効数を算出
		//---------------------------
		// 次のマップの最初のマス
		int num = (mClrStage-1)/5;
		num++;
		if ( num >= 5 ) num = 5;
		mMapEnableNum = num;
	}
}

/*
 * Drives the title screen. Start finds the "Title" hierarchy, moves collider objects under its
 * four buttons with BtnUI indices, anchors elements to screen edges and plays the intro animation,
 * and then Update runs an integer state machine. State 1 waits for the intro, and state 2 polls
 * BtnUtil and dispatches clicks. States 10, 11 and 30 wait for the web view, the alert or the
 * share activity to finish before returning to 2, while 20 and 21 jump straight to stage select.
 * The static entry points go through the instance set in Awake, and ui_enabled and touchflg gate
 * input apart from mState.
 */
using UnityEngine;

public class TitleUI : MonoBehaviour
{
	/// <summary>
	/// Prefab instantiated by MakeMoreWebView; it must carry a MelletiaMoreWebView component.
	/// </summary>
	public GameObject			web_prefab;

	private GameObject			titleui;
	private Camera				UICam;
	private GameObject			startbtn,startbtn_on;
	private GameObject			upgradebtn,upgradebtn_on;
	private GameObject			morebtn,morebtn_on;
	private GameObject			optionbtn,optionbtn_on;
	private GameObject			melletia_logo;
	private GameObject			icon_ex;
	private GameObject			upgrade_loop;

	private BtnUtil				mBtnUtil;

	private int					touchidx;
	/// <summary>
	/// When true, state 2 stops polling buttons; it is set by Disable and after clicks that hand
	/// control to another screen.
	/// </summary>
	private bool				touchflg;

	/// <summary>
	/// When false, Update and LateUpdate return at once, freezing the state machine in whatever
	/// state it holds.
	/// </summary>
	private bool				ui_enabled;

	public static TitleUI		instance = null;

	private MelletiaMoreWebView	m_MoreView;
	
	/// <summary>
	/// 1 intro, 2 idle input, 10 web view open, 11 alert shown, 20 and 21 direct jump to stage
	/// select, 30 share activity.
	/// </summary>
	private int					mState;

	/// <summary>
	/// UI有効化
	/// </summary>
	public static void	Enable()
	{
		// Clears touchflg so state 2 polls buttons again, and refreshes the upgrade markers from
		// GameGlobal.IsItemBuy.
		instance.ui_enabled = true;
		instance.touchflg = false;
		instance.BtnUpgradeCheck();
	}

	/// <summary>
	/// UI無効化
	/// </summary>
	public static void	Disable()
	{
		// Sets touchflg as well, so input stays blocked in state 2 until Enable clears it.
		instance.ui_enabled = false;
		instance.touchflg = true;
		instance.BtnUpgradeCheck();
	}

	/// <summary>
	/// ボタンユーティリティを返す
	/// </summary>
	public static BtnUtil	GetBtnUtil()
	{
		return instance.mBtnUtil;
	}
	
	/// <summary>
	/// WebView自死対策
	/// </summary>
	public static void	WebViewClosed()
	{
		// Only asks the view to close; destroying it and returning to state 2 happen in Update
		// once isClose reports true.
		if ( instance.m_MoreView != null ) {
			instance.m_MoreView.Close();
		}
	}

	// Use this for initialization
	void Awake()
	{
		// Static calls throw NullReferenceException if made before any TitleUI has run Awake.
		instance = gameObject.GetComponent<TitleUI>();
		ui_enabled = true;
		touchflg = false;
	}
	
	void Start()
	{
		titleui = GameObject.Find("Title");
		// Without the "Title" object every other field stays unset, and Update and LateUpdate do
		// nothing because they check titleui.
		if ( titleui == null ) return;
		
		UICam = CameraMgr.GetCameraGameObject(CameraMgr.eCamID.UI).GetComponent<Camera>();
		
		icon_ex = Util.FindChild(titleui.transform,"icon_ex").gameObject;
		icon_ex.SetActive(false);
		upgrade_loop = Util.FindChild(titleui.transform,"btn_upgradeLoop").gameObject;
		upgrade_loop.SetActive(false);
		
		BtnUI	btnUi;
		Transform collider;
		
		startbtn = Util.FindChild(titleui.transform,"btn_start").gameObject;
		// Each collider is found under this component's object and moved to the origin of its
		// title button, so the BtnUI hit area follows the button; BtnIndex is the id BtnTouch,
		// SelectBtn and SelectOut switch on (start 1, upgrade 2, more 3, option 6).
		collider = Util.FindChild(transform,"start_colli");
		collider.parent = startbtn.transform;
		collider.localPosition = Vector3.zero;
		btnUi = collider.gameObject.AddComponent<BtnUI>();
		btnUi.BtnIndex = 1;
		btnUi.Depth = 1;
		startbtn_on = Util.FindChild(titleui.transform,"btn_startON").gameObject;
		// The highlight variant is anchored once here, while the plain start and upgrade buttons
		// are re-anchored every frame by LateUpdate during the intro.
		UIMgr.UIPosCnvRight(startbtn_on.transform);
		UIMgr.UIPosCnvBottom(startbtn_on.transform);

		upgradebtn = Util.FindChild(titleui.transform,"btn_upgrade").gameObject;
		collider = Util.FindChild(transform,"update_colli");
		collider.parent = upgradebtn.transform;
		collider.localPosition = Vector3.zero;
		btnUi = collider.gameObject.AddComponent<BtnUI>();
		btnUi.BtnIndex = 2;
		btnUi.Depth = 1;
		upgradebtn_on = Util.FindChild(titleui.transform,"btn_upgradeON").gameObject;
		UIMgr.UIPosCnvRight(upgradebtn_on.transform);
		UIMgr.UIPosCnvBottom(upgradebtn_on.transform);

		morebtn = Util.FindChild(titleui.transform,"btn_more").gameObject;
		collider = Util.FindChild(transform,"more_colli");
		collider.parent = morebtn.transform;
		collider.localPosition = Vector3.zero;
		btnUi = collider.gameObject.AddComponent<BtnUI>();
		btnUi.BtnIndex = 3;
		btnUi.Depth = 1;
		morebtn_on = Util.FindChild(titleui.transform,"btn_moreON").gameObject;
		UIMgr.UIPosCnvLeft(morebtn.transform);
		UIMgr.UIPosCnvBottom(morebtn.transform);
		UIMgr.UIPosCnvLeft(morebtn_on.transform);
		UIMgr.UIPosCnvBottom(morebtn_on.transform);
		
		optionbtn = Util.FindChild(titleui.transform,"btn_option").gameObject;
		collider = Util.FindChild(transform,"option_colli");
		collider.parent = optionbtn.transform;
		collider.localPosition = Vector3.zero;
		btnUi = collider.gameObject.AddComponent<BtnUI>();
		btnUi.BtnIndex = 6;
		btnUi.Depth = 1;
		optionbtn_on = Util.FindChild(titleui.transform,"btn_optionON").gameObject;
		UIMgr.UIPosCnvLeft(optionbtn.transform);
		UIMgr.UIPosCnvBottom(optionbtn.transform);
		UIMgr.UIPosCnvLeft(optionbtn_on.transform);
		UIMgr.UIPosCnvBottom(optionbtn_on.transform);
		
		melletia_logo = Util.FindChild(titleui.transform,"c").gameObject;
		UIMgr.UIPosCnvRight(melletia_logo.transform);
		UIMgr.UIPosCnvBottom(melletia_logo.transform);

		// The 1 passed here equals the Depth set on each BtnUI above.
		mBtnUtil = new BtnUtil(UICam,1);
		touchidx = -1;

		// Rewinds TitleIN before playing, so state 1 waits for a full intro.
		titleui.animation["TitleIN"].time = 0.0f;
		titleui.animation.Play("TitleIN");

		BtnUpgradeCheck();

		mState = 1;
		touchflg = false;
		
		// With a page already set, state 20 bypasses the intro wait and stage select opens on the
		// second Update.
		if ( GameGlobal.StageSelPage >= 0 ) {
			// チュートリアルスキップ
			mState = 20;
		}
	}
	
	void Update()
	{
		if ( !ui_enabled ) return;
		if ( titleui == null ) return;

		switch ( mState )
		{
		case 1:
			// Moves to state 2 once TitleIN has stopped, which enables input.
			if ( !titleui.animation.isPlaying ) {
				mState++;
			}
			break;

		case 2:
			// touchflg blocks polling without leaving state 2, so Enable can resume input without
			// a state change.
			if ( !touchflg ) {
				mBtnUtil.Update();
				BtnTouch();
			}
			break;
		
		case 10:
			// When the view reports closed, it is destroyed and the reference cleared, so a later
			// WebViewClosed does nothing.
			if ( m_MoreView.isClose ) {
				GameObject.Destroy(m_MoreView.gameObject);
				m_MoreView = null;
				mState = 2;
			}
			break;

		case 11:
			if ( AlertUI.IsClosed() ) {
				mState = 2;
			}
			break;

		case 20:
			// State 20 only spends one frame before 21 acts.
			mState++;
			break;
			
		case 21:
			// If the page is still 0 or above, stage select opens, touches are blocked and the
			// state returns to 1, which moves to 2 as soon as TitleIN is not playing; otherwise
			// the machine stays in 21.
			if ( GameGlobal.StageSelPage >= 0 ) {
				StageSelUI.In(GameGlobal.StageSelPage);
				touchflg = true;
				mState = 1;
			}
			break;

		case 30:
			if ( CustomActivity.ActivityFinish() ) {
				mState = 2;
			}
			break;
		}
	}
	
	void LateUpdate()
	{
		if ( !ui_enabled ) return;
		if ( titleui == null ) return;		

		// LateUpdate runs after Unity applies animations each frame, so re-anchoring here keeps
		// the start and upgrade buttons at the right and bottom edges while the intro animates
		// them; from state 2 on they keep their last placement.
		switch ( mState )
		{
		case 20:
		case 21:
		case 1:
			UIMgr.UIPosCnvRight(startbtn.transform);
			UIMgr.UIPosCnvRight(upgradebtn.transform);
			UIMgr.UIPosCnvBottom(startbtn.transform);
			UIMgr.UIPosCnvBottom(upgradebtn.transform);
			break;
		}
	}
	
	void BtnTouch()
	{
		// While a finger is inside or held on a button its highlight shows; otherwise the
		// highlight of the button first touched is cleared. Indices other than 1, 2, 3 and 6 go to
		// OptionUI.
		if ( mBtnUtil.TouchState() == BtnUtil.BTN_IN || mBtnUtil.TouchState() == BtnUtil.BTN_STC) {
			SelectBtn(mBtnUtil.TouchIndex());
		}
		else {
			SelectOut(mBtnUtil.TouchFirst());
		}
		
		if ( mBtnUtil.TouchState() == BtnUtil.BTN_CLICK ) {
			switch ( mBtnUtil.TouchIndex() )
			{
			case 1:// start
				SoundMgr.ComSEPlay(SoundID.COM_OK);
				OptionUI.Out();
				// On the first press chapter 0 starts directly, and FirstPlayFlg is set and saved
				// so later presses reach level or stage select. Hard mode opens LevelSelUI without
				// setting touchflg, so the title buttons keep responding.
				if ( !GameGlobal.FirstPlayFlg ) {
					GameGlobal.Chapter = 0;
					Sequence.StartStage();
					GameGlobal.FirstPlayFlg = true;
					BackUp.Save();
					touchflg = true;
				}
				else if ( GameGlobal.HardModePlay() ) {
					LevelSelUI.In();
				}
				else {
					StageSelUI.In(GameGlobal.StageSelPage);
					touchflg = true;
				}
				break;
			case 2:// upgrade
				SoundMgr.ComSEPlay(SoundID.COM_OK);
				// Marks the upgrade screen as entered from the title before opening it, then
				// closes the option panel and, in hard mode, level select.
				PowupMgr.SeqInfo = PowupMgr.SEQ_TITLE;
				UpgradeUI.In();
				OptionUI.Out();
				if ( GameGlobal.HardModePlay() ) {
					LevelSelUI.Out();
				}
				touchflg = true;
				break;
			case 3:// more
				// Without network an alert is shown and state 11 waits for it to close; with
				// network, MakeMoreWebView enters state 10.
				if ( !NetUtil.IsNetAvailable() ) {
					SoundMgr.ComSEPlay(SoundID.COM_CANCEL);
					AlertUI.On1(YbText.GetLang(YbText.neterror));
					mState = 11;
				}
				else {
					OptionUI.Out();
					SoundMgr.ComSEPlay(SoundID.COM_OK);
					MakeMoreWebView();
				}
				break;
			case 4:// music
				SoundMgr.ComSEPlay(SoundID.COM_OK);
				// Turning music off pauses the BGM, and turning it on restarts the title track;
				// the new flag is saved and mirrored on the option panel's checkbox.
				if ( GameGlobal.MusicPlay ) {
					SoundMgr.BGMPause();
					GameGlobal.MusicPlay = false;
				}
				else {
					GameGlobal.MusicPlay = true;
					SoundMgr.BGMPlay(SoundID.BGM_TITLE);
				}
				BackUp.Save();
				OptionUI.SetMusicCheck(GameGlobal.MusicPlay);
				break;
			case 5:// sound
				// The branch order keeps SoundPlay true at the moment ComSEPlay is called in both
				// cases.
				if ( GameGlobal.SoundPlay ) {
					SoundMgr.ComSEPlay(SoundID.COM_OK);
					GameGlobal.SoundPlay = false;
				}
				else {
					GameGlobal.SoundPlay = true;
					SoundMgr.ComSEPlay(SoundID.COM_OK);
				}
				BackUp.Save();
				OptionUI.SetSoundCheck(GameGlobal.SoundPlay);
				break;

			case 6:// option
				SoundMgr.ComSEPlay(SoundID.COM_OK);
				// Toggles the option panel open or shut.
				if ( OptionUI.IsExistence() ) {
					OptionUI.Out();
				}
				else {
					OptionUI.In();
				}
				break;
			case 7:// share
				SoundMgr.ComSEPlay(SoundID.COM_OK);
				// State 30 holds input until CustomActivity.ActivityFinish returns true.
				CustomActivity.SendActivityText(ShareText());
				mState = 30;
				break;
			}
		}
	}

	// ボタンアニメ
	void SelectBtn(int idx)
	{
		// Shows the "ON" highlight for the title's own buttons and passes other indices to
		// OptionUI.
		switch(idx)
		{
		case 1:
			startbtn_on.SetActive(true);
			break;
		case 2:
			upgradebtn_on.SetActive(true);
			break;
		case 3:
			morebtn_on.SetActive(true);
			break;
		case 6:
			optionbtn_on.SetActive(true);
			break;
		default:
			OptionUI.SelectBtn(idx);
			break;
		}
	}

	void SelectOut(int idx)
	{
		switch(idx)
		{
		case 1:
			startbtn_on.SetActive(false);
			break;
		case 2:
			upgradebtn_on.SetActive(false);
			break;
		case 3:
			morebtn_on.SetActive(false);
			break;
		case 6:
			optionbtn_on.SetActive(false);
			break;
		default:
			OptionUI.SelectOut(idx);
			break;
		}
	}
	
	void BtnUpgradeCheck()
	{
		// Both the "ex" icon and the looping upgrade marker follow IsItemBuy; this runs from
		// Start, Enable and Disable.
		icon_ex.SetActive(GameGlobal.IsItemBuy());
		upgrade_loop.SetActive(GameGlobal.IsItemBuy());
	}

///======================================
	// プロペWebView生成
	
	void	MakeMoreWebView()
	{
		GameObject	obj = Instantiate(web_prefab) as GameObject;
		m_MoreView = obj.GetComponent<MelletiaMoreWebView>();
		
		// Sized from the original screen dimensions before Create; state 10 then owns the view
		// until it reports closed.
		m_MoreView.SetScreenSize(GameGlobal.OrgScreenWidth, GameGlobal.OrgScreenHeight);
		m_MoreView.Create();
		mState = 10;
		
		WebUI.On();
	}

	private string ShareText()
	{
		string str = string.Empty;
		return str;
	}
}

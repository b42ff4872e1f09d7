/*
 * Shows one modal alert window that persists across scene loads, in three forms: OK only (On1), OK
 * plus cancel (On2), or no buttons (OnNoBtn). Each open resets the text, the visible buttons and
 * the depth. Update then runs an int state machine NONE → IN → TOUCH → OUT → NONE, sampling the
 * WindowIN and WindowOUT clips by hand. In TOUCH a BtnUtil created at depth 10 reports clicks on
 * the buttons tagged with BtnUI, and a click starts the out animation. Callers poll IsClosed until
 * it turns true and then read BtnSelect; at that point GameGlobal.ReStart and GameUI.UIEnable have
 * been called.
 */
using UnityEngine;

public class AlertUI : MonoBehaviour
{
	public GameObject alert_prefab = null;
	private enum EAlertState
	{
		NONE = 0,
		IN,
		TOUCH,
		OUT,
	};
	/// <summary>
	/// Set by the first Awake. OnNoBtn, ForceClose and ForceTop do nothing while it is null; the
	/// other static members need Awake to have run.
	/// </summary>
	private static AlertUI instance = null;
	
	private GameObject alert_ui = null;
	private GameObject btn_ok = null;
	private GameObject btn_cancel = null;
	private GameObject btn_okonly = null;
	private GameObject text_area = null;
	private Camera UICam;
	private BtnUtil mBtnUtil;
	
	/// <summary>
	/// Seconds into the current in or out clip. It is reset to 0 on open and on a click, or preset
	/// to the clip length to jump straight to the clip's end.
	/// </summary>
	private float mAnimTim;
	private int mState = 0;
	/// <summary>
	/// False from each open until the out animation has finished; IsClosed returns it.
	/// </summary>
	private bool mEndFlg = false;
	/// <summary>
	/// Value returned by BtnSelect: 0 after OK (button 1 or 3) or a forced close, 1 after cancel
	/// (button 2).
	/// </summary>
	private int mBtnIndex = 0;
	private float mUIDepth = 0;
	/// <summary>
	/// Depth tag given to every button's BtnUI and to mBtnUtil, so its raycast accepts only these
	/// buttons and ignores BtnUI objects with other depths, such as GameOverUI's 8.
	/// </summary>
	private int mDepth = 10;
	private float mDefaultDepth = -15.0f;
	/// <summary>
	/// True for the button-less form. TOUCH then skips input, so only ForceClose can end the alert.
	/// </summary>
	private bool mBtnNone = false;
	
	/// <summary>
	/// アラートON用の静的メソッド。
	/// </summary>
	/// <param name="text">Text.</param>
	public static void On1( string text ){
		instance._On1(text);
	}
	public static void On2( string text ){
		instance._On2(text);
	}
	
	public static void OnNoBtn( string text ){
		if( instance != null ){
			instance._OnNoBtn(text);
		}
	}
	public static void ForceClose()
	{
		if( instance != null ){
			instance._Close();
		}
	}
	public static void ForceTop(){
		if( instance != null ){
			// Moves the window from the default z of -15 to -16.5; the next open sets it back to
			// -15.
			instance.mUIDepth = -16.5f;
			instance.alert_ui.transform.localPosition = new Vector3( 0.0f , 0.0f , instance.mUIDepth );
		}
	}

	
	public static bool IsClosed(){
		return instance.mEndFlg;
	}
	public static int BtnSelect(){
		return instance.mBtnIndex;
	}

	public static void UpdateText( string text ){
		UIMgr.SetText( instance.text_area , text );
	}

	
	/** 初期処理 **/
	private void Awake(){
		if( instance == null ){
			// The first instance is kept across scene loads; any later copy destroys itself, so
			// only one alert exists.
			instance = this.gameObject.GetComponent<AlertUI>();
			DontDestroyOnLoad(this.gameObject);
		}else{
			GameObject.Destroy(this.gameObject);
		}
	}
	// Use this for initialization
	void Start ()
	{
		if( this.alert_prefab == null ){
			return;
		}
		// Builds the window once. The prefab copy starts inactive under this object, and each
		// button gets a trigger collider plus a BtnUI carrying its index and depth, which is how
		// BtnUtil's raycast identifies it.
		UICam = CameraMgr.GetCameraGameObject(CameraMgr.eCamID.UI).GetComponent<Camera>();
		
		alert_ui = GameObject.Instantiate( this.alert_prefab ) as GameObject;
		alert_ui.SetActive(false);
		alert_ui.transform.parent = transform;
		alert_ui.transform.localPosition = new Vector3(0.0f, 0.0f, mUIDepth );
		
		// YESボタン処理
		btn_ok = Util.FindChild( alert_ui.transform , "btn02" ).gameObject;
		BtnUI tBtn;
		BoxCollider cbox = btn_ok.gameObject.AddComponent<BoxCollider>();
		cbox.isTrigger = true;
		cbox.size = new Vector3( 1.5f , 0.35f , 0.5f );
		tBtn = btn_ok.gameObject.AddComponent<BtnUI>();
		// Index 1 is the OK of the two-button form, 2 (btn01) is its cancel, and 3 (btn03) is the
		// single OK. BtnTouch maps these indices to BtnSelect results.
		tBtn.BtnIndex = 1;
		tBtn.Depth = mDepth;
		tk2dSprite sprite = Util.FindChild( btn_ok.transform , "text_OK" ).gameObject.GetComponent<tk2dSprite>();
		sprite.SetSprite( "WindowOK" );
		// NOボタン処理
		btn_cancel = Util.FindChild( alert_ui.transform , "btn01" ).gameObject;
		cbox = btn_cancel.gameObject.AddComponent<BoxCollider>();
		cbox.isTrigger = true;
		cbox.size = new Vector3( 1.5f , 0.35f , 0.5f );
		tBtn = btn_cancel.gameObject.AddComponent<BtnUI>();
		tBtn.BtnIndex = 2;
		tBtn.Depth = mDepth;
		sprite = Util.FindChild( btn_cancel.transform , "text_OK" ).gameObject.GetComponent<tk2dSprite>();
		sprite.SetSprite( "WindowCANCEL" );

		// OKボタン処理
		btn_okonly = Util.FindChild( alert_ui.transform , "btn03" ).gameObject;
		cbox = btn_okonly.gameObject.AddComponent<BoxCollider>();
		cbox.isTrigger = true;
		cbox.size = new Vector3( 1.5f , 0.35f , 0.5f );
		tBtn = btn_okonly.gameObject.AddComponent<BtnUI>();
		tBtn.BtnIndex = 3;
		tBtn.Depth = mDepth;

		text_area = Util.FindChild( alert_ui.transform , "text" ).gameObject;
		text_area.GetComponent<tk2dTextMesh>().maxChars = 100;

		// mBtnUtil is created only here, so the On methods need Start to have run with a prefab
		// assigned.
		mBtnUtil = new BtnUtil( UICam , mDepth );

		mState = (int)EAlertState.NONE;
		return;
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch( mState ){
		case (int)EAlertState.NONE:
			break;
		case (int)EAlertState.IN:
			if( InAnim() )
			{
				mState = (int)EAlertState.TOUCH;
			}
			break;
		case (int)EAlertState.TOUCH:
			if( !mBtnNone )
			{
				mBtnUtil.Update();
				BtnTouch();
			}
			break;
		case (int)EAlertState.OUT:
			if( OutAnim() )
			{
				mEndFlg = true;
				GameGlobal.ReStart();
				GameUI.UIEnable();
				mState = (int)EAlertState.NONE;
			}
			break;
		}
	}
	
	private bool InAnim()
	{
		bool end_flg = false;
		// Adds the frame time and clamps it to the clip length. For example, with a 0.5 s clip and
		// 0.2 s frames, mAnimTim goes 0.2, 0.4, then 0.6, which is clamped to 0.5, and the third
		// call returns true.
		mAnimTim += SubTime.deltaTime( SubTime.NO_PAUSE );
		if( mAnimTim >= alert_ui.animation["WindowIN"].length )
		{
			mAnimTim = alert_ui.animation["WindowIN"].length;
			end_flg = true;
		}
		alert_ui.animation["WindowIN"].time = mAnimTim;
		alert_ui.animation.Sample();
		return end_flg;
	}
	private bool OutAnim()
	{
		bool end_flg = false;
		mAnimTim += SubTime.deltaTime( SubTime.NO_PAUSE );
		if( mAnimTim >= alert_ui.animation["WindowOUT"].length )
		{
			mAnimTim = alert_ui.animation["WindowOUT"].length;
			end_flg = true;
		}
		alert_ui.animation["WindowOUT"].time = mAnimTim;
		alert_ui.animation.Sample();
		return end_flg;
	}
	
	private void BtnTouch()
	{
		// The click state lasts a single BtnUtil Update. TouchIndex is -1 when the release was off
		// the pressed button; -1 matches no case, so that click is ignored.
		if( mBtnUtil.TouchState() == BtnUtil.BTN_CLICK )	// タッチ確定
		{
			switch( mBtnUtil.TouchIndex() )
			{
			case 1:
				SoundMgr.ComSEPlay( SoundID.COM_OK );
				alert_ui.animation.Play("WindowOUT");
				mAnimTim = 0.0f;
				mBtnIndex = 0;
				mState = (int)EAlertState.OUT;
				break;
				
			case 2:
				SoundMgr.ComSEPlay( SoundID.COM_CANCEL );
				alert_ui.animation.Play("WindowOUT");
				mAnimTim = 0.0f;
				mBtnIndex = 1;
				mState = (int)EAlertState.OUT;
				break;
				
			case 3:
				SoundMgr.ComSEPlay( SoundID.COM_OK );
				alert_ui.animation.Play("WindowOUT");
				mAnimTim = 0.0f;
				mBtnIndex = 0;
				mState = (int)EAlertState.OUT;
				break;
			}
		}
	}
	
	private void _On2(string text)
	{
		
		// The camera is fetched again on every open, because this object survives scene loads, and
		// it is handed to mBtnUtil for its raycasts.
		UICam = CameraMgr.GetCameraGameObject(CameraMgr.eCamID.UI).GetComponent<Camera>();
		mBtnUtil.SetUICamera( UICam );
		mUIDepth = mDefaultDepth;
		alert_ui.transform.localPosition = new Vector3( 0.0f , 0.0f , mUIDepth );
	
		mEndFlg = false;
		// UIをセット
		alert_ui.SetActive(true);
		btn_ok.SetActive(true);
		btn_cancel.SetActive(true);
		btn_okonly.SetActive(false);
		// Unlike On1 and OnNoBtn, this passes the text length to SetText as a third argument.
		UIMgr.SetText( text_area , text , text.Length );
		mBtnNone = false;
		mAnimTim = 0.0f;
		alert_ui.animation.Play("WindowIN");
		mState = (int)EAlertState.IN;
		return;
	}
	private void _On1(string text)
	{
		
		UICam = CameraMgr.GetCameraGameObject(CameraMgr.eCamID.UI).GetComponent<Camera>();
		mBtnUtil.SetUICamera( UICam );
		mUIDepth = mDefaultDepth;
		alert_ui.transform.localPosition = new Vector3( 0.0f , 0.0f , mUIDepth );

		mEndFlg = false;
		// UIをセット
		alert_ui.SetActive(true);
		btn_ok.SetActive(false);
		btn_cancel.SetActive(false);
		btn_okonly.SetActive(true);
		UIMgr.SetText( text_area , text );
		mBtnNone = false;
		mAnimTim = 0.0f;
		alert_ui.animation.Play("WindowIN");
		mState = (int)EAlertState.IN;
		return;
	}
	private void _OnNoBtn( string text )
	{
		UICam = CameraMgr.GetCameraGameObject(CameraMgr.eCamID.UI).GetComponent<Camera>();
		mBtnUtil.SetUICamera( UICam );
		mUIDepth = mDefaultDepth;
		alert_ui.transform.localPosition = new Vector3( 0.0f , 0.0f , mUIDepth );

		mEndFlg = false;
		alert_ui.SetActive(true);
		btn_ok.SetActive(false);
		btn_cancel.SetActive(false);
		btn_okonly.SetActive(false);
		UIMgr.SetText( text_area , text );
		// Jumps WindowIN to its end and samples it, so the window appears at once. The next InAnim
		// call returns true immediately and moves the state to TOUCH, where mBtnNone blocks input.
		mAnimTim = alert_ui.animation["WindowIN"].length;
		alert_ui.animation["WindowIN"].time = alert_ui.animation["WindowIN"].length;
		alert_ui.animation.Play("WindowIN");
		alert_ui.animation.Sample();
		mBtnNone = true;
		mState = (int)EAlertState.IN;

	}
	

	/***********************************
	 * 	アラートを強制で閉じる
	 ***********************************/
	private void _Close()
	{
		// Poses the window at the end of WindowOUT and presets mAnimTim to that length. The next
		// Update therefore finishes OUT at once, setting mEndFlg with BtnSelect reading 0.
		alert_ui.animation["WindowOUT"].time = alert_ui.animation["WindowOUT"].length;
		alert_ui.animation.Play("WindowOUT");
		alert_ui.animation.Sample();
		mAnimTim = alert_ui.animation["WindowOUT"].length;
		mBtnIndex = 0;
		mState = (int)EAlertState.OUT;
	}
	
}

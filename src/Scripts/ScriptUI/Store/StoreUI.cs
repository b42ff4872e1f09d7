/*
 * Runs the store screen as a state machine in Update. StoreUIMgr.On calls AutoRun, and the next
 * Update then calls _In, which plays "ShopIN" and enters SEL once the clip ends. SEL polls
 * touches: back is index 1 and items are 10 to 14. These branch to purchase, restore, reward-ad or
 * exit states, each waiting on StoreMgr, AdMgr or AlertUI before returning to SEL. Exit plays
 * "ShopOUT" and re-enables the upgrade or stage select screen chosen by m_InType. Coin changes go
 * into GameGlobal.Koban, are pushed to both screens and saved with BackUp.Save.
 */
using UnityEngine;

public class StoreUI : MonoBehaviour {

	public GameObject store_prefab;

	private GameObject storeui;
	
	private Camera UICam;
	
	private GameObject backbtn;
	private GameObject backbtn_colli;


	private BtnUtil mBtnUtil;
	
	/// <summary>
	/// Holds an EState value as int; it stays 0, which is NONE, until _In runs, so before that the
	/// switch does nothing.
	/// </summary>
	private int mState;
	private int mRestoreState;


	private StoreListCtl mListCtl;


	private int mPurchaseIdx;

	public static StoreUI instance = null;

	public static void In() {
		instance._In();
	}

	private bool m_Autorun;
	private int m_InType;

	/// <summary>
	/// Set when back is pressed while a reward is pending, so the flow closes the store after the
	/// reward alerts instead of returning to SEL; _In clears it.
	/// </summary>
	private bool m_RewordBack;

	/// <summary>
	/// The open happens on the next Update. Start reads m_InType to choose the back button, so the
	/// value given here affects that choice only if it is set before Start runs.
	/// </summary>
	public static void AutoRun(int inui) {
		instance.m_Autorun = true;
		instance.m_InType = inui;
	}

	public static Transform GetNullObject(int idx) {
		return instance._GetNullObject(idx);
	}

	public static void BtnCancel() {
		instance.mBtnUtil.Cancel();
	}

	public static bool IsSelect() {
		if(instance.mState == (int)EState.SEL) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Creates the store prefab hidden and registers delegateRestore as StoreMgr's restore
	/// callback.
	/// </summary>
	void Awake() {
		instance = gameObject.GetComponent<StoreUI>();
		storeui = Instantiate(store_prefab) as GameObject;
		storeui.SetActive(false);
		StoreMgr.SetRestoreCB(delegateRestore);
		m_Autorun = false;
	}

	// Use this for initialization
	void Start () {
		UICam = CameraMgr.GetCameraGameObject(CameraMgr.eCamID.UI).GetComponent<Camera>();
		Transform t = Util.FindChild(transform,"StoreListCtl");
		mListCtl = t.gameObject.GetComponent<StoreListCtl>();
		mListCtl.SetNull(Util.FindChild(storeui.transform, "nullSet").gameObject);
        // Type 0 borrows the upgrade screen's back button and type 1 the stage select one; any
        // other value leaves backbtn null for the reparenting below.
        switch(m_InType) {
		case 0:		// upgrade
			backbtn = UpgradeUI.BackBtnObject();
            break;
		case 1:		// stage select
			backbtn = StageSelUI.BackBtnObject();
            break;
		}
		t = Util.FindChild(transform, "back_colli");
		t.parent = backbtn.transform;
		t.localPosition = Vector3.zero;
		BtnUI b = t.gameObject.AddComponent<BtnUI>();
		b.BtnIndex = 1;
		b.Depth = 6;
		backbtn_colli = t.gameObject;
		// Depth 6 is the same Depth given to the back collider here and to every item collider in
		// StoreListCtl.
		mBtnUtil = new BtnUtil(UICam, 6);
		mBtnUtil.SetTouchArea(-1.0f, 1.0f, -0.5f, 1.0f);
		mBtnUtil.TouchAreaIndex(10, 100);
		m_RewordBack = false;
		mState = 0;
	}


	// Update is called once per frame
	void Update () {
		if(storeui==null) {
			return;
		}
		// The AutoRun request is handled here rather than in AutoRun itself, and only once storeui
		// exists.
		if(m_Autorun) {
			_In();
			m_Autorun = false;
		}
		switch(mState) {
		case (int)EState.IN:
			if(!storeui.animation.isPlaying) {
				mState = (int)EState.SEL;
			}
			break;
		case (int)EState.SEL:		// なんかボタンをタッチしてくるまで待つぞ
			// If a reward point is pending, SEL shows a waiting alert with no buttons, requests
			// the reward and moves to CHECK_FREECOIN instead of polling touches.
			if(AdMgr.IsRewordPointCheck()) {
				AlertUI.OnNoBtn(YbText.GetLang(YbText.reword_getwait));
				AdMgr.GetRewordRequest(3);
				mState = (int)EState.CHECK_FREECOIN;
			}
			else {
				mBtnUtil.Update();
				BtnTouch();
			}
			break;
		case (int)EState.OUT:		// アニメーションが終わるのを待つぞ
			if(!storeui.animation.isPlaying) {
				StoreBack();
				mState = (int)EState.NONE;
			}
			break;
		case (int)EState.ERROR:		// アラートが終わるのを待つぞ
			if(AlertUI.IsClosed()) {
				mState = (int)EState.SEL;
			}
			break;
		case (int)EState.PURCHASE:	// 購入操作が終わるのを待つぞ
			// After StoreMgr is no longer busy: PURCHASED credits the item and returns to SEL;
			// FAILED shows an alert and waits in ALERTWAIT; PURCHASING keeps the state, so the
			// check repeats next frame.
			if(!StoreMgr.IsPurchase()) {
				switch(StoreMgr.Purchase()) {
				case StoreMgr.PURCHASING:
					break;
				case StoreMgr.PURCHASED:
					Purchase();
					mState = (int)EState.SEL;
					break;
				case StoreMgr.FAILED:
					AlertUI.On1(YbText.GetLang(YbText.StoreFailed));
					mState = (int)EState.ALERTWAIT;
					break;
				}
			}
			break;
		case (int)EState.RESTORE:	// リストア操作が終わるのを待つ
			if(RestoreExe()) {
				mState = (int)EState.SEL;
			}
			break;
		// Entered only when the reward ad's close sequence is active; once the ad closes, BGM
		// restarts and the flow joins CHECK_FREECOIN.
		case (int)EState.FREEREWORD:
			if(AdMgr.IsRewordClose()) {
				AlertUI.OnNoBtn(YbText.GetLang(YbText.reword_getwait));
				SoundMgr.BGMPlay(0);
				mState = (int)EState.CHECK_FREECOIN;
			}
			break;
		case (int)EState.CHECK_FREECOIN:
			if(AdMgr.IsRewordPoint()) {
				AlertUI.ForceClose();
				mState = (int)EState.TIPSCLOSE_WAIT;
			}
			break;
		// After the waiting alert closes, the reward flag is cleared. A nonzero reward that was
		// obtained is added to Koban, so 500 plus a reward of 100 gives 600; both screens show it
		// and an alert announces it. Otherwise the store closes if back was pressed, or returns to
		// SEL. The save runs in every branch.
		case (int)EState.TIPSCLOSE_WAIT:
			if(AlertUI.IsClosed()) {
				GameGlobal.RewordPoint = false;
				int koban = AdMgr.GetRewordPoints();
				if(AdMgr.IsRewordPointGet() && koban !=0) {
					SoundMgr.SEPlay(SoundID.SE_GETCOIN);
					GameGlobal.Koban += koban;
					StageSelUI.SetKoban(GameGlobal.Koban);
					UpgradeUI.SetKoban(GameGlobal.Koban);
					string text = string.Format(YbText.GetLang(YbText.reword_coin),koban);
					AlertUI.On1(text);
					mState = (int)EState.ALERTWAIT;
				}
				else if(m_RewordBack) {	// アラート後に戻る関連
					AdMgr.RewordClr();
					_Out();
				}
				else {
					mState = (int)EState.SEL;
				}
				BackUp.Save();
			}
			break;
		case (int)EState.ALERTWAIT:
			if(AlertUI.IsClosed()) {
				if(m_RewordBack) {
					AdMgr.RewordClr();
					_Out();
				}
				else {
					mState = (int)EState.SEL;
				}
			}
			break;
		}
	}

	/// <summary>
	/// Reattaches the back collider, which _Out moved under this object, to the borrowed back
	/// button. It plays ShopIN from time 0 and activates the list buttons.
	/// </summary>
	private void _In()
	{
		if(storeui!=null) {
			storeui.SetActive(true);
			storeui.animation["ShopIN"].time = 0.0f;
			storeui.animation.Play("ShopIN");
			mListCtl.ActiveBtn();
		}
		if(backbtn_colli!=null) {
			backbtn_colli.transform.parent = backbtn.transform;
			backbtn_colli.SetActive(true);
		}
		m_RewordBack = false;
		mState = (int)EState.IN;
	}

	/// <summary>
	/// Moves the back collider off the borrowed button and hides it, then plays ShopOUT; the OUT
	/// state calls StoreBack once the clip ends.
	/// </summary>
	private void _Out() {
		backbtn_colli.transform.parent = transform;	// 一応案っとく
		backbtn_colli.SetActive(false);
		storeui.animation.Play("ShopOUT");
		mState = (int)EState.OUT;
	}

	private void BtnTouch()
	{
		// While back is held, both screens' back buttons are highlighted; an item held at index 10
		// or more is highlighted through the list. When the touch is no longer in, TouchFirst
		// names the control to unhighlight.
		if(mBtnUtil.TouchState() == BtnUtil.BTN_IN || mBtnUtil.TouchState() == BtnUtil.BTN_STC) {
			if(mBtnUtil.TouchIndex()==1) {
				UpgradeUI.BackBtnOn(true);
				StageSelUI.BackBtnOn(true);
			}
			else if(mBtnUtil.TouchIndex()>=10) {
				mListCtl.BtnSelect(mBtnUtil.TouchIndex());
			}
		}
		else if (mBtnUtil.TouchFirst()==1) {
			UpgradeUI.BackBtnOn(false);
			StageSelUI.BackBtnOn(false);
		}
		else if(mBtnUtil.TouchFirst()>=10) {
			mListCtl.BtnSelOut(mBtnUtil.TouchFirst());
		}

		if(mBtnUtil.TouchState() == BtnUtil.BTN_CLICK) {
			switch(mBtnUtil.TouchIndex()) {
			case 1:		// back
				// With a reward pending and its close sequence inactive, back requests the reward
				// first and waits; otherwise reward state is cleared and the store closes.
				if(GameGlobal.RewordPoint && AdMgr.IsRewordCloseSeq() == false) {
					AdMgr.GetRewordRequest(3);
					m_RewordBack = true;
					SoundMgr.ComSEPlay(SoundID.COM_CANCEL);
					AlertUI.OnNoBtn(YbText.GetLang(YbText.reword_getwait));
					mState = (int)EState.CHECK_FREECOIN;
				}
				else {
					AdMgr.RewordClr();
					SoundMgr.ComSEPlay(SoundID.COM_CANCEL);
					_Out();
				}
				break;
			// Every paid item first checks the network, and without it an alert shows and ERROR
			// waits for it to close; mPurchaseIdx records which item Purchase credits when
			// StoreMgr reports PURCHASED.
			case 10:	// Remove Ads
				if(!NetUtil.IsNetAvailable()) {
					SoundMgr.ComSEPlay(SoundID.COM_CANCEL);
					AlertUI.On1(YbText.GetLang(YbText.neterror));
					mState = (int)EState.ERROR;
				}
				else {
					AdMgr.RewordClr();
					SoundMgr.ComSEPlay(SoundID.COM_OK);
					mPurchaseIdx = StoreMgr.AD_PURCHASE;
					StoreMgr.Buy(StoreMgr.AD_PURCHASE);
					mState = (int)EState.PURCHASE;
				}
				break;
			case 11:
				if(!NetUtil.IsNetAvailable()) {
					SoundMgr.ComSEPlay(SoundID.COM_CANCEL);
					AlertUI.On1(YbText.GetLang(YbText.neterror));
					mState = (int)EState.ERROR;
				}
				else {
					AdMgr.RewordClr();
					SoundMgr.ComSEPlay(SoundID.COM_OK);
					mPurchaseIdx = StoreMgr.COIN_GIFT1;
					StoreMgr.Buy(StoreMgr.COIN_GIFT1);
					mState = (int)EState.PURCHASE;
				}
				break;
			case 12:
				if(!NetUtil.IsNetAvailable()) {
					SoundMgr.ComSEPlay(SoundID.COM_CANCEL);
					AlertUI.On1(YbText.GetLang(YbText.neterror));
					mState = (int)EState.ERROR;
				}
				else {
					AdMgr.RewordClr();
					SoundMgr.ComSEPlay(SoundID.COM_OK);
					mPurchaseIdx = StoreMgr.COIN_GIFT2;
					StoreMgr.Buy(StoreMgr.COIN_GIFT2);
					mState = (int)EState.PURCHASE;
				}
				break;
			// Restored items are credited through delegateRestore, while the RESTORE state waits
			// for RestoreExe to report the end.
			case 13:
				if(!NetUtil.IsNetAvailable()) {
					SoundMgr.ComSEPlay(SoundID.COM_CANCEL);
					AlertUI.On1(YbText.GetLang(YbText.neterror));
					mState = (int)EState.ERROR;
				}
				else {
					AdMgr.RewordClr();
					SoundMgr.ComSEPlay(SoundID.COM_OK);
					StoreMgr.Restore();
					mRestoreState = 0;
					mState = (int)EState.RESTORE;
				}
				break;
			// RewordPoint is set and saved before the ad is shown. FREEREWORD is entered only if
			// the close sequence is active; otherwise the state stays SEL.
			case 14:
				if(!NetUtil.IsNetAvailable()) {
					SoundMgr.ComSEPlay(SoundID.COM_CANCEL);
					AlertUI.On1(YbText.GetLang(YbText.neterror));
					mState = (int)EState.ERROR;
				}
				else {
					GameGlobal.RewordPoint = true;
					BackUp.Save();
					SoundMgr.ComSEPlay(SoundID.COM_OK);
					if(AdMgr.IsRewordCloseSeq() == true) {
						SoundMgr.BGMPause();
						mState = (int)EState.FREEREWORD;
					}
					AdMgr.RewordAd();
				}
				break;
			}
		}
	}

	/// <summary>
	/// Credits the bought item: ad removal, or 10000 or 60000 Koban, so 2500 plus COIN_GIFT2 gives
	/// 62500. It then refreshes the list, pushes the total to both screens and saves.
	/// </summary>
	private void Purchase()
	{
		if(mPurchaseIdx == StoreMgr.AD_PURCHASE) {
			SoundMgr.ComSEPlay(SoundID.COM_OK);
			GameGlobal.SetAdPurchase(true);
			AdMgr.AdDelete();
		}
		else if(mPurchaseIdx == StoreMgr.COIN_GIFT1) {
			SoundMgr.SEPlay(SoundID.SE_GETCOIN);
            GameGlobal.Koban += 10000;
		}
		else if(mPurchaseIdx == StoreMgr.COIN_GIFT2) {
			SoundMgr.SEPlay(SoundID.SE_GETCOIN);
			GameGlobal.Koban += 60000;
		}
		mListCtl.AllItemInfoUpdate();
		StageSelUI.SetKoban(GameGlobal.Koban);
		UpgradeUI.SetKoban(GameGlobal.Koban);
		BackUp.Save();
	}

	/// <summary>
	/// Slots are named from 1, so index 0 finds "null1".
	/// </summary>
	private Transform _GetNullObject(int idx) {
		idx ++;
		return Util.FindChild(storeui.transform, "null" + idx);
	}

	/// <summary>
	/// Hands selection back to the screen that opened the store; any type other than 0 or 1
	/// re-enables neither.
	/// </summary>
	private void StoreBack()
	{
		switch(m_InType) {
		case 0:		// upgrade
			UpgradeUI.SelectEnable();
			break;
		case 1:		// stage select
			StageSelUI.SelectEnable();
			break;
		}
	}

	/// <summary>
	/// Credits a restored item the same way Purchase does, but keyed by item.id instead of
	/// mPurchaseIdx.
	/// </summary>
	private void delegateRestore(StoreMgr.CItemInfo item) {
		if(item.id == StoreMgr.AD_PURCHASE) {
			SoundMgr.ComSEPlay(SoundID.COM_OK);
			GameGlobal.SetAdPurchase(true);
			AdMgr.AdDelete();
		}
		else if(item.id == StoreMgr.COIN_GIFT1) {
			SoundMgr.SEPlay(SoundID.SE_GETCOIN);
            GameGlobal.Koban += 10000;
		}
		else if(item.id == StoreMgr.COIN_GIFT2) {
			SoundMgr.SEPlay(SoundID.SE_GETCOIN);
			GameGlobal.Koban += 60000;
		}
		mListCtl.AllItemInfoUpdate();
		StageSelUI.SetKoban(GameGlobal.Koban);
		UpgradeUI.SetKoban(GameGlobal.Koban);
		BackUp.Save();
	}

	/// <summary>
	/// Returns true only when StoreMgr is idle and reports RESTORE_END; any other result keeps the
	/// RESTORE state waiting.
	/// </summary>
	bool RestoreExe() {
		bool ret=false;
		switch(mRestoreState) {
		case 0:
			if(!StoreMgr.IsPurchase()) {
				if(StoreMgr.Purchase() == StoreMgr.RESTORE_END) {
					ret = true;
				}
			}
			break;
		}
		return ret;
	}

	enum EState {
		NONE,
		IN,
		SEL,
		OUT,
		ERROR,
		PURCHASE,
		RESTORE,
		FREEREWORD,
		CHECK_FREECOIN,
		TIPSCLOSE_WAIT,
		ALERTWAIT,
	};
}

/*
 * Runs the upgrade shop screen. Start builds the hidden panel, a back button (index 1) and a coin
 * box that also opens the store (index 2) with a 9-digit ZeniUI. It also links UpgradeListCtl,
 * whose rows use indices 10 and up at the same depth. In shows the panel and sets mSel. While mSel
 * is set, Update feeds BtnUtil into BtnTouch, which highlights on press and acts on release: back
 * closes to Game Over or the title, as PowupMgr.SeqInfo says; the coin box opens the store or an
 * offline alert; a row buys a level. mSel is cleared for the store and the alert, and comes back
 * through SelectEnable or when the alert closes.
 */
using UnityEngine;

/// <summary>
/// パワーアップ画面
/// 閉じたら呼び出し元 (PowupMgr.SeqInfo) に戻る
/// 行を選ぶと小判で次のレベルを買う
/// </summary>
public class UpgradeUI : MonoBehaviour
{
	public GameObject upgrade_prefab = null;

	private static UpgradeUI instance = null;

	private GameObject upgrade_ui = null;
	private Camera UICam;
	private BtnUtil mBtnUtil;
	private bool mSel = false;
	/// <summary>
	/// Set when the offline alert is shown; Update watches AlertUI.IsClosed to give input back.
	/// </summary>
	private bool mNoShop = false;		// ネット接続なしのアラート待ち
	/// <summary>
	/// Must equal the depth UpgradeListCtl gives its rows, or BtnUtil will not report them.
	/// </summary>
	private int mDepth = 3;				// UpgradeListCtl の行と同じ

	private GameObject backbtn;
	private GameObject backbtn_ON;
	private UpgradeListCtl mListCtl;
	private ZeniUI zeni_ui;
	/// <summary>
	/// Indexed by digit value, so entry n is the sprite drawn for the digit n.
	/// </summary>
	private string[] koban_sprite = {
		"Text_Zeni0" , "Text_Zeni1" , "Text_Zeni2" , "Text_Zeni3" , "Text_Zeni4" ,
		"Text_Zeni5" , "Text_Zeni6" , "Text_Zeni7" , "Text_Zeni8" , "Text_Zeni9" ,
	};

	/// <summary>
	/// パワーアップ画面を開く
	/// </summary>
	public static void In()
	{
		instance._In();
	}

	public static GameObject BackBtnObject() { return instance.backbtn; }

	public static void BackBtnOn( bool flg )
	{
		if( instance != null ){
			instance.backbtn_ON.SetActive( flg );
		}
	}

	public static void SetKoban( long koban )
	{
		if( instance != null ){
			instance.zeni_ui.SetZeni( koban );
		}
	}

	/// <summary>
	/// ストアから戻った
	/// </summary>
	public static void SelectEnable()
	{
		// Turns back on the collider that the store branch of BtnTouch disabled.
		instance.backbtn.collider.enabled = true;
		instance.mListCtl.ActiveBtnListKeep();
		instance.mListCtl.AllSkillInfoUpdate();
		instance.mSel = true;
	}

	public static void BtnCancel() { instance.mBtnUtil.Cancel(); }

	public static Transform GetNullObject( int idx )
	{
		// Child names count from 1, so idx 0 finds "null1".
		return Util.FindChild( instance.upgrade_ui.transform , "null" + (idx+1) );
	}

	public static Transform GetMidashiObject( int idx )
	{
		return Util.FindChild( instance.upgrade_ui.transform , "midashi" + (idx+1) );
	}

	private void Awake()
	{
		instance = this.gameObject.GetComponent<UpgradeUI>();
	}
	void Start ()
	{
		UICam = CameraMgr.GetCameraGameObject(CameraMgr.eCamID.UI).GetComponent<Camera>();

		upgrade_ui = GameObject.Instantiate( this.upgrade_prefab ) as GameObject;
		upgrade_ui.SetActive(false);
		upgrade_ui.transform.parent = transform;

		// 戻るボタン
		backbtn = Util.FindChild( upgrade_ui.transform , "btn_back" ).gameObject;
		BoxCollider cbox = backbtn.AddComponent<BoxCollider>();
		cbox.isTrigger = true;
		cbox.size = new Vector3( 0.5f , 0.3f , 0.5f );
		BtnUI tBtn = backbtn.AddComponent<BtnUI>();
		tBtn.BtnIndex = 1;
		tBtn.Depth = mDepth;
		backbtn_ON = Util.FindChild( upgrade_ui.transform , "btn_backON" ).gameObject;
		backbtn_ON.SetActive( false );

		// 小判 (ストア)
		GameObject zenibox = Util.FindChild( upgrade_ui.transform , "zeni" ).gameObject;
		cbox = zenibox.AddComponent<BoxCollider>();
		cbox.isTrigger = true;
		cbox.size = new Vector3( 0.8f , 0.3f , 0.5f );
		tBtn = zenibox.AddComponent<BtnUI>();
		tBtn.BtnIndex = 2;
		tBtn.Depth = mDepth;
		zeni_ui = zenibox.AddComponent<ZeniUI>();
		// SetKeta must come before SetZeniObject, which sizes the digit array from it.
		zeni_ui.SetKeta( 9 );
		zeni_ui.SetSpriteNameTbl( koban_sprite );
		// With 9 digits this finds children num_00 to num_08, ones place first.
		zeni_ui.SetZeniObject( zenibox , GameGlobal.Koban , "num_{0:00}" );

		// Searched under this component's own transform, not under the instantiated panel.
		mListCtl = Util.FindChild( transform , "UpgradeListCtl" ).GetComponent<UpgradeListCtl>();
		mListCtl.SetNull( Util.FindChild( upgrade_ui.transform , "nullSet" ).gameObject );
		mBtnUtil = new BtnUtil( UICam , mDepth );
	}

	void Update ()
	{
		// Input stays off until the offline alert has been dismissed, then the list and the
		// buttons take touches again.
		if( mNoShop && AlertUI.IsClosed() ){
			mNoShop = false;
			mListCtl.ActiveBtnListKeep();
			mSel = true;
		}
		if( !mSel ){
			return;
		}
		mBtnUtil.Update();
		BtnTouch();
	}

	private void _In()
	{
		upgrade_ui.SetActive(true);
		mListCtl.ActiveBtn();
		mListCtl.AllSkillInfoUpdate();
		// Jumps the counter to the saved total without counting, since the value may have changed
		// while the screen was closed.
		zeni_ui.SetZeniFource( GameGlobal.Koban );
		mSel = true;
	}

	private void Out()
	{
		// Scrolling is stopped before hiding, and mSel is cleared, so no input reaches the closed
		// screen.
		mListCtl.ScrollDisable();
		upgrade_ui.SetActive(false);
		mSel = false;
		if( PowupMgr.SeqInfo == PowupMgr.SEQ_GAMEOVER ){
			GameOverUI.Back();
		}
		else{
			TitleUI.Enable();
		}
	}

	private void BtnTouch()
	{
		// 押してる
		if( mBtnUtil.TouchState() == BtnUtil.BTN_IN || mBtnUtil.TouchState() == BtnUtil.BTN_STC ){
			// While a finger is down, the button under it is highlighted; rows are passed on with
			// 10 subtracted.
			if( mBtnUtil.TouchIndex() == 1 ){
				backbtn_ON.SetActive( true );
			}
			else if( mBtnUtil.TouchIndex() >= 10 ){
				mListCtl.BtnSelect( mBtnUtil.TouchIndex()-10 );
			}
		}
		else if( mBtnUtil.TouchFirst() == 1 ){
			// The finger left the back button without a press state, so its highlight is removed.
			backbtn_ON.SetActive( false );
		}
		else if( mBtnUtil.TouchFirst() >= 10 ){
			// Same for a row: the row where the touch began loses its highlight.
			mListCtl.BtnSelOut( mBtnUtil.TouchFirst()-10 );
		}

		// 離した
		if( mBtnUtil.TouchState() != BtnUtil.BTN_CLICK ){
			// All actions below happen only on release over a button.
			return;
		}
		switch( mBtnUtil.TouchIndex() ){
		case 1:		// 戻る
			SoundMgr.ComSEPlay( SoundID.COM_CANCEL );
			Out();
			break;
		case 2:		// ストア
			// Input and scrolling are stopped before either branch, so the alert or the store has
			// sole control.
			mListCtl.ScrollDisable();
			mSel = false;
			if( !NetUtil.IsNetAvailable() ){
				SoundMgr.ComSEPlay( SoundID.COM_CANCEL );
				AlertUI.On1( YbText.GetLang( YbText.neterror ) );
				mNoShop = true;
			}
			else{
				SoundMgr.ComSEPlay( SoundID.COM_OK );
				backbtn.collider.enabled = false;	// ストアの戻るボタンが重なる
				StoreUIMgr.On( StoreUIMgr.UPGRADE );
			}
			break;
		default:
			if( mBtnUtil.TouchIndex() >= 10 ){
				// e.g. index 12 buys row 2, the cool-time skill.
				Buy( mBtnUtil.TouchIndex()-10 );
			}
			break;
		}
	}

	/// <summary>
	/// 次のレベルを買う
	/// </summary>
	private void Buy( int idx )
	{
		// The price depends on the current level, e.g. level 2 costs GetUpgradeX(2) and moves the
		// skill to level 3.
		int lv = GetSkillLv( idx );
		int koban = GetUpgradeKoban( idx , lv );
		// A maxed skill or too few coins only plays the cancel sound; nothing is spent or saved.
		if( lv >= GameGlobal.SkillMax || GameGlobal.Koban < koban ){
			SoundMgr.ComSEPlay( SoundID.COM_CANCEL );
			return;
		}
		SoundMgr.ComSEPlay( SoundID.COM_OK );
		GameGlobal.Koban -= koban;
		lv++;
		SetSkillLv( idx , lv );
		mListCtl.Buy( idx , lv );
		mListCtl.AllSkillInfoUpdate();
		zeni_ui.SetZeni( GameGlobal.Koban );
		// Saves at once, so the coins spent and the new level are stored together.
		BackUp.Save();
	}

	// 行の並び (UpgradeListCtl と同じ)
	private int GetSkillLv( int idx )
	{
		// Index 5 and any out-of-range index fall to the kaburaya skill; the three switches must
		// keep the same row order.
		switch( idx ){
		case 0:	return GameGlobal.SKill_Rensya;
		case 1:	return GameGlobal.Skill_AtkUp;
		case 2:	return GameGlobal.Skill_CoolTime;
		case 3:	return GameGlobal.Skill_Taka;
		case 4:	return GameGlobal.Skill_Uma;
		default:	return GameGlobal.Skill_Ya;
		}
	}

	private int GetUpgradeKoban( int idx , int lv )
	{
		switch( idx ){
		case 0:	return GameGlobal.GetUpgradeRensya( lv );
		case 1:	return GameGlobal.GetUpgradeAtkUp( lv );
		case 2:	return GameGlobal.GetUpgradeCoolTime( lv );
		case 3:	return GameGlobal.GetUpgradeTaka( lv );
		case 4:	return GameGlobal.GetUpgradeUma( lv );
		default:	return GameGlobal.GetUpgradeYa( lv );
		}
	}

	private void SetSkillLv( int idx , int lv )
	{
		switch( idx ){
		case 0:	GameGlobal.SKill_Rensya = lv;	break;
		case 1:	GameGlobal.Skill_AtkUp = lv;	break;
		case 2:	GameGlobal.Skill_CoolTime = lv;	break;
		case 3:	GameGlobal.Skill_Taka = lv;		break;
		case 4:	GameGlobal.Skill_Uma = lv;		break;
		default:	GameGlobal.Skill_Ya = lv;	break;
		}
	}
}

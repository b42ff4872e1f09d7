using UnityEngine;

/// <summary>
/// パワーアップ画面
/// 閉じたら呼び出し元 (PowupMgr.SeqInfo) に戻る
/// </summary>
public class UpgradeUI : MonoBehaviour
{
	public GameObject upgrade_prefab = null;

	private static UpgradeUI instance = null;

	private GameObject upgrade_ui = null;
	private Camera UICam;
	private BtnUtil mBtnUtil;
	private bool mSel = false;
	private int mDepth = 7;

	/// <summary>
	/// パワーアップ画面を開く
	/// </summary>
	public static void In()
	{
		instance._In();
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
		GameObject backbtn = Util.FindChild( upgrade_ui.transform , "btn_back" ).gameObject;
		BoxCollider cbox = backbtn.AddComponent<BoxCollider>();
		cbox.isTrigger = true;
		cbox.size = new Vector3( 0.5f , 0.3f , 0.5f );
		BtnUI tBtn = backbtn.AddComponent<BtnUI>();
		tBtn.BtnIndex = 1;
		tBtn.Depth = mDepth;
		mBtnUtil = new BtnUtil( UICam , mDepth );
	}

	void Update ()
	{
		if( !mSel ){
			return;
		}
		mBtnUtil.Update();
		if( mBtnUtil.TouchState() == BtnUtil.BTN_CLICK && mBtnUtil.TouchIndex() == 1 ){
			SoundMgr.ComSEPlay( SoundID.COM_CANCEL );
			Out();
		}
	}

	private void _In()
	{
		upgrade_ui.SetActive(true);
		mSel = true;
	}

	private void Out()
	{
		upgrade_ui.SetActive(false);
		mSel = false;
		if( PowupMgr.SeqInfo == PowupMgr.SEQ_GAMEOVER ){
			GameOverUI.Back();
		}
	}
}

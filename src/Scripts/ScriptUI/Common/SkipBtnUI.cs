/*
 * Shows a skip button half a second after start and latches a flag once it is clicked, which other
 * code polls through IsBtnTouch. Awake creates the hidden button from the prefab. Start moves the
 * collider under it and sets up a BtnUtil that watches button index 1. Update then runs a
 * three-step state: wait, poll touches, then idle after the click.
 */
using UnityEngine;

public class SkipBtnUI : MonoBehaviour {
	public static SkipBtnUI instance;
	
	private Camera UICam;

	public GameObject skipbtn_prefab;

	private GameObject	skipbtn_ui;
	
	private GameObject	btn_on;
	
	private BtnUtil mBtnUtil;
	
	private float	mTim;
	private int		mState;

	private bool mBtnTouch;

	/// <summary>
	/// Reads the singleton set in Awake, so a SkipBtnUI must exist in the scene; once set, the flag
	/// stays true because no shown code clears it after Start.
	/// </summary>
	public static bool IsBtnTouch() {
		return instance.mBtnTouch;
	}

    void Awake() {
		instance = gameObject.GetComponent<SkipBtnUI>();
		skipbtn_ui = Instantiate(skipbtn_prefab) as GameObject;
		skipbtn_ui.transform.parent = transform;
		skipbtn_ui.SetActive(false);
    }


	// Use this for initialization
	void Start () {
		UICam = CameraMgr.GetCameraGameObject(CameraMgr.eCamID.UI).GetComponent<Camera>();
		btn_on = Util.FindChild(skipbtn_ui.transform, "btnON").gameObject;
		btn_on.SetActive(false);
		// The "btn_colli" child is moved under the instantiated button so its BtnUI hit area,
		// index 1, follows the button; BtnUtil is built with the same depth value 1 as this BtnUI.
		Transform t = Util.FindChild(transform, "btn_colli");
		t.parent = skipbtn_ui.transform;
		t.localPosition = Vector3.zero;
		BtnUI b = t.gameObject.AddComponent<BtnUI>();
		b.BtnIndex = 1;
		b.Depth = 1;
		mBtnUtil = new BtnUtil(UICam, 1);
		UIMgr.UIPosCnvRight(transform);
		mBtnTouch = false;
		mTim = 0;
		mState = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// State 0 counts mTim up to 0.5 seconds and then shows the button, state 1 polls touches,
		// and state 2, reached after the click, does nothing more.
		switch(mState) {
		case 0:
			mTim += Time.deltaTime;
			if(mTim>=0.5f) {
				skipbtn_ui.SetActive(true);
				mState ++;
			}
			break;
		case 1:
			mBtnUtil.Update();
			BtnTouch();
			break;
		case 2:
			break;
		}
	}


	private void BtnTouch()
	{
		// The highlight child stays on while the finger is in or resting on the button, and turns
		// off in every other touch state.
		if(mBtnUtil.TouchState() == BtnUtil.BTN_IN || mBtnUtil.TouchState() == BtnUtil.BTN_STC) {
			btn_on.SetActive(true);
		}
		else {
			btn_on.SetActive(false);
		}
		
		if(mBtnUtil.TouchState() == BtnUtil.BTN_CLICK) {
			switch(mBtnUtil.TouchIndex()) {
			case 1:		// skip
				SoundMgr.ComSEPlay(SoundID.COM_OK);
				mBtnTouch = true;
				// Moving to state 2 stops further polling, so the sound and the flag happen once.
				mState ++;
				break;
			}
		}

	}

}

/*
 * Builds the store's item buttons and scrolls their container. Start picks the item table and
 * clones one button per item under StoreUI's slot objects "null1", "null2" and so on. Each gets a
 * collider whose BtnUI index is 10 plus the item id, and its price and buy state are filled
 * through StoreBtn. Update runs only while StoreUI is in its select state: it copies the gesture's
 * scroll position to the container given by SetNull and cancels StoreUI's current touch when the
 * gesture moves. StoreUI drives it through ActiveBtn, BtnSelect, BtnSelOut and AllItemInfoUpdate.
 */
using UnityEngine;

public class StoreListCtl : MonoBehaviour {

	public GameObject btn_prefab;

	public GameObject mStoreColli;

	/// <summary>
	/// Replaced by the table length in MakeItemTbl before any button is created.
	/// </summary>
	private int itemnum = 4;
	
	private GameObject[] btn;
	
	private int[] item_idxtbl;
	private int[] def_item_idxtbl = {
		StoreMgr.FREE_COIN,
		StoreMgr.COIN_GIFT1,
		StoreMgr.COIN_GIFT2,
		StoreMgr.RESTORE,
	};
	private int[] ad_item_idxtbl = {
		StoreMgr.FREE_COIN,
		StoreMgr.COIN_GIFT1,
		StoreMgr.COIN_GIFT2,
		StoreMgr.RESTORE,
	};

	private GameObject mNullSet;

	private CommonGesture mGesture;

	// Use this for initialization
	void Start () {
		MakeItemTbl();
		btn = new GameObject[itemnum];
		for(int i=0;i<itemnum;i++) {
			btn[i] = Instantiate(btn_prefab) as GameObject;
			int no = i + 1;
			btn[i].SetActive(false);
			btn[i].name = "StoreItem" + no;
			
			StoreBtn sbtn = btn[i].AddComponent<StoreBtn>();
			// Slot i goes under StoreUI's child "null" + (i+1), so StoreUI's store prefab must
			// already be instantiated.
			btn[i].transform.parent = StoreUI.GetNullObject(i);
			btn[i].transform.localPosition = Vector3.zero;
			
			GameObject colli = Instantiate(mStoreColli) as GameObject;
			Transform t = Util.FindChild(btn[i].transform, "btn_upgrade");
			colli.transform.parent = btn[i].transform;
			BtnUI b = colli.gameObject.AddComponent<BtnUI>();
			// StoreUI's BtnTouch treats any touched index of 10 or more as a list entry, and
			// BtnSelect and BtnSelOut find the entry again by this same value.
			b.BtnIndex = 10 + item_idxtbl[i];
			b.Depth = 6;
			
			colli.transform.localPosition = Vector3.zero;

			sbtn.SetItemIdx(item_idxtbl[i]);
			ItemInfoUpdate(i);
		}

		mGesture = gameObject.GetComponent<CommonGesture>();
		mGesture.SetTouchArea(-0.7f,0.7f,-0.7f,1.0f);
		// The scroll range is 0 to 0 when AdPurchace is set, leaving the list fixed, and 0 to 0.2
		// otherwise.
		if(GameGlobal.AdPurchace) {
			mGesture.SetScrollY(0.0f,0.0f);
		}
		else {
			mGesture.SetScrollY(0.0f,0.2f);
		}

		mGesture.MoveYPos = 0.0f;

	}
	
	// Update is called once per frame
	void Update () {
		// Scrolls only while the store waits for a selection; a gesture move calls
		// StoreUI.BtnCancel, which cancels the store's BtnUtil touch.
		if(!StoreUI.IsSelect()) {
			return;
		}
		if(mGesture==null) {
			return;
		}
		// mNullSet is the container handed in through SetNull; its y follows MoveYPos only while
		// the gesture reports scrolling.
		Vector3 v = mNullSet.transform.localPosition;
		mGesture.DeltaTim = Time.deltaTime;
		if(mGesture.IsScroll) {
			v.y = mGesture.MoveYPos;
		}
		if(mGesture.IsMov) {
			StoreUI.BtnCancel();
		}
		mNullSet.transform.localPosition = v;
	}

	public void ActiveBtn() {
		if(btn==null) return;
		for(int i=0;i<itemnum;i++) {
			btn[i].SetActive(true);
		}
	}
	public void SetNull(GameObject n) {
		mNullSet = n;
	}

	/// <summary>
	/// Highlights the entry whose collider carries the touched index and stops at the first match;
	/// an index with no matching entry changes nothing.
	/// </summary>
	public void BtnSelect(int idx) {
		for(int i=0;i<itemnum;i++) {
			BtnUI bui = btn[i].GetComponentInChildren<BtnUI>();
			if(bui!=null) {
				if(bui.BtnIndex==idx) {
					StoreBtn sbtn = btn[i].gameObject.GetComponent<StoreBtn>();
					sbtn.SelectIn();
					break;
				}
			}
		}
	}

	public void BtnSelOut(int idx) {
		for(int i=0;i<itemnum;i++) {
			BtnUI bui = btn[i].GetComponentInChildren<BtnUI>();
			if(bui!=null) {
				if(bui.BtnIndex==idx) {
					StoreBtn sbtn = btn[i].GetComponent<StoreBtn>();
					sbtn.SelectOut();
					break;
				}
			}
		}
	}

	public void AllItemInfoUpdate() {
		for(int i=0;i<itemnum;i++) {
			ItemInfoUpdate(i);
		}
	}

	/// <summary>
	/// Sets buy state and price text per item id. Restore and free coin show the localized free
	/// text, and the coin gifts show StoreMgr's price. The ad-removal item becomes non-buyable once
	/// AdPurchace is set.
	/// </summary>
	private void ItemInfoUpdate(int index) {
		StoreBtn sbtn = btn[index].GetComponent<StoreBtn>();
		BtnUI bui = btn[index].GetComponentInChildren<BtnUI>();
		bool b = true;
		switch(item_idxtbl[index]) {
		case StoreMgr.RESTORE:
			sbtn.Buy(true);
			sbtn.SetPrice(YbText.GetLang(YbText.PItemPrice_FREE));
			break;
		case StoreMgr.AD_PURCHASE:
			if(GameGlobal.AdPurchace) {
				sbtn.Buy(false);
			}
			else {
				sbtn.Buy(true);
			}
			sbtn.SetPrice(StoreMgr.GetItemInfo(StoreMgr.AD_PURCHASE).price);
			break;
		case StoreMgr.COIN_GIFT1:
			sbtn.Buy(true);
			sbtn.SetPrice(StoreMgr.GetItemInfo(StoreMgr.COIN_GIFT1).price);
			break;
		case StoreMgr.COIN_GIFT2:
			sbtn.Buy(true);
			sbtn.SetPrice(StoreMgr.GetItemInfo(StoreMgr.COIN_GIFT2).price);
			break;
		case StoreMgr.FREE_COIN:
			sbtn.Buy(true);
			sbtn.SetPrice(YbText.GetLang(YbText.PItemPrice_FREE));
			break;
		}
	}

	/// <summary>
	/// Chooses the item table and sets itemnum from its length, so the button count follows the
	/// table.
	/// </summary>
	private void MakeItemTbl() {
		item_idxtbl = def_item_idxtbl;
		if(!GameGlobal.InterstitalAd) {
			item_idxtbl = ad_item_idxtbl;
		}
		itemnum = item_idxtbl.Length;
	}


}

/*
 * Drives one store list entry. It picks icon and title sprites by item index, shows the price text
 * and swaps between the buyable and non-buyable button looks. Owners call SetItemIdx, SetPrice and
 * Buy. Start looks up the child objects and refreshes once; after Buy sets m_update, Update
 * refreshes every frame. SelectIn and SelectOut toggle the highlight.
 */
using UnityEngine;

public class StoreBtn : MonoBehaviour {

	private int mItemIdx;

	private GameObject store_icon;
	private GameObject item_name;
	private GameObject price;

	private GameObject obj_buy;
	private GameObject obj_nobuy;
	private GameObject obj_btnon;

	/// <summary>
	/// Both tables are indexed directly by mItemIdx, so the item index must lie in 0 to 4 and the
	/// order here must match the index values StoreMgr uses.
	/// </summary>
	private string[] icon_sprite = {
		"StoreIcon01",
		"StoreIcon02",
		"StoreIcon03",
		"StoreIcon04",
		"StoreIcon05",
	};
	private string[] name_sprite = {
		"Store_T_RemoveAds",
		"Store_T_Coin10000",
		"Store_T_Coin60000",
		"Store_T_RestorePerc",
		"Store_T_GetFreeCoin",
	};

	private bool m_update;
	private bool m_buyflg;
	private string m_Price;

	public void SetItemIdx(int idx) {
		mItemIdx = idx;
	}

	/// <summary>
	/// Turns the child collider on only when the item can be bought, so a non-buyable entry takes
	/// no touches; m_update is never cleared afterwards, so InfoUpdate runs on every later frame.
	/// </summary>
	public void Buy(bool flg) {
		m_buyflg = flg;
		m_update = true;
		if(!m_buyflg) {
			BoxCollider bc = gameObject.GetComponentInChildren<BoxCollider>();
			if(bc!=null) {
				bc.enabled = false;
			}
		}
		else {
			BoxCollider bc = gameObject.GetComponentInChildren<BoxCollider>();
			if(bc!=null) {
				bc.enabled = true;
			}
		}
	}

	public void SetPrice(string price) {
		m_Price = price;
	}

	/// <summary>
	/// The highlight appears only for buyable entries, while SelectOut hides it in either case.
	/// </summary>
	public void SelectIn() {
		if(m_buyflg) {
			obj_btnon.SetActive(true);
		}
	}
	public void SelectOut() {
		obj_btnon.SetActive(false);
	}

	void Start () {
		m_update = false;
		obj_btnon = Util.FindChild(transform, "btnOn").gameObject;
		obj_btnon.SetActive(false);

		store_icon = Util.FindChild(transform, "icon_store").gameObject;
		item_name = Util.FindChild(transform, "icon_name01").gameObject;

		obj_buy = Util.FindChild(transform, "btn_upgrade").gameObject;
		obj_nobuy = Util.FindChild(transform, "btn_upgrade2").gameObject;
		price = Util.FindChild(transform,"yen").gameObject;
		InfoUpdate();
	}
	void Update() {
		if(m_update) {
			InfoUpdate();
		}
	}

	/// <summary>
	/// Restore and free-coin entries first get their own button-text sprites. Then price, icon and
	/// name are set, and one of the two button objects is shown while the other is hidden.
	/// </summary>
	private void InfoUpdate() {
		if(mItemIdx==StoreMgr.RESTORE) {
			SetRestoreBtn();
		}
		else if(mItemIdx==StoreMgr.FREE_COIN) {
			SetFreeBtn();
		}

		UIMgr.SetText(price, m_Price);
		store_icon.GetComponent<tk2dSprite>().SetSprite(icon_sprite[mItemIdx]);
		item_name.GetComponent<tk2dSprite>().SetSprite(name_sprite[mItemIdx]);

		if(m_buyflg) {
			obj_buy.SetActive(true);
			obj_nobuy.SetActive(false);
		}
		else {
			obj_buy.SetActive(false);
			obj_nobuy.SetActive(true);
		}

	}

	private void SetRestoreBtn() {
		GameObject obj = Util.FindChild(obj_buy.transform, "text_upgrade").gameObject;
		obj.GetComponent<tk2dSprite>().SetSprite("Store_Text_Restore");
		obj = Util.FindChild(obj_nobuy.transform, "text_upgrade").gameObject;
		obj.GetComponent<tk2dSprite>().SetSprite("Store_Text_Restore02");
	}

	private void SetFreeBtn() {
		GameObject obj = Util.FindChild(obj_buy.transform, "text_upgrade").gameObject;
		obj.GetComponent<tk2dSprite>().SetSprite("Store_Text_Get");
		obj = Util.FindChild(obj_nobuy.transform, "text_upgrade").gameObject;
		obj.GetComponent<tk2dSprite>().SetSprite("Store_Text_Get02");
	}

}

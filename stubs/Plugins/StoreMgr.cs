// Stand-in for the app store (in-app purchases) behind StoreMgr. It knows the items and their prices
// and answers unpaid: a purchase ends FAILED and a restore restores nothing. Only a test's own call
// (ApproveNextPurchase) may make a purchase succeed.
using UnityEngine;

public static class StoreMgr {
	// 商品 (RESTORE と FREE_COIN は商品ではない)
	public const int AD_PURCHASE = 0;
	public const int COIN_GIFT1 = 1;
	public const int COIN_GIFT2 = 2;
	public const int RESTORE = 3;
	public const int FREE_COIN = 4;

	// 購入の状態
	public const int PURCHASING = 0;
	public const int PURCHASED = 1;
	public const int FAILED = 2;
	public const int RESTORE_END = 3;

	public class CItemInfo {
		public int id;
		public string price;
	}

	public delegate void RestoreCB(CItemInfo item);

	private static readonly CItemInfo[] s_Items = {
		new CItemInfo { id = AD_PURCHASE, price = "$0.99" },
		new CItemInfo { id = COIN_GIFT1, price = "$0.99" },
		new CItemInfo { id = COIN_GIFT2, price = "$4.99" },
	};

	private static int s_State = PURCHASING;
	private static bool s_Approve;

	// 商品情報は手元にあるので、ストアはいつでも使える
	public static bool IsStore() { return true; }
	public static bool IsPayment() { return true; }
	public static bool IsUseInfo() { return true; }
	public static void RequestProductData() { }

	public static CItemInfo GetItemInfo(int id) { return s_Items[id]; }

	// 戻す商品が無いので、呼ぶことはない
	public static void SetRestoreCB(RestoreCB cb) { }

	// 支払いは無いので、テストが認めた1件を除いて失敗する
	public static void Buy(int id) {
		s_State = s_Approve ? PURCHASED : FAILED;
		s_Approve = false;
		Debug.Log("[Store] buy " + id + ": " + (s_State == PURCHASED ? "purchased" : "failed"));
	}

	// 購入済みの商品は無いので、何も戻らない
	public static void Restore() {
		Debug.Log("[Store] restore: nothing to restore");
		s_State = RESTORE_END;
	}

	public static bool IsPurchase() { return false; }

	public static int Purchase() { return s_State; }

	// テスト用: 次の購入を通す
	public static void ApproveNextPurchase() { s_Approve = true; }
}

// Stand-in for the Melletia ad SDK banner component. There is no ad server here: the rotation
// settings never arrive, so no ad type is ever given and the banner stays hidden.
using UnityEngine;

public class MelletiaAd : MonoBehaviour {
	public float screen_width;
	public float screen_height;

	private static int s_uid;

	public static void SetMelletiaUID(int uid) { s_uid = uid; }

	public void Create(string ad_id, int pos_type, int banner_height, bool parent_gate) { }

	public void CalcRect(int orientation) { }

	// 表示できる広告が無い
	public bool Exec() { return false; }

	public void Draw() { }

	public void Show() { }

	public void Hide() { }

	// サーバーから広告の切り替え設定が来ないので、どの広告も無い
	public MelletiaAdConf.AdType GetAdTypeFirst() { return null; }

	public MelletiaAdConf.AdType GetAdTypeNext(ref int index) { return null; }

	public bool IsBannerClick() { return false; }

	public void BannerJump(bool jump) { }
}

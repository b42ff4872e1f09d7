using UnityEngine;

/// ステージ中のUI
public class GameUI : MonoBehaviour
{
	/// 拾ったお金をステージの小判に足す
	public static void GetZeni(int zeni)
	{
		GameGlobal.StageKoban += zeni;
	}
}

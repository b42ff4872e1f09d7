/// <summary>
/// パワーアップ画面の呼び出し
/// </summary>
public static class PowupMgr
{
	public const int SEQ_TITLE		= 0;	///< タイトルから
	public const int SEQ_GAMEOVER	= 1;	///< ゲームオーバーから

	public static int SeqInfo = SEQ_TITLE;	///< 呼び出し元 (閉じた時の戻り先)

	/// <summary>
	/// パワーアップ画面を開く
	/// </summary>
	public static void UIStart( int seq )
	{
		SeqInfo = seq;
		UpgradeUI.In();
	}
}

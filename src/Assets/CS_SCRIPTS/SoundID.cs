/// サウンドの番号 (全バンク通しの番号、SoundMgr/BossSound で鳴らす)
public static class SoundID
{
	// BGM
	public const int BGM_TITLE			= 0;	///< タイトル (ストアからは 0 で鳴らす)
	/// <summary>
	/// Every value in this class is a distinct number. SoundBase keeps one clip per number, so
	/// reusing a value for a second sound would make both play the same clip.
	/// </summary>
	public const int BGM_SOUGEN			= 1;	///< 草原
	public const int BGM_BOSS			= 2;	///< ボス戦 (BossSound)

	// 共通SE (UI)
	public const int COM_OK				= 10;
	public const int COM_CANCEL			= 11;

	// SE
	public const int SE_ARROW_SEL		= 20;
	/// <summary>
	/// SE numbers run from 20 to 39 with no gaps.
	/// </summary>
	public const int SE_BACKBTN			= 21;
	public const int SE_CHAPTER_SEL		= 22;
	public const int SE_DOSUN			= 23;
	public const int SE_ENEMYHIT		= 24;
	public const int SE_GETCOIN			= 25;
	public const int SE_HAJIKU			= 26;
	public const int SE_HASSYA			= 27;
	public const int SE_HAZURE			= 28;
	public const int SE_IYO				= 29;
	public const int SE_KAMAE			= 30;
	public const int SE_MATOHIT			= 31;
	public const int SE_MATOHIT_FAILED	= 32;
	public const int SE_MIZU			= 33;
	public const int SE_OOBAN_GET		= 34;
	public const int SE_OUGIHIT			= 35;
	public const int SE_SWING_ATK		= 36;
	public const int SE_TENSHOU_IN		= 37;
	public const int SE_UMIBEAM			= 38;
	/// <summary>
	/// When played through _SELoop, a looping SE holds one SE channel until _SEStop, leaving one
	/// fewer channel for one-shots while it runs.
	/// </summary>
	public const int SE_ASHIOTO			= 39;	///< 足音 (走っている間ループ)

	// ボスSE
	public const int BYAKKO_ATTACK		= 50;
	/// <summary>
	/// Boss sounds occupy 50 to 87, grouped by boss name: BYAKKO, GENBU, JASHIN, ONMYOUJI, SEIRYU,
	/// SUZAKU.
	/// </summary>
	public const int BYAKKO_DEAD		= 51;
	public const int BYAKKO_KAMI		= 52;
	public const int BYAKKO_MATOBREAK	= 53;
	public const int BYAKKO_TUME		= 54;
	public const int GENBU_ATTACK1		= 55;
	public const int GENBU_ATTACK2		= 56;
	public const int GENBU_ATTACK3		= 57;
	public const int GENBU_DEAD			= 58;
	public const int GENBU_IWABOM		= 59;
	public const int GENBU_NECK_IN		= 60;
	public const int GENBU_NECK_OUT		= 61;
	public const int JASHIN_BEAM		= 62;
	public const int JASHIN_BEAMBOMB	= 63;
	public const int JASHIN_DEAD		= 64;
	public const int JASHIN_EYEMARK		= 65;
	public const int JASHIN_HANDPRESS	= 66;
	public const int JASHIN_MARKBREAK	= 67;
	public const int JASHIN_ROCKATTACK1	= 68;
	public const int JASHIN_ROCKATTACK2	= 69;
	public const int JASHIN_ROCKATTACK3	= 70;
	public const int JASHIN_ROCKDMG		= 71;
	public const int JASHIN_ROCKDOWN	= 72;
	public const int ONMYOUJI_BEAM		= 73;
	public const int ONMYOUJI_DEAD		= 74;
	public const int SEIRYU_ATTACK1		= 75;
	public const int SEIRYU_ATTACK2		= 76;
	public const int SEIRYU_BREATH		= 77;
	public const int SEIRYU_DEAD		= 78;
	public const int SEIRYU_MATOBREAK	= 79;
	public const int SEIRYU_MIZU		= 80;
	public const int SEIRYU_TAME		= 81;
	public const int SUZAKU_ATTACK1		= 82;
	public const int SUZAKU_ATTACK2_1	= 83;
	public const int SUZAKU_ATTACK2_2	= 84;
	public const int SUZAKU_DEAD		= 85;
	public const int SUZAKU_FIREDMG		= 86;
	public const int SUZAKU_HANEDOWN	= 87;

	// ボイス
	public const int VO_BOSS_DEAD		= 100;
	/// <summary>
	/// Voices start at 100, so 88 to 99 are left unused between boss SE and voice.
	/// </summary>
	public const int VO_NOBUSUMA_DEAD	= 101;
}

/*
 * Holds the game's global state as statics: settings, coins, skill levels, per-stage star flags,
 * and helpers that read and update them. The first instance created in Awake resets these values
 * through WorkInit. Its Start then initializes the time controllers and either loads the backup or
 * creates one. Many accessors choose normal or hard data by GameMode, so GameMode must be set
 * before stage results or the selected page are read. At stage end, GetStarNum scores the play
 * from PlayerMgr, SetResultWork turns new stars into coins, and ResultSave stores the flags and
 * writes the backup.
 */
using UnityEngine;


public class GameGlobal : MonoBehaviour {


	public tk2dFontData _yabusameFont;
	public tk2dFontData _yabusameFontSm;

	/// <summary>
	/// Set once by the first Awake; DataClr dereferences it, so DataClr must not be called before
	/// that.
	/// </summary>
	public static GameGlobal instance = null;

	/// <summary>
	/// Design resolution, copied into GameScreenWidth and GameScreenHeight in Awake whatever the
	/// device's actual Screen size is.
	/// </summary>
	private static float DefScreenWidth  = 1136;
	private static float DefScreenHeight = 640;

	static public readonly int JP = 0;
	static public readonly int EN = 1;

	static public readonly int NORMAL = 0;
	static public readonly int HARD = 1 ;
	static public readonly int DefaultMode = NORMAL;

	static public readonly bool StageFullOpen = false;
	static public readonly bool HardMode = false;			///< デバック用ハードFLG

	static public readonly int HardSpec = 3;						///< スペック

	static public readonly int KobanMax = 9999999;

	/// <summary>
	/// Size of ResultDat and HardResultDat, so valid chapter indices run from 0 to 26, matching the
	/// scene name table in DbgChapterInit.
	/// </summary>
	static public readonly int AllStage = 27;				///< 全ステージ数
	static public readonly int FHPMax = 3;

	static public readonly int SkillMax = 5;				///< アップグレードの最大値

	static public int Laungage	 = EN;						///< 言語
	static public float BossTime = 40;						///< ボスの制限時間

	static public bool VirtualDevice = false;				///< テストする端末のシミュ
	static public int VirtualDeviceType = iOSHard.DEVICE_TOUCH5;		///< テスト端末（シミュ 

	static public int ClearKoban = 100;						///< ＳＴＡＧＥクリアー小判

	static public bool Paid = true;							///< 有料版か
	
	static public bool TitleAd = false;						///< タイトル広告
	static public bool TitleInterstitalAd = false;
	static public bool InterstitalAd = false;				///< エンディング広告
	
	static public bool AdPurchace = true;					///< 広告非表示購入済み

	static public int IAPNonConsume = 1;					///< Item Type	 DESC:非消耗

	static public bool IAPTest = false;						///< AppStore 課金テストモードの設定

	static public bool ReviewReq = true;					///< レビューリコメンドボタンの表示
	/// <summary>
	/// Returns the review link only when the connection status is SUCCESS; any other status, or a
	/// null link, yields an empty string, so callers never receive null.
	/// </summary>
	public static string ReviewURL()

	{
		string URL = string.Empty;
		MelletiaReview.ConnectStatus status = MelletiaReview.ConnetStatus();

		// 接続状態のチェック
		if (status==MelletiaReview.ConnectStatus.SUCCESS){
			URL = MelletiaReview.GetReviewURL();
			if(URL == null){
				URL = string.Empty;
			}
		}

		return URL;
	}

	/// <summary>
	/// Each of these tables has six entries, one more than SkillMax, so any level from 0 to
	/// SkillMax can index them.
	/// </summary>
	static public float[] RensyaSpeed = { 1.0f, 1.5f, 2.0f  , 2.6f  , 3.5f  , 5.0f};	///< ハイレーザーの連射時間
	static public float[] CoolTimList = { 1.0f/60.0f, 1f/50.0f, 1f/40, 1f/30, 1f/20, 1f/10};	///< ハイレーザーの全弾発射時間
	static public float[] GuardTimList = { 0.000f, 5.000f, 8.000f, 11.000f, 14.000f, 17.000f };			///< ガード時間
	static public float[] KaburayaTimList    = { 0.000f, 5.000f, 6.000f, 7.000f, 8.000f, 10.000f };		///< 鏑矢による敵の減速

	/// <summary>
	/// Cost tables indexed by the current skill level and read through the GetUpgrade methods;
	/// those accept only levels up to SkillMax-1, so the trailing 0 entries are never returned.
	/// </summary>
	static int[] UpGradeKoban_Rensya  = {  320, 1900, 6000, 18000, 94000, 0};
	static int[] UpGradeKoban_AtkUp   = {  650, 2200, 7300, 21000, 73000, 0};
	static int[] UpGradeKoban_CoolTime= {  800, 4000,12500, 36000, 88000, 0};
	static int[] UpGradeKoban_Taka    = {    0, 2500, 5800, 17000, 52000, 0};
	static int[] UpGradeKoban_Uma     = { 1100, 2200, 8500, 35000, 73000, 0};
	static int[] UpGradeKoban_Ya      = {  600, 2500, 8100, 24000, 67000, 0};


	public static void SetAdPurchase(bool flg ) 

	{
		AdPurchace = flg;
	}

	static public float KaburayaTimeScale = 0.1f;   ///< 鏑矢　速度補正

	public static tk2dFontData YabusameFont  {get; private set; }
	public static tk2dFontData YabusameFontSm{get; private set; }

	public static float GameScreenWidth { get; private set;}		///< 画面(動的)解像度（横）
	public static float GameScreenHeight{ get; private set;}		///< 画面(動的)解像度（縦）
	public static float ResolutionWidth {get; private set;}			///< 画面解像度（横）
	public static float ResolutionHeight{get; private set;}			///< 画面解像度（縦）

	public static float OrgScreenWidth	{get; private set;}			///< 基本ピクセル(横）
	public static float OrgScreenHeight	{get; private set;}			///< 基本ピクセル(縦)

	public static bool PauseFlg   {get; private set;}
	public static bool PauseEnable{get; set;}

	public static int Chapter {get; set;}					///< 章
	static public int Tutorial_Jump = 1;					///< ジャンプチュートリアル
	static public int Tutorial_WJump= 2;					///< ２段ジャンプチュートリアル
	static public int Tutorial_Attack=3;					///< 鏑矢チュートリアル
	static public int Tutorial_Skill =4;					///< 衝撃波チュートリアル
	static public long Koban {get; set;}					///< 小判

	static public int GameMode {get; set;}					///< ゲームモード
	static public int iOSHardType {get; set;}				///< iOS端末型番
	static public int AndroidHardType {get; set;}			///< AndroidOS端末型番
	static public bool AndroidOBBLoaded {get; set;}			///< AndoridOSの拡張パッチ読込済みFLG

	static public bool RewordPoint {get; set;}				///< リワード対象になる時にON
	static public bool ReviewPoint {get; set;}				///< レビューの対象になる時にON

	static public bool MusicPlay	 {get; set;}			///< 音楽再生
	static public bool SoundPlay	 {get; set;}			///< 効果音
	static public int Skill_Taka	 {get; set;}			///< 誕コンパス
	static public int Skill_Ya	     {get; set;}			///< 矢追加
	static public int Skill_Uma		 {get; set;}			///< 跳馬
	static public int Skill_AtkUp	 {get; set;}			///< 攻撃力
	static public int Skill_CoolTime {get; set;}			///< 使用可能頻度
	static public int SKill_Rensya	 {get; set;}			///< 弓連射
	static public int Weapon_Yumi	 {get; set;}			///< 弓
	static public int Weapon_Ya		 {get; set;}			///< 矢

	static public int Item_Onigiri{get; set;}				///< おにぎり
	static public int Item_Drink	{get; set;}				///< 飲物

	static public int StageKoban {get; set;}		///< ステージで獲得した小判

	static public bool FirstPlayFlg{get; set;}				///< 初回プレイか
	static public bool ReviewFlg{get; set;}					///< レビューリコメンドの起動
	static public bool ReviewCancel = false;				///< リコメンド退出でStore移動しない

	///>クリア情報
	static public bool GameClear{get; set;}					///< ゲームクリアフラグ
	static public bool HardPlay{get; set;}					///< ハード選択したかフラグ
	static public bool HardClear{get; set;}					///< ハードをクリアしたかフラグ

	/// <summary>
	/// Reads and writes NREDMovie when GameMode is NORMAL, and HDEDMovie for any other mode.
	/// </summary>
	static public bool EDMovie
	{ 
		get{ 
			if( GameMode == NORMAL){
				return NREDMovie;
			}
			else{
				return HDEDMovie;
			}
		} 
		set{
			if( GameMode == NORMAL){
				  NREDMovie = value;
			}
			else{
				  HDEDMovie = value;
			}
		}
	}///< エンディングムービーを未見

	static public bool NREDMovie = false;					///< ノーマルエンディングムービーを未見
	static public bool HDEDMovie = false;					///< ハードエンディングムービーを未見

	///> 戦闘設定
	static public int HPMax {get; set;}						///< HP
	static public bool DamageNone {get; set;}				///< ノーダメージ

	///>ステージ選択
	static public int StageSelPage
	{
		// Unlike EDMovie, this checks for HARD, so any mode other than HARD uses the normal page.
		get{ 
		    if( GameMode == HARD){
				return StageSelPageHard; 
		    }
		    else{
				return StageSelPageNormal;
		    }
		}

		set{ 
			if( GameMode == HARD ){
				 StageSelPageHard = value;
			}
			else{
				 StageSelPageNormal = value;
			}
		}
	} 				///< ステージ選択した章

	static public int StageSelPageNormal {get; set;}		///< ノーマルステージ選択した章
	static public int StageSelPageHard   {get; set;}		///< ハードステージ選択した章

	///>チュートリアル
	static public bool Tutorial{get; set;}	 				///< チュートリアル
	static public bool OptTutorial{get; set;}				///< チュートリアル解説ボタン
	static public bool TutorialClr{get; set;}				///< 全チュートリアル実施済みフラグ
	static public int  TutorialStep = 0;	 				///< チュートリアルinWorkじゃインポートしない

	///制御
	static public bool SeqExe {get; set;}
	
	static public string PreScene {get; set;}


	private static float TimeScale;

	/// <summary>
	/// Does nothing unless PauseEnable is set; otherwise it sets the pause level and both SubTime
	/// channels to 0, and ReStart later pops these same three.
	/// </summary>
	static public void Pause(){

		if( !PauseEnable ){
			return;
		}

		PauseFlg = true;

		TimeCtl.SetTimeScale( 0.0f, TimeCtl.PAUSELV );
		SubTime.TimeScale( SubTime.DEFAULT , 0.0f);
		SubTime.TimeScale( SubTime.KABURAYA, 0.0f);
	}

	/// <summary>
	/// Pops the levels Pause set, so the time scale falls back to whichever TimeCtl level is still
	/// in use, or to 1 if none is.
	/// </summary>
	static public void ReStart(){

		PauseFlg = false;

		TimeCtl.PopTimeScale( TimeCtl.PAUSELV );
		SubTime.PopTimeScale( SubTime.DEFAULT);
		SubTime.PopTimeScale( SubTime.KABURAYA);
	}

	/// <summary>
	/// Drops every level in both time controllers instead of popping one, so any slow-motion or
	/// tutorial scale in effect is lost as well.
	/// </summary>
	static public void TimClr(){

		PauseFlg = false;

		SubTime.TimeScaleClr();
		TimeCtl.TimeScaleClr();
	}

	/// <summary>
	/// Resets all work values, including both result arrays, through the singleton.
	/// </summary>
	static public void DataClr(){
		instance.WorkInit();
	}							///< DEB

	static public void MaxPow(){

		Skill_Taka       = SkillMax; 
		Skill_Ya         = SkillMax; 
		Skill_Uma        = SkillMax; 
		Skill_AtkUp      = SkillMax;  
		Skill_CoolTime   = SkillMax;  
		SKill_Rensya     = SkillMax; 

		return;
	}///< DEB

	/// <summary>
	/// Chapters 14 to 16 and chapter 20 count as sand stages; only Chapter is tested, not GameMode.
	/// </summary>
	static public bool IsSandStage(){

		if(Chapter >= 14 && Chapter <= 16 ){
			return true;
		}
		else if(Chapter == 20){
			return true;
		}

		return false;
	}

	/// <summary>
	/// Chapters 6 to 10 inclusive.
	/// </summary>
	static public bool IsSnowStage(){
		if(Chapter >= 6 && Chapter <= 10 ){
			return true;
		}
		

		return false;
	}

	/// <summary>
	/// Every fifth chapter from 5 to 25; on these stages the third star depends on beating BossTime
	/// instead of breaking all targets.
	/// </summary>
	static public bool IsBossStage(){

		bool rt = false;

		if( Chapter == 5 || Chapter == 10 || Chapter == 15 || Chapter == 20 || Chapter == 25){
			rt = true;
		}

		return rt;
	}
		
	/// <summary>
	/// The HardMode constant would force true; since it is false, the result is HardPlay, which
	/// ClearSave sets.
	/// </summary>
	static public bool HardModePlay(){

		bool rt = false;

		if( HardMode ){
			rt = true;
		}
		else{
			rt = HardPlay;
		}

		return rt;
	}

	/// <summary>
	/// The result is always 1 for finishing the stage, plus one for taking no damage and one for
	/// the stage goal, so it ranges from 1 to 3. With no player object, the damage star is not
	/// awarded. Example: a boss stage cleared in 35 seconds with damage taken gives 1 + 0 + 1 = 2.
	/// </summary>
	static public int GetStarNum(){

		//>すました
		int star = 1;

		//>ノーダメージ
		if( PlayerMgr.GetPlayer() != null && !PlayerMgr.GetPlayer().IsStageDmg() ){
			star++;
		}

		//>ボスは制限時間以内／以外は的を全部打ち抜く
		if( IsBossStage() ){
			// A PlayTimer exactly equal to BossTime (40) still earns the star.
			if( PlayerMgr.PlayTimer <= BossTime ){
				star++;
			}
		}
		else{
			if( PlayerMgr.IsAllMatoBreak() ){
				star++;
			}
		}
		return star;

	}

	/// <summary>
	/// Counts how many stars this play adds on top of those already stored for Chapter in the
	/// current mode, assuming stored flags fill in the order 1, 2, 3. Example: if stars 1 and 2 are
	/// stored and GetStarNum returns 3, the result is 1. If only star 1 is stored and GetStarNum
	/// returns 2, the result is 1. If nothing is stored, the result is the full GetStarNum.
	/// </summary>
	static public int GetNewStar(){

		int NewStar = 0;

		if( !GetResultStar1(Chapter) ){
			NewStar = GetStarNum();

		}
		else if( !GetResultStar2(Chapter) ){
			if(GetStarNum() >= 2){
				NewStar = GetStarNum()-1;
			}
		}
		else if( !GetResultStar3(Chapter) ){
			if(GetStarNum() >= 3){
				NewStar = 1;
			}
		}

		return NewStar;
	}

	/// <summary>
	/// Result for the clear star: 1 while the stored flag for Chapter is still unset, 2 once it is
	/// set. Read it before ResultSave sets the flags.
	/// </summary>
	static public int GetStar1(){
		int NewStar = 2;

		if( GameMode == NORMAL ){
			if( !ResultDat[Chapter].NewStar1 ){
				NewStar = 1;
			}
		}
		else{
			if( !HardResultDat[Chapter].NewStar1 ){
				NewStar = 1;
			}
		}
		return NewStar;
	}

	/// <summary>
	/// Returns 0 when this play took damage or there is no player. Otherwise it returns 1 if the
	/// no-damage star was not yet stored and 2 if it was.
	/// </summary>
	static public int GetStar2(){

		int NewStar = 0;
		if( PlayerMgr.GetPlayer() != null && !PlayerMgr.GetPlayer().IsStageDmg() ){
			NewStar = 2;
			if( GameMode == NORMAL ){
				if( !ResultDat[Chapter].NewStar2 ){
					NewStar = 1;
				}
			}
			else{
				if( !HardResultDat[Chapter].NewStar2 ){
					NewStar = 1;
				}
			}
		}
		return NewStar;
	}

	/// <summary>
	/// Uses the same 0/1/2 encoding as GetStar2, for the stage goal: beating BossTime on boss
	/// stages, or breaking all targets elsewhere.
	/// </summary>
	static public int GetStar3(){


		int NewStar = 0;
		if( IsBossStage() ){
			if( PlayerMgr.PlayTimer <= BossTime ){
				NewStar = 2;
				if( GameMode == NORMAL ){
					if( !ResultDat[Chapter].NewStar3 ){
						NewStar = 1;
					}
				}
				else{
					if( !HardResultDat[Chapter].NewStar3 ){
						NewStar = 1;
					}
				}
			}
		}
		else{
			if( PlayerMgr.IsAllMatoBreak() ){
				NewStar = 2;
				if( GameMode == NORMAL ){
					if( !ResultDat[Chapter].NewStar3 ){
						NewStar = 1;
					}
				}
				else{
					if( !HardResultDat[Chapter].NewStar3 ){
						NewStar = 1;
					}
				}
			}
		}
		return NewStar;
	}

	/// <summary>
	/// Working values for Chapter in the current mode; in this class they are only zeroed by the
	/// CResultData constructor.
	/// </summary>
	static public int GetWorkStar1(){
		if( GameMode == NORMAL ){
			return ResultDat[Chapter].WkStar1;
		}
		else{
			return HardResultDat[Chapter].WkStar1;
		}
	}

	static public int GetWorkStar2(){
		if( GameMode == NORMAL ){
			return ResultDat[Chapter].WkStar2;
		}
		else{
			return HardResultDat[Chapter].WkStar2;
		}
	}

	static public int GetWorkStar3(){
		if( GameMode == NORMAL ){
			return ResultDat[Chapter].WkStar3;
		}
		else{
			return HardResultDat[Chapter].WkStar3;
		}
	}

	/// <summary>
	/// Counts the stored normal-mode star flags over all stages, giving 0 to 81.
	/// </summary>
	static public int GetAllStarNormal(){
		int cnt =0;
		for(int i = 0; i < AllStage; i++){
			if( GameGlobal.ResultDat[i].NewStar1 ){
				cnt++;
			}
			if( GameGlobal.ResultDat[i].NewStar2 ){
				cnt++;
			}
			if( GameGlobal.ResultDat[i].NewStar3 ){
				cnt++;
			}
		}
		
		return cnt;
	}

	/// <summary>
	/// Same count for the hard-mode results.
	/// </summary>
	static public int GetAllStarHard(){
		int cnt = 0;
		for(int i = 0; i < AllStage; i++){
			if( GameGlobal.HardResultDat[i].NewStar1 ){
				cnt++;
			}
			if( GameGlobal.HardResultDat[i].NewStar2 ){
				cnt++;
			}
			if( GameGlobal.HardResultDat[i].NewStar3 ){
				cnt++;
			}
		}
		
		return cnt;
	}

	/// <summary>
	/// stg indexes ResultDat or HardResultDat directly, so it must lie between 0 and AllStage-1.
	/// </summary>
	static public bool GetResultStar1(int stg){
		bool flg = false;

		if( GameMode == NORMAL ){
			flg = ResultDat[stg].NewStar1;
		}
		else{
			flg = HardResultDat[stg].NewStar1;
		}

		return flg;
	}

	/// <summary>
	/// A stage counts as cleared once its first star is stored.
	/// </summary>
	static public bool CheckClear(int stg){
		return GetResultStar1(stg);
	}

	static public bool GetResultStar2(int stg){
		bool flg = false;

		if( GameMode == NORMAL ){
			flg = ResultDat[stg].NewStar2;
		}
		else{
			flg = HardResultDat[stg].NewStar2;
		}
		
		return flg;
	}

	static public bool GetResultStar3(int stg){
		bool flg = false;
		
		if( GameMode == NORMAL ){
			flg = ResultDat[stg].NewStar3;
		}
		else{
			flg = HardResultDat[stg].NewStar3;
		}
		
		return flg;
	}

	/// <summary>
	/// Adds ClearKoban for each new star, scaled by chapter number. Example: getkoban 50, Chapter 3
	/// and two new stars give 50 + 100*3*2 = 650. Chapter 0, or no new star, adds nothing. Must run
	/// before ResultSave; otherwise GetNewStar sees the stars already stored and returns 0.
	/// </summary>
	static public int SetResultWork(int getkoban){

		int newstar = GetNewStar();

		//>ステージクリアの小判
		getkoban += (ClearKoban * Chapter * newstar);

		return getkoban;
	}

	/// <summary>
	/// Stores flags cumulatively: a score of n sets stars 1 to n for Chapter in the current mode,
	/// never clears any, then writes the backup. Stars are counts, so a score of 2 sets flags 1 and
	/// 2 whichever criterion was missed.
	/// </summary>
	static public void ResultSave(){
		int star = GetStarNum();


		if( star >= 3){
			if( GameMode == NORMAL ){
				ResultDat[Chapter].NewStar3 = true;
			}
			else{
				HardResultDat[Chapter].NewStar3 = true;
			}

			if( GameMode == NORMAL ){
				ResultDat[Chapter].NewStar2 = true;
			}
			else{
				HardResultDat[Chapter].NewStar2 = true;
			}

			if( GameMode == NORMAL ){
				ResultDat[Chapter].NewStar1 = true;
			}
			else{
				HardResultDat[Chapter].NewStar1 = true;
			}
        }

		if( star >= 2){
			if( GameMode == NORMAL ){
				ResultDat[Chapter].NewStar1 = true;
			}
			else{
				HardResultDat[Chapter].NewStar1 = true;
			}

			if( GameMode == NORMAL ){
				ResultDat[Chapter].NewStar2 = true;
			}
			else{
				HardResultDat[Chapter].NewStar2 = true;
			}
        }

		if( star >= 1){
			if( GameMode == NORMAL ){
				ResultDat[Chapter].NewStar1 = true;
			}
			else{
				HardResultDat[Chapter].NewStar1 = true;
			}
        }

		BackUp.Save();
	}

	///< * リザルト情報クラス定義
	public class CResultData{

		public CResultData(){
			NewStar1 = false;
			NewStar2 = false;
			NewStar3 = false;
			WkStar1 = 0;
			WkStar2 = 0;
			WkStar3 = 0;
		}

		public bool NewStar1 {get; set;}	///< ステージ１獲得フラグ
		public bool NewStar2 {get; set;}	///< ステージ２獲得フラグ
		public bool NewStar3 {get; set;}	///< ステージ３獲得フラグ

		public int  WkStar1  {get; set;}	///< ステージ１作業用
		public int  WkStar2  {get; set;}	///< ステージ２作業用
		public int  WkStar3  {get; set;}	///< ステージ３作業用
	};

	///< * 戦績データ領域
	static public GameGlobal.CResultData[] ResultDat;

	///< * ハード戦績データ領域
	static public GameGlobal.CResultData[] HardResultDat;

	///< * チュートリアル終了判定
	///> この処理中に呼び出されたらチュートリアル終了だが、
	///> チュートリアルでもない時も呼び出されるので
	///> 呼び出しのガード処理もついでにやってしまう
	static public bool EndTutorial( int step ){
		bool rt = true;

		if( Tutorial ){
			if( TutorialStep < step ){
				rt = false;
			}
		}

		return rt;
	}

	///< * チュートリアル終了判定
	static public void TutorialClear(){

		TutorialClr = true;
		Tutorial = false;
	}

	///< * チュートリアル終了判定
	static public void TutorialReset(){
		Tutorial = false;
	}

	///< * チュートリアル
	static public void SetupTutorial(){
		Tutorial = false;

		if( GameMode == HARD){
			return;
		}

		if( !TutorialClr ){
			Tutorial = true;
			TutorialStep = 0;
		}
		else if(OptTutorial == true){
			Tutorial = true;
			TutorialStep = 0;
		}
	}


	///< * 戦闘キャラスペック判定
	static public bool ResolutionHalf(){

		bool flg = false;

		if( Application.platform == RuntimePlatform.IPhonePlayer ){
			if( (iOSHardType == iOSHard.DEVICE_IPHONE4) 
			 || (iOSHardType == iOSHard.DEVICE_TOUCH4) 
			 || (iOSHardType == iOSHard.DEVICE_IPAD  ) 
			 || (iOSHardType == iOSHard.DEVICE_IPAD3 ) ){
				flg = true;
			}
		}
		else if( Application.platform == RuntimePlatform.Android ){
		}
		else{
			if( HardSpec == 0 ){
				flg = true;
			}
		}

		return flg;
	}

	///< * 戦闘キャラスペック判定
	static public bool LowSpec(){

		bool flg = false;

		if( Application.platform == RuntimePlatform.IPhonePlayer ){
			if( (iOSHardType == iOSHard.DEVICE_IPHONE3GS) 
			 || (iOSHardType == iOSHard.DEVICE_IPHONE4) 
			 || (iOSHardType == iOSHard.DEVICE_TOUCHLATE2009) 
			 || (iOSHardType == iOSHard.DEVICE_TOUCH4) 
			 || (iOSHardType == iOSHard.DEVICE_IPAD  ) 
			 || (iOSHardType == iOSHard.DEVICE_IPAD3 ) ){
				flg = true;
			}
		}
		else if( Application.platform == RuntimePlatform.Android ){

			if( AndroidHardType == 0){
				flg = true;
			}
		}
		else{
			if( HardSpec == 0 ){
				flg = true;
			}
		}

		return flg;
	}

	///< * 戦闘キャラスペック判定
	static public bool MiddleSpec(){

		bool flg = false;

		if( Application.platform == RuntimePlatform.IPhonePlayer ){
			if( (iOSHardType == iOSHard.DEVICE_IPHONE4S ) 
			 || (iOSHardType == iOSHard.DEVICE_TOUCH5   ) 
			 || (iOSHardType == iOSHard.DEVICE_IPAD2    ) 
			 || (iOSHardType == iOSHard.DEVICE_IPADMINI ) ){
				flg = true;
			}
		}
		else if( Application.platform == RuntimePlatform.Android ){

			if( AndroidHardType == 1){
				flg = true;
			}
		}
		else{
			if( HardSpec == 1 ){
				flg = true;
			}
		}

		return flg;
	}

	///< * 戦闘キャラスペック判定
	static public bool HighSpec(){

		bool flg = false;

		if( Application.platform == RuntimePlatform.IPhonePlayer ){
			if( (iOSHardType == iOSHard.DEVICE_IPHONE5 ) 
			 || (iOSHardType == iOSHard.DEVICE_IPAD4   )  ){
				flg = true;
			}
		}
		else if( Application.platform == RuntimePlatform.Android ){
			if( AndroidHardType == 2){
				flg = true;
			}
		}
		else{
			if( HardSpec == 2 ){
				flg = true;
			}
		}

		return flg;
	}

	///< * ゲーム終了　フラグONと中間ファイル更新
	static public void ClearSave(){

		if( GameMode == HARD ){
			HardClear = true;
		}
		GameClear = true;
		HardPlay = true;
		EDMovie = true;

		BackUp.Save();
	}


	///< * チャプターからページ番号の植えつけ
	static public void ChapterToPage( int chapter ){
		if(chapter <= 0){
			StageSelPage = -1;
		}
		else{
			StageSelPage = ( chapter - 1 ) / 5;
			if( StageSelPage >= 4 ){
				StageSelPage = 4;
			}
		}
	}

    /// <summary>
    /// Keeps the first instance across scene loads and destroys later copies. iOSHard.Initialize
    /// runs before WorkInit, which reads the hardware type from it. The ResolutionWidth and
    /// ResolutionHeight set here may then be halved by WorkInit.
    /// </summary>
    void Awake () {
		if( instance == null){
			instance = gameObject.GetComponent<GameGlobal>();
			DontDestroyOnLoad(gameObject);

			YabusameFont   = _yabusameFont;
			YabusameFontSm = _yabusameFontSm;

			iOSHard.Initialize();

			GameScreenWidth  = DefScreenWidth;
			GameScreenHeight = DefScreenHeight;

			ResolutionWidth  = Screen.width;
			ResolutionHeight = Screen.height;

			WorkInit(); 
			TimeScale = 1f;
			PauseFlg = false;
			SeqExe = false;
			PreScene = "Title";

			DbgChapterInit();

		}
		else{
			Destroy( gameObject );
		}
    }

	/// <summary>
	/// TimeCtl arrays are allocated here, so Pause, ReStart and TimClr must not run before this
	/// Start. Loading the backup overwrites the defaults from WorkInit; when no backup exists,
	/// those defaults are saved at once.
	/// </summary>
	void Start(){
		SubTime.Initialize();
		SubTime.StartDeltaTime();

		TimeCtl.Initialize();

		MelletiaReview.ConnectReview(true) ;

		if( BackUp.Exists() ){
			BackUp.Load();
		}
		else{
			BackUp.Save();
		}

		// Chapter 0 means the loaded scene matched the first name entry or no chapter name at all.
		if( Chapter == 0 ){
			if( HardClear ){
				PlayerMgr.HimeDraw();
			}
		}

	}

    void Update () {
		SubTime.UpdateDeltaTime();

		// Escape, which Unity also reports for the Android back key, quits the application.
		if( Input.GetKey (KeyCode.Escape) ) {
			Application.Quit();
		}
    }

	/// <summary>
	/// Resets all work values to a new-game state and reallocates both result arrays, discarding
	/// earlier records. The hardware types are read before ResolutionHalf, which depends on
	/// iOSHardType.
	/// </summary>
	void WorkInit()
	{
		HPMax 				= FHPMax;
		Chapter				= 0;
		Koban				= 0;

		Skill_Taka 			= 1;
		Skill_Ya		 	= 0;
		Skill_Uma		 	= 0;
		Skill_AtkUp		 	= 0;
		Skill_CoolTime		= 0;
		SKill_Rensya	 	= 0;

		Weapon_Yumi			= 1;
		Weapon_Ya		 	= 1; 

		Item_Onigiri		= 0;
		Item_Drink			= 0;
		Tutorial			= false;
		OptTutorial			= false;
		TutorialStep 		= 0;
		TutorialClr			= false;
		
		// The StageSelPage setter writes into the field for the current GameMode; both fields are
		// then reset explicitly, so all three end at -1.
		StageSelPage        = -1;
		StageSelPageNormal  = -1;
		StageSelPageHard    = -1;

		PauseEnable  		= false;
		DamageNone			= false;

		GameMode = DefaultMode;			


		iOSHardType 	 	= iOSHard.GetHardWareType();
		AndroidHardType	 	= AndroidSpec.GetHardType();

		OrgScreenWidth 	 	=  Screen.width;
		OrgScreenHeight 	=  Screen.height;


		// On the devices ResolutionHalf selects, halves the screen resolution and records the
		// halved size as the working resolution.
		if( ResolutionHalf() ){
			Screen.SetResolution( Screen.width/2, Screen.height/2, true );
			MelletiaBannerViewIni.m_IniBannerHeightSize = 50;

			ResolutionWidth  = Screen.width/2;
			ResolutionHeight = Screen.height/2;
		}


		// The banner height is also set to 50 for a 480x320 screen.
		if( Screen.width == 480 && Screen.height == 320 ){
			MelletiaBannerViewIni.m_IniBannerHeightSize = 50;
		}


		MusicPlay			= true;
		SoundPlay			= true;

		FirstPlayFlg		= false;
		ReviewFlg			= false;
		ReviewCancel		= false;

		///＞クリアデータ
		GameClear			= false;
		HardPlay			= false;
		HardClear			= false;
		NREDMovie			= false; 			
		HDEDMovie			= false;
		ReviewPoint			= false;
		
		SetLangauge();
		
		///）戦績
		ResultDat = new GameGlobal.CResultData[GameGlobal.AllStage];
		HardResultDat = new GameGlobal.CResultData[GameGlobal.AllStage];
		
		for(int i=0; i<GameGlobal.AllStage; i++)
		{
			ResultDat[i] = new GameGlobal.CResultData();
			HardResultDat[i] = new GameGlobal.CResultData();
		}
		

		return;
	}

	public static int GetUpgradeRensya( int lv ){

		int rt = -1;

		if( lv <= (SkillMax-1)){
			rt = UpGradeKoban_Rensya[lv];
		}
		return rt;
	}

	public static int GetUpgradeAtkUp( int lv ){

		int rt = -1;

		if( lv <= (SkillMax-1)){
			rt = UpGradeKoban_AtkUp[lv];
		}
		return rt;
	}

	public static int GetUpgradeCoolTime( int lv ){

		int rt = -1;

		if( lv <= (SkillMax-1)){
			rt = UpGradeKoban_CoolTime[lv];
		}
		return rt;
	}

	public static int GetUpgradeTaka( int lv ){

		int rt = -1;

		if( lv <= (SkillMax-1)){
			rt = UpGradeKoban_Taka[lv];
		}
		return rt;
	}

	public static int GetUpgradeUma( int lv ){

		int rt = -1;

		if( lv <= (SkillMax-1)){
			rt = UpGradeKoban_Uma[lv];
		}
		return rt;
	}

	public static int GetUpgradeYa( int lv ){

		int rt = -1;

		if( lv <= (SkillMax-1)){
			rt = UpGradeKoban_Ya[lv];
		}
		return rt;
	}

	/// <summary>
	/// True when at least one of the six skills is below SkillMax and Koban covers its next cost.
	/// Example: Skill_AtkUp 0 with Koban 700 meets the 650 cost. At SkillMax the cost getter
	/// returns -1, so only the level test keeps maxed skills out.
	/// </summary>
	public static bool IsItemBuy(){

		bool rt = false;
		
		if( Koban >= GetUpgradeAtkUp(Skill_AtkUp) && Skill_AtkUp < GameGlobal.SkillMax  ){
			rt = true;
		}
		if( Koban >= GetUpgradeCoolTime(Skill_CoolTime) && Skill_CoolTime < GameGlobal.SkillMax  ){
			rt = true;
		}
		if( Koban >= GetUpgradeRensya(SKill_Rensya) && SKill_Rensya < GameGlobal.SkillMax  ){
			rt = true;
		}
		if( Koban >= GetUpgradeTaka(Skill_Taka) && Skill_Taka < GameGlobal.SkillMax  ){
			rt = true;
		}
		if( Koban >= GetUpgradeYa(Skill_Ya) && Skill_Ya < GameGlobal.SkillMax  ){
			rt = true;
		}
		if( Koban >= GetUpgradeUma(Skill_Uma) && Skill_Uma < GameGlobal.SkillMax  ){
			rt = true;
		}
		return rt;
	}

	/// <summary>
	/// Sets Chapter from the loaded scene name by its position in cname, so "chapter007" gives 7;
	/// an unmatched name leaves Chapter unchanged, which is 0 after WorkInit. Any chapter past 1
	/// turns the tutorial off.
	/// </summary>
	private void DbgChapterInit()
	{
		string scene = Application.loadedLevelName;

		string[] cname = {      "null",
								"chapter001",
								"chapter002",
								"chapter003",
								"chapter004",
								"chapter005",
								"chapter006",
								"chapter007",
								"chapter008",
								"chapter009",
								"chapter010",
								"chapter011",
								"chapter012",
								"chapter013",
								"chapter014",
								"chapter015",
								"chapter016",
								"chapter017",
								"chapter018",
								"chapter019",
								"chapter020",
								"chapter021",
								"chapter022",
								"chapter023",
								"chapter024",
								"chapter025",
								"chapter026"};

		for(int i = 0; i < cname.Length; i++){
			if( scene.CompareTo(cname[i]) == 0 ){
				Chapter = i;
				break;
			}
		}

		if( Chapter > 1){
			Tutorial = false;
		}

	}

	/// <summary>
	/// Saves whenever the application is paused, for example when sent to the background.
	/// </summary>
	private void OnApplicationPause(bool pause) {
		if (pause) {
			BackUp.Save();
   	}
	 }
	
	/// <summary>
	/// English unless the system language is Japanese.
	/// </summary>
	void SetLangauge(){
		
		Laungage = EN;
		
		if( Application.systemLanguage == SystemLanguage.Japanese ){
			Laungage = JP;
		}
	}
}

/*
 * Drives scene changes for the whole game as a singleton state machine that persists across scene
 * loads. Static entry points such as NextScene, Retry, Result, GameOver and Title set mState, the
 * target chapter and the timer, and raise m_NextSecne; Update then advances one state per frame or
 * timeout. A chapter change fades out and tears down the current set data, picks a movie scene or
 * goes on to load the chapter's set file, loads the scene asynchronously, shows tips and then
 * starts play. Result handling adds an optional interstitial ad and a review prompt before going
 * to the next chapter, the title or a retry.
 */
using UnityEngine;
using System;
using YbUtil;

/// <summary>
/// シーケンス制御
/// シーン切り替え
/// 各ロードのタイミング
/// 戦闘シーン開始タイミング
/// </summary>
public class Sequence : MonoBehaviour
{
		/// <summary>
		/// Set by the first Awake; every static entry point dereferences it, so they need a live
		/// Sequence.
		/// </summary>
		public static Sequence instance = null;

		/// <summary>
		/// Gates Update: until an entry point sets it, no state runs.
		/// </summary>
		private bool m_NextSecne;
		private int mState;
		/// <summary>
		/// Shared timer for the timed states, reset by the entry points and by several transitions.
		/// </summary>
		private float m_Tim;
		/// <summary>
		/// Set by Retry and consumed by SETDELETE, which then skips any movie and reloads the same
		/// chapter.
		/// </summary>
		private bool mRetry; //プレイヤーの負けによるリトライ
		/// <summary>
		/// Chapter the sequence is moving to; copied into GameGlobal.Chapter at SCENELOAD or in
		/// RTMovie, and used to index the scene and set-file tables.
		/// </summary>
		private int mNextChapter;
		/// <summary>
		/// Whether an interstitial was requested for this result; RESFADEOUT then waits for the ad
		/// to end.
		/// </summary>
		private bool mInterstitalAd;
		/// <summary>
		/// False when LoadingMessage showed no tip, which shortens the tips wait to 0.1 s.
		/// </summary>
		private bool mTipsFlg;
		/// <summary>
		/// mOldTim and mTipsTim are two clocks started at the scene load; TIPSWAIT ends when either
		/// reaches mTipsLimit.
		/// </summary>
		private float mOldTim;
		private float mTipsTim;
		/// <summary>
		/// Last chapter with a stage; NextScene past it (26 + 1 = 27) sends SETDELETE to the ending
		/// movie.
		/// </summary>
		private int mStageMax = 26;
		/// <summary>
		/// Frames counted in TIPSCNT after the load completes.
		/// </summary>
		private int mSeqCnt;
		private float mTipsLimit = 3.0f;
		/// <summary>
		/// Set by OnApplicationPause when the app resumes during REVIEWWAIT.
		/// </summary>
		private bool m_ReviewBack;

		/// <summary>
		/// シーケンスの状態
		/// </summary>
		private enum ESeqState
		{
				ESEQ_NONE = 0,
				ESEQ_NEXTSCENE,
				ESEQ_SETSKIP,
				ESEQ_SETDELETE,
				ESEQ_NOWLOADING,
				ESEQ_SETLOAD,
				ESEQ_SETLOADWAIT,
				ESEQ_SCENELOAD,
				ESEQ_LOADWAIT,
				ESEQ_TIPSCNT,
				ESEQ_TIPSWAIT,
				ESEQ_GAMESTART,
				ESEQ_RESULT,
				ESEQ_RESULTEXE,
				ESEQ_ADWAIT,
				ESEQ_REVIEW,
				ESEQ_REVIEWWAIT,
				ESEQ_REVIEWMSGEND,
				ESEQ_RESFADEOUT,
				ESEQ_BOSSRES,
				ESEQ_OPMOVIE,
				ESEQ_RTMOVIE,
				ESEQ_RTLOAD,
				ESEQ_BOSSMOVIE,
				ESEQ_EDMOVIE,
				ESEQ_GAMECLEAR,
				ESEQ_GAMECLEARALERT,
				ESEQ_GAMEOVER,
				ESEQ_GAMEOVER_TEXT,
				ESEQ_GAMEOVER_MENU,
				/// <summary>
				/// Also entered by Title for every return to the title screen, not only after a
				/// game over.
				/// </summary>
				ESEQ_GAMEOVER_FADE,
				ESEQ_TITLELOAD,
		};

		/// <summary>
		/// Scene names indexed by chapter 0 to 26 (27 entries); indexes 0 and 1 share the first
		/// chapter's scene.
		/// </summary>
		private static string[] scenetbl = {
				"chapter001",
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
				"chapter026",
		};

		/// <summary>
		/// Set-file names per chapter for normal mode, indexed by mNextChapter like scenetbl;
		/// setfiletbl_hard serves the other GameMode.
		/// </summary>
		private string[] setfiletbl_normal = {
				"Chpter01_N",
				"Chpter01_N",
				"Chpter02_N",
				"Chpter03_N",
				"Chpter04_N",
				"Chapter5_N",
				"Chpter06_N",
				"Chpter07_N",
				"Chpter08_N",
				"Chpter09_N",
				"Chpter10_N",
				"Chpter011_N",
				"Chpter012_N",
				"Chpter013_N",
				"Chpter014_N",
				"Chpter15_N",
				"Chpter016_N",
				"Chpter017_N",
				"Chpter018_N",
				"Chpter019_N",
				"Chpter20_N",
				"Chpter021_N",
				"Chpter022_N",
				"Chpter023_N",
				"Chpter024_N",
				"Chpter25_N",
				"Chpter26_N",
		};
	
		private string[] setfiletbl_hard = {
				"Chpter01",
				"Chpter01",
				"Chpter02",
				"Chpter03",
				"Chpter04",
				"Chapter5",
				"Chpter06",
				"Chpter07",
				"Chpter08",
				"Chpter09",
				"Chpter10",
				"Chpter011",
				"Chpter012",
				"Chpter013",
				"Chpter014",
				"Chpter15",
				"Chpter016",
				"Chpter017",
				"Chpter018",
				"Chpter019",
				"Chpter20",
				"Chpter021",
				"Chpter022",
				"Chpter023",
				"Chpter024",
				"Chpter25",
				"Chpter26",
		};
	
		/// <summary>
		/// Pending async scene load, polled by LOADWAIT, RTLOAD and TITLELOAD.
		/// </summary>
		private AsyncOperation mAsync;

	
		public static void SceneLoad ()
		{
			
				// Loads the scene for GameGlobal.Chapter, which SCENELOAD sets to mNextChapter
				// just before calling this.
				instance.mAsync = Application.LoadLevelAsync (scenetbl [GameGlobal.Chapter]);
				Time.timeScale = 1.0f;
		}
	
		/// <summary>
		/// パワーアップ画面へ
		/// </summary>
		public static void UpgradeScene ()
		{
				// Targets the next chapter; NEXTSCENE then waits 2.5 s before fading and tearing
				// down.
				instance.mNextChapter = GameGlobal.Chapter;
				instance.mNextChapter++;
				instance.mState = (int)ESeqState.ESEQ_NEXTSCENE;
				instance.m_NextSecne = true;
		}
		
		/// <summary>
		/// ゲームスタートボタン
		/// ミニ忍者が地面に着くまでの演出を飛ばした時
		/// </summary>
		public static void StartStage ()
		{
				// Start skips its direct-launch setup while SeqExe is true; the chapter is not
				// advanced, so SETDELETE routes by the current one, and chapter 0 goes to the
				// opening movie.
				GameGlobal.SeqExe = true;
				instance.mNextChapter = GameGlobal.Chapter;
				instance.mState = (int)ESeqState.ESEQ_SETDELETE;
				instance.m_NextSecne = true;
				instance.m_Tim = 0.0f;
				FadeOut.On ();
		}

		/// <summary>
		/// ボス戦以外からの勝利。
		/// 次のシーンへ
		/// </summary>
		public static void NextScene ()
		{
				GameGlobal.DamageNone = true;
				GameGlobal.TimClr ();
				// Example: from chapter 4 the target becomes 5, which SETDELETE routes to the
				// chapter 5 RT movie.
				instance.mNextChapter = GameGlobal.Chapter;
				instance.mNextChapter++;
				instance.mState = (int)ESeqState.ESEQ_SETDELETE;
				instance.m_NextSecne = true;
				instance.m_Tim = 0.0f;
				FadeOut.On ();
		}
		/// <summary>
		/// ボス戦勝利時、リザルトへの前に演出部分をいれたので
		/// </summary>
		public static void BossNextScene ()
		{
				GameGlobal.DamageNone = true;
				// Leaves mNextChapter unchanged and waits 1 s in SETSKIP before loading that
				// chapter's set data, bypassing teardown and movie routing.
				instance.mState = (int)ESeqState.ESEQ_SETSKIP;
				instance.m_NextSecne = true;
				FadeOut.On ();
		}
		
		/// <summary>
		/// リトライ
		/// </summary>
		public static void Retry ()
		{
				GameGlobal.DamageNone = true;
				// Keeps mNextChapter as is; mRetry makes SETDELETE reload it without any movie.
				instance.mState = (int)ESeqState.ESEQ_SETDELETE;
				instance.m_NextSecne = true;
				instance.m_Tim = 0.0f;
				instance.mRetry = true;
				GameGlobal.TutorialReset ();
				FadeOut.On ();
		}
		/// <summary>
		/// ゲームオーバー
		/// </summary>
		public static void GameOver ()
		{
				GameGlobal.DamageNone = true;
				GameGlobal.TimClr ();
				GameUI.UIDisable ();
				Time.timeScale = 1.0f;
				// No fade here; GAMEOVER waits 0.8 s, shows the game-over text and then the menu.
				instance.mState = (int)ESeqState.ESEQ_GAMEOVER;
				instance.m_NextSecne = true;
				instance.m_Tim = 0.0f;
		}
		
		/// <summary>
		/// リザルト
		/// </summary>
		public static void Result ()
		{
				GameGlobal.DamageNone = true;
				GameGlobal.PauseEnable = false;
				GameUI.UIDisable ();
				instance.m_NextSecne = true;
				instance.m_Tim = 0.0f;
				// RESULT waits 2.3 s before deciding on an ad and opening the result UI.
				instance.mState = (int)ESeqState.ESEQ_RESULT;
		}
		
		/// <summary>
		/// ボス戦勝利後のリザルト
		/// </summary>
		public static void BossResult ()
		{
				GameGlobal.DamageNone = true;
				GameGlobal.PauseEnable = false;
				GameUI.UIDisable ();
				instance.m_NextSecne = true;
				instance.m_Tim = 0.0f;
				// Same steps as Result; RESULT itself checks IsBossStage to stop the player
				// differently.
				instance.mState = (int)ESeqState.ESEQ_RESULT;
		}
		
		public static void Title (int chapter)
		{
				// Goes to the title through GAMEOVER_FADE, which waits for this fade-out, clears
				// set data and loads the title scene.
				GameGlobal.ChapterToPage (chapter);
				BossSound.InstDestroy ();
		
				GameGlobal.DamageNone = true;
				GameGlobal.TutorialReset ();
				instance.mState = (int)ESeqState.ESEQ_GAMEOVER_FADE;
				instance.m_NextSecne = true;
				GameGlobal.TutorialReset ();
				FadeOut.On ();
		}
		

		/// <summary>
		/// EDムービー実行後のエンディング表示
		/// </summary>
		public static void EDMovieEnd ()
		{
				// Does not set m_NextSecne; it relies on the earlier transition that led to the
				// ending movie having raised it.
				instance.mState = (int)ESeqState.ESEQ_GAMECLEAR;
		}
	
	
		// Use this for initialization
		void Awake ()
		{
				// The first instance survives scene loads, and any later copy brought in by a
				// scene destroys itself before touching state.
				if (instance == null) {
						instance = gameObject.GetComponent<Sequence> ();
						DontDestroyOnLoad (gameObject);
				} else {
						Destroy (this.gameObject);
						return;
				}

				m_NextSecne = false;
				m_Tim = 0.0f;

				mState = (int)ESeqState.ESEQ_NONE;
		}
	
		// Use this for initialization
		void Start ()
		{
				mInterstitalAd = false;
				mRetry = false;
				// SeqExe false means the scene was not reached through this sequence, so play is
				// started here for the current chapter.
				if (GameGlobal.SeqExe == false) {
						mNextChapter = GameGlobal.Chapter;
						BGMPlay ();
						BossControl.BossStart ();
						GameUI.UIEnable ();
				}

		}
	
		// Update is called once per frame
		void Update ()
		{

				if (m_NextSecne == false) {
						return;
				}
			
				switch (mState) {
				case (int)ESeqState.ESEQ_NEXTSCENE:
						m_Tim += Time.deltaTime;

						// After 2.5 s, fades and continues like NextScene with the chapter already
						// chosen.
						if (m_Tim >= 2.5f) {
								FadeOut.On ();
								m_Tim = 0.0f;
								mState = (int)ESeqState.ESEQ_SETDELETE;
						}
						break;
			
				case (int)ESeqState.ESEQ_SETSKIP:
						m_Tim += Time.deltaTime;
						if (m_Tim >= 1.0f) {
								m_Tim = 0.0f;
								mState = (int)ESeqState.ESEQ_SETLOAD;
						}
						break;
			
				case (int)ESeqState.ESEQ_SETDELETE:
						m_Tim += Time.deltaTime;
				
						// After 1.2 s of fade, drops boss sound, loaded sets and stage player data
						// and forces a GC before the next load.
						if (m_Tim >= 1.2f) {
								BossSound.InstDestroy ();
								m_Tim = 0.0f;
								AsbSetLoadMgr.ListClear ();
								SetSystemMgr.AllDelete ();
								PlayerMgr.StageClr ();
								System.GC.Collect ();
								if (mRetry == false) {
										// Routing for a new chapter: 0 goes to the opening movie,
										// 5, 10, 15, 20 and 25 to an RT movie, 26 to the boss
										// movie, and the rest straight to set loading.
										switch (mNextChapter) {
										case 0:
												mState = (int)ESeqState.ESEQ_OPMOVIE;
												break;
										case 5:
										case 10:
										case 15:
										case 20:
										case 25:
												mState = (int)ESeqState.ESEQ_RTMOVIE;
												break;
										case 26:
												mState = (int)ESeqState.ESEQ_BOSSMOVIE;
												break;
										default:
												mState = (int)ESeqState.ESEQ_SETLOAD;
												break;
										}
										// Past the last stage (for example 27) overrides the
										// routing above with the ending movie.
										if (mNextChapter > mStageMax) {
												mState = (int)ESeqState.ESEQ_EDMOVIE;
										}
								} else {
										// Retry keeps the chapter and skips movies.
										mRetry = false;
										mState = (int)ESeqState.ESEQ_SETLOAD;
								}
						}
				
						break;
				
				case (int)ESeqState.ESEQ_NOWLOADING:
						break;
			
				case (int)ESeqState.ESEQ_SETLOAD:
						// Shows a tip, starts loading the set file for mNextChapter, then waits
						// for it.
						m_Tim = 0.0f;
						LoadingMessage ();
						SetFileLoad ();
						mState = (int)ESeqState.ESEQ_SETLOADWAIT;
						break;
				
				case (int)ESeqState.ESEQ_SETLOADWAIT:
						m_Tim += Time.deltaTime;
						
						if (AsbSetLoadMgr.IsLoaded ()) {
								// Set data is paused once loaded so it stays idle until GAMESTART
								// restarts it.
								SetSystemMgr.Pause ();

								mState = (int)ESeqState.ESEQ_SCENELOAD;
						}
						break;
			
				case (int)ESeqState.ESEQ_SCENELOAD:
						// Cleared so TIPSCNT can wait until the new scene's player is set again.
						PlayerMgr.instance = null;
						GameGlobal.TimClr ();
						GameGlobal.DamageNone = false;
						// The target chapter becomes current here, before SceneLoad indexes
						// scenetbl with it.
						GameGlobal.Chapter = mNextChapter;
						SceneLoad ();
						// Both tip clocks start at the scene load request.
						mOldTim = Time.time;
			
						mTipsTim = 0.0f;
						mState = (int)ESeqState.ESEQ_LOADWAIT;
						break;
				
				case (int)ESeqState.ESEQ_LOADWAIT:
						mTipsTim += Time.deltaTime;
			
						if (mAsync.isDone) {
								mSeqCnt = 0;
								FadeIn.On ();
								// Fade-in is started but held paused while tips show.
								FadeIn.Pause ();
								GameUI.UIDisable ();
								mState = (int)ESeqState.ESEQ_TIPSCNT;
								mTipsLimit = 3.0f;
								if (mTipsFlg == false) {
										//チュートリアルもコンセプトムービーも無く、ロードも完了したらデモを飛ばして、
										//キャラボタンが出ている所まで行く
										mTipsLimit = 0.1f;
								}
						}
						break;
			
				case (int)ESeqState.ESEQ_TIPSCNT:
						//1,2フレームで描画
						mSeqCnt++;
						// Waits at least 3 frames and for a player to exist in the new scene.
						if (mSeqCnt >= 3 && PlayerMgr.instance != null) {
								mState = (int)ESeqState.ESEQ_TIPSWAIT;
						}
						break;

				case (int)ESeqState.ESEQ_TIPSWAIT:
						Time.timeScale = 1.0f;
						mTipsTim += Time.deltaTime;
						FadeIn.Pause ();

						// Example: with a tip shown the wait is 3 s; with none it is 0.1 s, so
						// play starts almost at once.
						if (Time.time - mOldTim >= mTipsLimit || mTipsTim >= mTipsLimit) {
								TipsUI.Close ();
								mState = (int)ESeqState.ESEQ_GAMESTART;
						}
						break;

				case (int)ESeqState.ESEQ_GAMESTART:
						// Chapter 1 starts the tutorial; every other chapter turns it off.
						if (GameGlobal.Chapter == 1) {
								GameGlobal.SetupTutorial ();
								PlayerMgr.GetParam ().TutorialStart ();
						} else {
								GameGlobal.Tutorial = false;
						}
						
						// Restarts what was paused during loading, in the order set data, fade,
						// BGM, player, boss, UI.
						SetSystemMgr.ReStart ();

						FadeIn.ReStart ();
						BGMPlay ();
						PlayerMgr.RunStart ();
						BossControl.BossStart ();
						GameUI.UIEnable ();
			
						mState = (int)ESeqState.ESEQ_NONE;
						break;

						//リザルト開始演出
				case (int)ESeqState.ESEQ_RESULT:
						m_Tim += Time.deltaTime;

						if (m_Tim >= 2.3f) {
								mInterstitalAd = false;
								// An ad is requested only when no review prompt is due, ads are
								// enabled, the chapter is below 25 and ads were not purchased.
								if (IsReview () == false) {
										mInterstitalAd = GameGlobal.InterstitalAd;
										if (GameGlobal.Chapter >= 25) {
												mInterstitalAd = false;
										}
										if (GameGlobal.AdPurchace == true) {
												mInterstitalAd = false;
										}
								}

								if (mInterstitalAd == true) {
										AdMgr.Interstital ();
								}

								// Outside boss stages the run stops and stage data clears; in boss
								// stages only input and footsteps stop.
								if (GameGlobal.IsBossStage () == false) {
										PlayerMgr.RunStop ();
										PlayerMgr.StageClr ();
								} else {
										PlayerMgr.InputDisable ();
										PlayerMgr.AshiotoStop ();
								}
			
								GameUI.ZeniInVisible ();
								GameGlobal.TimClr ();
								BossSound.InstDestroy ();
			
								ResultMgr.UIStart ();
								mState = (int)ESeqState.ESEQ_RESULTEXE ;
						}
						break;
				
				case (int)ESeqState.ESEQ_RESULTEXE:
						// -1 means nothing has been chosen yet on the result UI.
						if (ResultMgr.ResultSelect () != -1) {
								if (IsReview () == true) {
										AlertUI.On2 (YbText.GetLang (YbText.Review));
										mState = (int)ESeqState.ESEQ_REVIEW;
								} else {
										mState = (int)ESeqState.ESEQ_RESFADEOUT;

										// With an ad requested, ADWAIT shows it after 2 s while
										// the fade-out runs.
										if (GameGlobal.AdPurchace == false && mInterstitalAd == true) {
												m_Tim = 0.0f;
												mState = (int)ESeqState.ESEQ_ADWAIT;
										}

										FadeOut.On ();
								}
						}
						break;
			
				case (int)ESeqState.ESEQ_ADWAIT:
						m_Tim += Time.deltaTime;

						if (m_Tim >= 2.0f) {
								AdMgr.InterstitalDraw ();
								mState = (int)ESeqState.ESEQ_RESFADEOUT;
						}
						break;
			

				case (int)ESeqState.ESEQ_REVIEW:
						if (AlertUI.IsClosed () == true) {
								// Button 0 accepts: the review URL opens and REVIEWWAIT waits for
								// the app to come back.
								if (AlertUI.BtnSelect () == 0) {
										m_ReviewBack = false;
			
										//レビューしました
			
										GameGlobal.ReviewPoint = true;
										BackUp.Save ();
			
										Application.OpenURL (GameGlobal.ReviewURL ());
										mInterstitalAd = false;
										mState = (int)ESeqState.ESEQ_REVIEWWAIT;
								
								} else {
										// Any other button declines: the prompt is marked done and
										// the same ad rules as RESULT apply before fading out.
										GameGlobal.ReviewCancel = true;
										GameGlobal.ReviewFlg = true;
										BackUp.Save ();
										FadeOut.On ();
										mState = (int)ESeqState.ESEQ_RESFADEOUT;
										mInterstitalAd = false;

										if (GameGlobal.Chapter < 25 && GameGlobal.AdPurchace == false) {
												if (GameGlobal.InterstitalAd == true) {
														AdMgr.Interstital ();
														mInterstitalAd = GameGlobal.InterstitalAd;
														m_Tim = 0.0f;
														mState = (int)ESeqState.ESEQ_ADWAIT;
												}
										}
								}
						}
						break;
			
				case (int)ESeqState.ESEQ_REVIEWWAIT:
						// Set when the app resumes from the review page; grants 3000 Koban once
						// and clears the pending review point.
						if (m_ReviewBack == true) {
								AlertUI.On1 (YbText.GetLang (YbText.ReviewThankyou));
				
								SoundMgr.SEPlay (SoundID.SE_GETCOIN);
				
								GameGlobal.Koban += 3000;
				
								GameGlobal.ReviewFlg = true;
								GameGlobal.ReviewPoint = false;
								BackUp.Save ();
				
								mState = (int)ESeqState.ESEQ_REVIEWMSGEND;
						}
						break;
			
				case (int)ESeqState.ESEQ_REVIEWMSGEND:
						if (AlertUI.IsClosed ()) {
								FadeOut.On ();
								mState = (int)ESeqState.ESEQ_RESFADEOUT;
						}
						break;
			
				case (int)ESeqState.ESEQ_RESFADEOUT:
						// Waits for the fade and, if an ad was requested, for it to close, then
						// acts on the result choice.
						if (FadeOut.IsEnd () == true) {
								if (mInterstitalAd == true) {
										if (AdMgr.IsInterstitalEnd () == true) {
												ResultNext (ResultMgr.ResultSelect ());
										}
								} else {
										ResultNext (ResultMgr.ResultSelect ());
								}
						}
				
						break;
			
				case (int)ESeqState.ESEQ_OPMOVIE:
						Application.LoadLevel ("OpMovie");
						mState = (int)ESeqState.ESEQ_NONE;
						break;
			
				case (int)ESeqState.ESEQ_RTMOVIE:
						// RTMovie also sets GameGlobal.Chapter to the target.
						mAsync = RTMovie ();
						mState = (int)ESeqState.ESEQ_RTLOAD;
						break;
			
				case (int)ESeqState.ESEQ_RTLOAD:
						// After the RT scene loads, the sequence idles until another entry point
						// is called, such as BossNextScene from MovieTex when a movie ends.
						if (mAsync.isDone) {

								mState = (int)ESeqState.ESEQ_NONE;
						}
						break;
			
				case (int)ESeqState.ESEQ_BOSSMOVIE:
						// Synchronous load; TimeCtl and SubTime time scales are cleared along with
						// Time.timeScale.
						Application.LoadLevel ("BossMovie");
						Time.timeScale = 1.0f;
						TimeCtl.TimeScaleClr ();
						SubTime.TimeScaleClr ();

						mState = (int)ESeqState.ESEQ_NONE;
						break;
			
				case (int)ESeqState.ESEQ_EDMOVIE:
						Application.LoadLevel ("EDMovie");
						Time.timeScale = 1.0f;
						TimeCtl.TimeScaleClr ();
						SubTime.TimeScaleClr ();

						mState = (int)ESeqState.ESEQ_NONE;
						break;
			
				case (int)ESeqState.ESEQ_GAMECLEAR:
						GameGlobal.StageSelPage = -1;
						Application.LoadLevel ("GameClear");
						mState = (int)ESeqState.ESEQ_NONE;
						break;
			
				case (int)ESeqState.ESEQ_GAMEOVER:
						m_Tim += Time.deltaTime;
				
						if (m_Tim >= 0.8f) {
								ResultTextUI.In (ResultTextUI.GAMEOVER);
								mState = (int)ESeqState.ESEQ_GAMEOVER_TEXT;
						}
						break;
			
				case (int)ESeqState.ESEQ_GAMEOVER_TEXT:
						if (ResultTextUI.IsEnd ()) {
								if (GameGlobal.IsBossStage () == false) {
										PlayerMgr.RunStop ();
								} else {
										PlayerMgr.AshiotoStop ();
								}
								GameOverUI.On ();
								mState = (int)ESeqState.ESEQ_GAMEOVER_MENU;
						}
						break;
			
				// Does nothing; leaving needs an entry point such as Retry or Title to set a new
				// state.
				case (int)ESeqState.ESEQ_GAMEOVER_MENU:
						break;
			
				case (int)ESeqState.ESEQ_GAMEOVER_FADE:
						if (FadeOut.IsEnd () == true) {
								LoadingMessage ();
								mTipsTim = 0.0f;
								AsbSetLoadMgr.ListClear ();
								SetSystemMgr.AllDelete ();
								// Chapter is reset to 0 before the title scene loads.
								GameGlobal.Chapter = 0;

								mAsync = Application.LoadLevelAsync ("title");
								Time.timeScale = 1.0f;
								TimeCtl.TimeScaleClr ();
								SubTime.TimeScaleClr ();
								mState = (int)ESeqState.ESEQ_TITLELOAD;
						}
						break;

				case (int)ESeqState.ESEQ_TITLELOAD:
						mTipsTim += Time.deltaTime;

						if (mAsync.isDone) {
								TipsUI.Close ();
								mState = (int)ESeqState.ESEQ_NONE;
						}
						break;
				}
		}

		/// <summary>
		/// リプレイ演出
		/// 各章ドン
		/// </summary>
		/// <returns>The mode.</returns>
		private AsyncOperation RTMovie ()
		{
				// Only the five chapters SETDELETE routes here have a scene; any other value
				// returns null.
				AsyncOperation ret = null;
		
				GameGlobal.Chapter = mNextChapter;
			
				switch (mNextChapter) {
				case 5:
						ret = Application.LoadLevelAsync ("Genbu_RT");
						break;
				case 10:
						ret = Application.LoadLevelAsync ("Byakko_RT");
						break;
				case 15:
						ret = Application.LoadLevelAsync ("Seiryu_RT");
						break;
				case 20:
						ret = Application.LoadLevelAsync ("Suzaku_RT");
						break;
				case 25:
						ret = Application.LoadLevelAsync ("Onmyouji_RT");
						break;
				}
		
				Time.timeScale = 1.0f;

				return ret;
		}

		/// <summary>
		/// 敵とかBGのロード指示
		/// </summary>
		private void SetFileLoad ()
		{
				// mNextChapter must be 0 to 26 to index the 27-entry tables; GameMode picks the
				// normal or hard sets.
				if (GameGlobal.GameMode == GameGlobal.NORMAL) {
						SetSystemMgr.Load (setfiletbl_normal [mNextChapter]);
				} else {
						SetSystemMgr.Load (setfiletbl_hard [mNextChapter]);
				}
		}

		/// <summary>
		/// BGM指定
		/// </summary>
		private void BGMPlay ()
		{
				// Chapter 0 has no BGM; chapters 5, 10, 15, 20, 25 and 26 use boss BGM, the rest
				// BGM_SOUGEN.
				if (mNextChapter == 0) {
						return;
				}
				if (mNextChapter == 5 ||
						mNextChapter == 10 ||
						mNextChapter == 15 || mNextChapter == 20 || mNextChapter == 25) {
						BossSound.BgmPlay ();
				} else if (mNextChapter == 26) {
						BossSound.BgmPlay ();
				} else {
						SoundMgr.BGMPlay (SoundID.BGM_SOUGEN);
				}
		}
	
		/// <summary>
		/// リザルト選択後
		/// </summary>
		/// <param name="idx">Index.</param>
		private void ResultNext (int idx)
		{
				// 0 next chapter, 1 title at the current chapter, 2 retry; any other value does
				// nothing, so RESFADEOUT calls again next frame.
				switch (idx) {
				case 0:
						//次
						NextScene ();
						break;
			
				case 1:
						//戻る
						Title (GameGlobal.Chapter);
						break;
			
				case 2:
						//リトライ
						Retry ();
						break;
				}
		}

		/// <summary>
		/// レビューのポップアップ可否
		/// </summary>
		/// <returns><c>true</c>, if review was ised, <c>false</c> otherwise.</returns>
		private bool IsReview ()
		{
				bool ret = false;
		
				// True only when a review is requested, not yet handled, and the chapter is 5, 10,
				// 15, 20 or 25.
				if (GameGlobal.ReviewReq == false) {
						return false;
				}

				if (GameGlobal.ReviewFlg == true) {
						return false;
				}
		
				if (GameGlobal.Chapter == 5 || GameGlobal.Chapter == 10 || GameGlobal.Chapter == 15 || GameGlobal.Chapter == 20 || GameGlobal.Chapter == 25) {
						ret = true;
				}
		
				return ret;
		}
	
		/// <summary>
		/// ロード中に表示するTIPS
		/// </summary>
		private void LoadingMessage ()
		{
				mTipsFlg = false;
				// Boss and RT chapters show a tip only on middle or low spec devices; elsewhere
				// mTipsFlg stays false.
				if (mNextChapter == 5 || mNextChapter == 10 || mNextChapter == 15 || mNextChapter == 20 || mNextChapter == 25 || mNextChapter == 26) {
						if (GameGlobal.MiddleSpec () == false && GameGlobal.LowSpec () == false) {
								return;
						}
				}
		
				mTipsFlg = true;
				// The int overload excludes the upper bound, giving 0 to 12, one per tip.
				int random = UnityEngine.Random.Range (0, 13);
			
				switch (random) {
				case 0:
						TipsUI.In (YbText.GetLang (YbText.Tips1));
						break;

				case 1:
						TipsUI.In (YbText.GetLang (YbText.Tips2));
						break;

				case 2:
						TipsUI.In (YbText.GetLang (YbText.Tips3));
						break;
			
				case 3:
						TipsUI.In (YbText.GetLang (YbText.Tips4));
						break;
			
				case 4:
						TipsUI.In (YbText.GetLang (YbText.Tips5));
						break;
			
				case 5:
						TipsUI.In (YbText.GetLang (YbText.Tips6));
						break;
				
				case 6:
						TipsUI.In (YbText.GetLang (YbText.Tips7));
						break;
			
				case 7:
						TipsUI.In (YbText.GetLang (YbText.Tips8));
						break;
			
				case 8:
						TipsUI.In (YbText.GetLang (YbText.Tips9));
						break;

				case 9:
						TipsUI.In (YbText.GetLang (YbText.Tips10));
						break;
			
				case 10:
						TipsUI.In (YbText.GetLang (YbText.Tips11));
						break;

				case 11:
						TipsUI.In (YbText.GetLang (YbText.Tips12));
						break;

				case 12:
						TipsUI.In (YbText.GetLang (YbText.Tips13));
						break;
				}
				// On the chapter path SCENELOAD sets mOldTim again after this.
				mOldTim = Time.time;
		}
		private void OnApplicationPause (bool pause)
		{
				// Returning to the app while waiting on the review page lets REVIEWWAIT grant the
				// reward.
				if (pause == false && mState == (int)ESeqState.ESEQ_REVIEWWAIT) {
						m_ReviewBack = true;
				}
		}
}

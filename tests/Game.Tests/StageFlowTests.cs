/*
 * Runs chapters end to end through Sequence: loading a chapter's set and scene, the tip and fades
 * before the run, the result and game-over windows, the movies around boss chapters and the
 * ending, and the review offer. StartChapter boots, sets GameGlobal.Chapter and waits until the
 * chapter's scene has a running player. Tap waits for a button to exist, allows 40 steps for its
 * window animation, then taps it. Windows and texts are found by GameObject path.
 */
using System.Linq;
using UnityEngine;
using UnityPlayer;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests {
	public class StageFlowTests {
		// Waits for a window's button, lets its animation end and taps it.
		static void Tap(string button) {
			Until(() => GameObject.Find(button) != null);
			Host.Step(40);
			Commands.Tap(button);
		}

		static bool Running(string scene) {
			// The scene name is built with three digits, so chapter 2 is "chapter002"; a player
			// must exist and be running.
			return Application.loadedLevelName == scene && PlayerMgr.GetPlayer() != null && PlayerMgr.GetPlayer().m_Run;
		}

		static void StartChapter(int chapter) {
			TestGame.Boot();
			GameGlobal.Chapter = chapter;
			Sequence.StartStage();
			Until(() => Running("chapter" + chapter.ToString("000")));
		}

		static string Text(string name) {
			return GameObject.Find(name).GetComponent<tk2dTextMesh>().text;
		}

		[Fact]
		public void StartStageLoadsTheChaptersSetAndSceneShowsATipThenStartsTheRun() {
			TestGame.Boot();
			GameGlobal.Chapter = 2;
			Sequence.StartStage();
			Host.Step(30);
			Assert.False(FadeOut.IsEnd());
			Until(() => Application.loadedLevelName == "chapter002");
			Assert.NotNull(SetSystemMgr.GetLeader("Chpter02_N"));
			// Gathers the localized text of every YbText field whose name starts with "Tips"; the
			// tip shown must be one of them.
			string[] tips = typeof(YbText).GetFields().Where(f => f.Name.StartsWith("Tips")).Select(f => YbText.GetLang((string[])f.GetValue(null))).ToArray();
			Assert.Contains(Text("TipsUI(Clone)/text"), tips);
			Assert.False(PlayerMgr.GetPlayer().m_Run);
			Host.Step(60);
			Assert.Equal(1f, FadeIn.instance.renderer.material.color.a);		// the fade-in waits for the tip
			Until(() => Running("chapter002"));
			Assert.Null(GameObject.Find("TipsUI(Clone)"));
			Until(() => FadeIn.instance.renderer.material.color.a == 0f, 90);

			TestGame.Boot();
			// In HARD mode the chapter's set is named without the "_N" suffix.
			GameGlobal.GameMode = GameGlobal.HARD;
			GameGlobal.Chapter = 2;
			Sequence.StartStage();
			Until(() => Running("chapter002"));
			Assert.NotNull(SetSystemMgr.GetLeader("Chpter02"));
			Assert.Equal(0, Host.ExceptionCount);
		}
	
		[Fact]
		public void ClearingAChapterShowsItsStarsAndKobanThenGoesNextRetriesOrBackToTheTitle() {
			StartChapter(2);
			PlayerMgr.Muteki();		// the chapter's Nobusumas would cost the no-damage star
			// The koban picked up is set before the clear, so the result adds it to the clear
			// reward.
			GameGlobal.StageKoban = 7;
			Until(() => GameObject.Find("btn_next") != null);
			Assert.True(GameObject.Find("star1/new") != null && GameObject.Find("star2/new") != null);
			Assert.Null(GameObject.Find("star3"));
			Assert.Null(GameObject.Find("zeni"));				// the HUD is off
			Assert.Equal("407", Text("koban"));		// 7 picked up + 100 x chapter 2 x 2 new stars
			Assert.Equal(407, GameGlobal.Koban);
			Assert.True(GameGlobal.ResultDat[2].NewStar2 && !GameGlobal.ResultDat[2].NewStar3);
			Tap("btn_next");
			Until(() => Running("chapter003"));

			// A retry clears chapter 3 again, which earns no new star and so no clear koban.
			Tap("btn_retry");
			Until(() => GameObject.Find("btn_next") == null && Running("chapter003"));
			Until(() => GameObject.Find("btn_next") != null);
			Assert.Null(GameObject.Find("star1/new"));
			Assert.Equal("0", Text("koban"));			// no new star, no clear koban
			Tap("btn_title");
			Until(() => Application.loadedLevelName == "title");
			// Going to the title from a result resets StageSelPage to 0, while the game-over route
			// below leaves page 1 and Chapter 0.
			Assert.Equal(0, GameGlobal.StageSelPage);
			Assert.Equal(0, Host.ExceptionCount);
		}
	
		[Fact]
		public void WhenHpRunsOutTheGameOverMenuRetriesOpensTheUpgradeScreenOrGoesToTheTitle() {
			StartChapter(7);
			Die();
			Until(() => GameObject.Find("gameover") != null);
			// The upgrade button is absent when the game over first shows; Tap waits for it to
			// appear.
			Assert.Null(GameObject.Find("btn_upgrade"));
			Tap("btn_upgrade");
			Tap("btn_back");
			Assert.Null(GameObject.Find("btn_back"));
			Tap("btn_restart");
			Until(() => Running("chapter007") && !PlayerMgr.IsDead());

			Die();
			Tap("btn_mainmenu");
			Until(() => Application.loadedLevelName == "title");
			Assert.Equal(1, GameGlobal.StageSelPage);
			Assert.Equal(0, GameGlobal.Chapter);
			Assert.Equal(0, Host.ExceptionCount);
		}

		[Fact]
		public void MoviesOpenTheBossChaptersAndTheEnding() {
			TestGame.Boot();
			// Starting from the default chapter plays the opening movie first. Chapter 5 opens
			// through Genbu_RT, and chapter 26 through BossMovie, which btn_colli skips.
			Sequence.StartStage();
			Until(() => Application.loadedLevelName == "OpMovie");
			Until(() => Running("chapter001"));

			GameGlobal.Chapter = 5;
			Sequence.StartStage();
			Until(() => Application.loadedLevelName == "Genbu_RT");
			Until(() => Running("chapter005"));

			GameGlobal.Chapter = 26;
			Sequence.StartStage();
			Until(() => Application.loadedLevelName == "BossMovie");
			Tap("btn_colli");
			Until(() => Running("chapter026"), 200);

			// Moving on after chapter 26 plays the ending movie, then GameClear, then returns to
			// the title.
			Sequence.NextScene();
			Until(() => Application.loadedLevelName == "EDMovie");
			Until(() => Application.loadedLevelName == "GameClear");
			Until(() => Application.loadedLevelName == "title");
			Assert.Equal(0, Host.ExceptionCount);
		}
	
		[Fact]
		public void TheReviewOfferAfterABossResultGivesKobanOnceOrRecordsTheRefusal() {
			StartChapter(5);
			// After the boss result, next leads to the review alert. btn02 opens one URL and sets
			// ReviewPoint, and closing the thank-you gives 3000 koban and clears ReviewPoint.
			Sequence.BossResult();
			Tap("btn_next");
			Until(() => GameObject.Find("btn02") != null);
			Assert.Equal(YbText.GetLang(YbText.Review), Text("AlertUI(Clone)/text"));
			long koban = GameGlobal.Koban;
			Tap("btn02");
			Until(() => Host.OpenedURLs.Count == 1);
			Assert.True(GameGlobal.ReviewPoint);
			Until(() => GameObject.Find("btn03") != null);
			Assert.Equal(YbText.GetLang(YbText.ReviewThankyou), Text("AlertUI(Clone)/text"));
			Tap("btn03");
			Until(() => Running("chapter006"));
			Assert.Equal(koban + 3000, GameGlobal.Koban);
			Assert.True(GameGlobal.ReviewFlg && !GameGlobal.ReviewPoint);
			Assert.Equal(0, Host.ExceptionCount);

			StartChapter(10);
			Sequence.BossResult();
			// Refusing the review with btn01 sets ReviewCancel and ReviewFlg and opens no URL.
			Tap("btn_title");
			Tap("btn01");
			Until(() => Application.loadedLevelName == "title");
			Assert.True(GameGlobal.ReviewCancel && GameGlobal.ReviewFlg);
			Assert.Empty(Host.OpenedURLs);
			Assert.Equal(0, Host.ExceptionCount);
		}

		[Fact]
		public void AlertTipsFadeOutAndDamageFlashBehaveAsTheirCallersExpect() {
			TestGame.Boot();
			// On2 shows btn01 but not btn03 and reports 1; On1 shows btn03 and reports 0; OnNoBtn
			// stays open until ForceClose.
			AlertUI.On2("?");
			Assert.Null(GameObject.Find("btn03"));
			Tap("btn01");
			Until(AlertUI.IsClosed, 30);
			Assert.Equal(1, AlertUI.BtnSelect());
			AlertUI.On1("!");
			Assert.Null(GameObject.Find("btn01"));
			Tap("btn03");
			Until(AlertUI.IsClosed, 30);
			Assert.Equal(0, AlertUI.BtnSelect());
			AlertUI.OnNoBtn("wait");
			Host.Step(120);
			Assert.False(AlertUI.IsClosed() || GameObject.Find("btn02") != null);
			AlertUI.ForceClose();
			Until(AlertUI.IsClosed, 2);

			TipsUI.In("tip");
			Host.Step(90);
			Assert.Equal("tip", Text("TipsUI(Clone)/text"));
			TipsUI.Close();
			Host.Step();
			Assert.Null(GameObject.Find("TipsUI(Clone)"));

			// The fade-out ends between 50 and 70 steps.
			FadeOut.On();
			Host.Step(50);
			Assert.False(FadeOut.IsEnd());
			Host.Step(20);
			Assert.True(FadeOut.IsEnd());

			// The flash holds timeScale at 0.3 and returns it to 1 within 90 steps, leaving the
			// flash fully transparent.
			DamageFlash.On();
			Host.Step(30);
			Assert.Equal(0.3f, Time.timeScale);
			Until(() => Time.timeScale == 1f, 90);
			Assert.Equal(0f, DamageFlash.instance.renderer.material.color.a);
		}

		[Fact]
		public void TheHudCountsTheKobanPickedUpAndItsHawkButtonFiresTheChargedSkill() {
			StartChapter(2);
			GameUI.GetZeni(5);
			Host.Step();
			Assert.Equal("5", Text("zeni"));
			Assert.Null(GameObject.Find("btn_taka/btnON"));
			// The hawk button shows btnON only after the skill is charged; tapping spends the
			// charge below 1 and turns the button off again.
			PlayerMgr.GetParam().SkillTimMax1();
			Host.Step();
			Commands.Tap("btn_taka");
			Assert.True(PlayerMgr.GetParam().SkillTim1 < 1f);
			Assert.Null(GameObject.Find("btn_taka/btnON"));
		}
	}
}

/*
 * Drives the title scene and the menus it opens with taps and swipes, then checks the globals,
 * shown objects and sprite names each step leaves behind. Title boots the game, lets an optional
 * setup lambda shape the save before the scene loads, and steps until the menu accepts taps. Most
 * checks then chain Tap calls, each of which steps 25 frames so the window it opened has settled
 * before the next lookup. Shown, Sprite and Alert read the scene by GameObject path; Sprite gets
 * the name from a non-public tk2dSprite field through reflection. Network reachability and store
 * approvals are set on Host and StoreMgr before the tap that depends on them, and several tests
 * finish by asserting that Host logged no exceptions.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityPlayer;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests {
	public class MenuTests {
		// The title with the save as the setup leaves it, once its menu takes taps.
		static void Title(Action setup = null) {
			TestGame.Boot();
			// The setup runs after Boot but before the scene loads, so the title reads the globals
			// it sets; a null setup is skipped.
			setup?.Invoke();
			Host.LoadScene("Title");
			Host.Step(40);
		}

		// Taps and lets the window that opens finish its animation.
		static void Tap(string name) {
			Commands.Tap(name);
			Host.Step(25);
		}

		/// <summary>
		/// GameObject.Find returns only active objects, so Shown is false for a hidden object as
		/// well as for a missing one.
		/// </summary>
		static bool Shown(string path) { return GameObject.Find(path) != null; }

		/// <summary>
		/// A path that finds nothing leaves go null, and the GetComponent call in the overload
		/// below then throws rather than returning null.
		/// </summary>
		static string Sprite(string path) { return Sprite(GameObject.Find(path)); }

		static string Sprite(GameObject go) {
			// The sprite name is kept in a non-public instance field, so it is read by reflection
			// instead of through a public member.
			FieldInfo f = typeof(tk2dSprite).GetField("m_SpriteName", BindingFlags.NonPublic | BindingFlags.Instance);
			return (string)f.GetValue(go.GetComponent<tk2dSprite>());
		}

		// Whether the button of the chapter (known by its picture) shows its first star.
		static bool StarOn(int chapter) {
			// The button is picked by its "ss" child's sprite: chapter 21 formats as "021" and
			// matches "Menu_chss021". First throws if no shown button has that picture.
			StageBtn btn = UnityEngine.Object.FindObjectsOfType<StageBtn>().First(b => Sprite(b.transform.Find("ss").gameObject) == "Menu_chss" + chapter.ToString("000"));
			return btn.transform.Find("star1ON").gameObject.activeSelf;
		}

		// The open alert's text (a closed alert window stays where its animation would have moved it).
		static string Alert() {
			// A closed alert gives null, so the tests compare against null to mean that no alert
			// is open.
			return AlertUI.IsClosed() ? null : GameObject.Find("AlertUI(Clone)/text").GetComponent<tk2dTextMesh>().text;
		}

		/// <summary>
		/// Marks star 1 on entries 1 through chapters and leaves entry 0 alone; Clear(ResultDat, 4)
		/// sets entries 1, 2, 3 and 4, so the array needs at least chapters + 1 entries.
		/// </summary>
		static void Clear(GameGlobal.CResultData[] result, int chapters) {
			for (int i = 1; i <= chapters; i++)
				result[i].NewStar1 = true;
		}

		[Fact]
		public void TitleGivesAPendingReviewOnceAsksForRewardPointsThenStartGoesByProgress() {
			Title(() => { GameGlobal.ReviewPoint = true; GameGlobal.RewordPoint = true; });
			// The thank-you alert and the 3000 koban are expected as soon as the title is up,
			// before any tap.
			Assert.Equal(YbText.GetLang(YbText.ReviewThankyou), Alert());
			Assert.Equal(3000, GameGlobal.Koban);
			Tap("btn03");
			// btn03 closes the thank-you, and the wait lasts until the reward-points request has
			// been cleared and no alert remains.
			Until(() => !GameGlobal.RewordPoint && Alert() == null);
			// Reloading the title shows the review reward is not granted twice: Koban stays at
			// 3000 and ReviewFlg is set.
			Host.LoadScene("Title");
			Host.Step(40);
			Assert.Equal(3000, GameGlobal.Koban);
			Assert.True(GameGlobal.ReviewFlg);

			// With FirstPlayFlg unset, start leads to the opening movie and sets the flag.
			// Commands.Tap is used here without Tap's extra steps because Until does the waiting.
			Commands.Tap("start_colli");
			Until(() => Application.loadedLevelName == "OpMovie");
			Assert.True(GameGlobal.FirstPlayFlg);

			// Once the first play is done, start opens the stage select; with HardPlay also set it
			// opens the level select instead.
			Title(() => GameGlobal.FirstPlayFlg = true);
			Tap("start_colli");
			Assert.True(Shown("StageSel(Clone)"));
			Title(() => { GameGlobal.FirstPlayFlg = true; GameGlobal.HardPlay = true; });
			Tap("start_colli");
			Assert.True(Shown("LevelSel(Clone)"));
			Assert.False(Shown("StageSel(Clone)"));
			Assert.Equal(0, Host.ExceptionCount);
		}

		[Fact]
		public void OptionsToggleMusicAndSoundPauseAndPlayTheBgmAndSaveThem() {
			Title();
			AudioSource bgm = GameObject.Find("SoundMgr").GetComponent<AudioSource>();
			Assert.True(bgm.isPlaying);
			Tap("option_colli");
			Tap("music_colli");
			Tap("sound_colli");
			Assert.False(GameGlobal.MusicPlay || GameGlobal.SoundPlay || bgm.isPlaying);
			Assert.True(Shown("btn_musicOFF") && Shown("btn_soundOFF"));
			// The globals are forced back to true before BackUp.Load, so Load can only bring back
			// false if the option taps saved it.
			GameGlobal.MusicPlay = GameGlobal.SoundPlay = true;
			BackUp.Load();
			Assert.False(GameGlobal.MusicPlay || GameGlobal.SoundPlay);

			// Only music is turned back on, which resumes the BGM while sound stays off.
			Tap("music_colli");
			Assert.True(GameGlobal.MusicPlay && bgm.isPlaying);
			Assert.False(Shown("btn_musicOFF"));
			// A second tap on the options button closes the panel.
			Tap("option_colli");
			Assert.False(Shown("btn_music"));
			Assert.Equal(0, Host.ExceptionCount);
		}

		[Fact]
		public void NormalHardSelectShowsEachModesStarsAndOpensStageSelectInThatMode() {
			Title(() => {
				GameGlobal.FirstPlayFlg = GameGlobal.HardPlay = true;
				// Normal mode gets 4 first stars plus one second and one third star, 6 in all;
				// hard mode gets 1.
				Clear(GameGlobal.ResultDat, 4);
				GameGlobal.ResultDat[1].NewStar2 = GameGlobal.ResultDat[2].NewStar3 = true;
				Clear(GameGlobal.HardResultDat, 1);
			});
			Tap("start_colli");
			Assert.Equal(new[] { "Result_num6", "Result_num7", "Result_num5" }, new[] { Sprite("btn01/no1_1"), Sprite("btn01/no10_2"), Sprite("btn01/no1_2") });
			Assert.False(Shown("btn01/no10_1"));
			Assert.Equal("Result_num1", Sprite("btn02/no1_1"));

			// From the level select, hard mode goes straight to the stage select with GameMode set
			// to HARD.
			Tap("hard_colli");
			Assert.Equal(GameGlobal.HARD, GameGlobal.GameMode);
			Assert.False(Shown("LevelSel(Clone)"));
			Assert.True(Shown("StageSel(Clone)"));
			Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<StageBtn>().Length);	// the prologue and chapters 1-2
			Assert.Equal(0, Host.ExceptionCount);

			// The last chapter open on the last map, before that mode's ending, shows that mode's stars.
			Title(() => {
				// Normal clears run to chapter 26 but hard clears stop at 20, so chapter 21's
				// first star is on in normal and off in hard.
				GameGlobal.FirstPlayFlg = GameGlobal.HardPlay = GameGlobal.NREDMovie = true;
				Clear(GameGlobal.ResultDat, 26);
				Clear(GameGlobal.HardResultDat, 20);
			});
			Tap("start_colli");
			Tap("normal_colli");
			Assert.True(StarOn(21));
			// Back returns to the title, so start must be tapped again to reopen the level select.
			Tap("back_colli");
			Tap("start_colli");
			Tap("hard_colli");
			Assert.False(StarOn(21));
		}

		[Fact]
		public void StageSelectShowsTheOpenedChaptersAndTheirStarsPagesGoesBackAndStartsAChapter() {
			Title(() => {
				GameGlobal.FirstPlayFlg = true;
				Clear(GameGlobal.ResultDat, 5);
				GameGlobal.ResultDat[1].NewStar2 = true;
			});
			Tap("start_colli");
			Assert.Equal(7, UnityEngine.Object.FindObjectsOfType<StageBtn>().Length);	// the prologue, 1-5, and 6 on map 2
			Assert.True(Shown("StageBtn1/star2ON"));
			Assert.False(Shown("StageBtn1/star3ON") || Shown("StageBtn2/star2ON"));
			// Only the right arrow shows on the first page; after two left swipes only the left
			// arrow shows.
			Assert.True(Shown("btn_R") && !Shown("btn_L"));
			Commands.Swipe("left");
			Host.Step(30);
			Commands.Swipe("left");
			Host.Step(30);
			Assert.True(Shown("btn_L") && !Shown("btn_R"));
			Commands.Swipe("right");
			Host.Step(30);
			Assert.Equal("Menu_ch01", Sprite("subtitle"));
			Tap("R_colli");
			Assert.True(Shown("btn_L") && !Shown("btn_R"));
			Assert.Equal("Menu_ch02", Sprite("subtitle"));

			Tap("back_colli");					// at once after a page change
			// The page reached before going back is kept in StageSelPage, and reopening the select
			// shows that page's subtitle.
			Assert.Equal(1, GameGlobal.StageSelPage);
			Tap("start_colli");
			Assert.Equal("Menu_ch02", Sprite("subtitle"));
			Commands.Tap("StageBtn1");					// chapter 6, the first on map 2
			Until(() => Application.loadedLevelName == "chapter006");
			Assert.Equal(6, GameGlobal.Chapter);
			Assert.Equal(0, Host.ExceptionCount);
		}

		static string[] Prices() {
			// Reads the yen label of StoreItem1 to StoreItem4, in that order.
			return Enumerable.Range(1, 4).Select(i => GameObject.Find("StoreItem" + i + "/yen").GetComponent<tk2dTextMesh>().text).ToArray();
		}

		[Fact]
		public void StoreShowsThePricesTheStoreRefusesAPurchaseRestoresNothingAndEachButtonNeedsTheNetwork() {
			Title(() => GameGlobal.FirstPlayFlg = true);
			// The network is made reachable first, since each store button checks it.
			Host.SetInternetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
			Tap("start_colli");
			Tap("store_colli");
			Assert.True(StoreUI.IsSelect());
			Assert.Equal(new[] { "FREE", "$0.99", "$4.99", "FREE" }, Prices());
			// With no approval queued, the purchase fails: a StoreFailed alert appears, the store
			// loses its selection and Koban stays 0.
			Tap("StoreItem2");
			Assert.Equal(YbText.GetLang(YbText.StoreFailed), Alert());
			Assert.False(StoreUI.IsSelect());
			Tap("btn03");
			Assert.Equal(0, GameGlobal.Koban);
			// StoreItem4 opens no alert and leaves the store selected.
			Tap("StoreItem4");
			Assert.True(Alert() == null && StoreUI.IsSelect());

			// With the network gone, each of the four items shows neterror, and btn03 dismisses it
			// before the next tap.
			Host.SetInternetReachability(NetworkReachability.NotReachable);
			for (int i = 1; i <= 4; i++) {
				Tap("StoreItem" + i);
				Assert.Equal(YbText.GetLang(YbText.neterror), Alert());
				Tap("btn03");
			}
			Tap("back_colli");
			Assert.False(StoreUI.IsSelect());
			Tap("store_colli");
			Assert.Equal(YbText.GetLang(YbText.neterror), Alert());
			Assert.Equal(0, Host.ExceptionCount);
		}

		[Fact]
		public void APurchaseTheStoreApprovesGivesItsKobanAndIsSaved() {
			Title(() => GameGlobal.FirstPlayFlg = true);
			Host.SetInternetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
			Tap("start_colli");
			Tap("store_colli");
			// The approval has to be queued before the tap. Zeroing Koban and reloading the save
			// shows the 60000 was written to it.
			StoreMgr.ApproveNextPurchase();
			Tap("StoreItem3");
			Assert.Equal(60000, GameGlobal.Koban);
			GameGlobal.Koban = 0;
			BackUp.Load();
			Assert.Equal(60000, GameGlobal.Koban);
			Assert.True(StoreUI.IsSelect());
		}

		[Fact]
		public void UpgradeBuysTheNextLevelOfARowTheKobanCovers() {
			// 1000 koban covers the first row's 320 but leaves 680, which is less than the 1100
			// the fifth row costs.
			Title(() => { GameGlobal.Koban = 1000; GameGlobal.Skill_Ya = GameGlobal.SkillMax; });
			Tap("update_colli");
			Tap("Upgrade_Skill1");
			Assert.Equal(680, GameGlobal.Koban);		// attack speed level 1 for 320
			Assert.True(Shown("Upgrade_Skill1/levelOn_1"));
			Assert.False(Shown("Upgrade_Skill1/levelOn_2"));
			Tap("Upgrade_Skill5");						// 1100 koban
			Tap("Upgrade_Skill6");						// at its maximum
			Assert.Equal(680, GameGlobal.Koban);
			Assert.Equal(0, GameGlobal.Skill_Uma);
			// Zeroing the value and reloading the save shows the level bought by the first tap was
			// saved.
			GameGlobal.SKill_Rensya = 0;
			BackUp.Load();
			Assert.Equal(1, GameGlobal.SKill_Rensya);
			// After leaving the upgrade screen, opening the options shows that the title takes
			// taps again.
			Tap("btn_back");
			Tap("option_colli");
			Assert.True(Shown("btn_music"));			// the title takes taps again
			Assert.Equal(0, Host.ExceptionCount);
		}

		[Fact]
		public void MoreNeedsTheNetworkItsPageClosesAndShareFinishesBackToTheMenu() {
			Title();
			// No reachability is set after Title, so More first reports neterror.
			Tap("more_colli");
			Assert.Equal(YbText.GetLang(YbText.neterror), Alert());
			Tap("btn03");
			Host.SetInternetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
			Tap("more_colli");
			Assert.True(Shown("WebViewObject"));
			Tap("close_colli");
			// Closing removes both the web view and the MoreWebView window.
			Assert.False(Shown("WebViewObject") || Shown("MoreWebView(Clone)"));

			Tap("option_colli");
			// After share, turning music off shows the options panel still takes taps.
			Tap("share_colli");
			Tap("music_colli");
			Assert.False(GameGlobal.MusicPlay);			// back to the menu
			Assert.Equal(0, Host.ExceptionCount);
		}
	}
}

/*
 * Plays the chapter-1 tutorial from a clean boot and checks each lesson's pause, prompt, arrow and
 * the input that ends it. PlayTo walks through the lessons, each of which sets Time.timeScale to
 * 0, and Do supplies the input a lesson waits for before the test waits for time to resume. The
 * lesson tests then check TutorialStep, prompt objects and arrow positions, and end with no logged
 * exceptions. NoLesson runs the chapter to z 95 and fails if time ever stops.
 */
using System;
using UnityEngine;
using UnityPlayer;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests {
	public class TutorialTests {
		/// <summary>
		/// Paused is true only while timeScale is exactly zero.
		/// </summary>
		static bool Paused() { return Time.timeScale == 0f; }

		static Player P { get { return PlayerMgr.GetPlayer(); } }

		// Plays chapter 1 from the start, doing the lessons before `lesson`, and stops in it.
		static void PlayTo(int lesson) {
			TestGame.Boot();
			GameGlobal.Chapter = 1;
			Sequence.StartStage();
			// For each lesson index it waits for the pause and 20 frames, returns on the wanted
			// index, and otherwise plays that lesson and waits for time to resume; PlayTo(2) plays
			// lessons 0 and 1 and stops in the third pause.
			for (int i = 0; ; i++) {
				Until(Paused);
				Host.Step(20);
				if (i == lesson)
					return;
				Do(i);
				Until(() => !Paused());
			}
		}

		static void Do(int lesson) {
			switch (lesson) {
			case 0: Commands.Swipe("up"); break;
			// Lesson 1 needs a jump, a second pause in the air and then another swipe up.
			case 1: Commands.Swipe("up"); Until(() => !Paused()); Until(Paused); Host.Step(20); Commands.Swipe("up"); break;
			case 2: Commands.Tap("Group11/Mato1"); break;
			}
			Host.Step(2);
		}

		// The tutorial arrow on the screen.
		static Vector3 Arrow() {
			Vector3 pos = GameObject.Find("tuto_arwrap/tutorial_arrow(Clone)").transform.position;
			// The arrow's screen point comes from the GUI camera, so tests compare it with other
			// screen points.
			return GameObject.Find("GUI_Camera").GetComponent<Camera>().WorldToScreenPoint(pos);
		}

		[Fact]
		public void TheJumpLessonStopsTimeAndWaitsForASwipeUpThenSaysGood() {
			PlayTo(0);
			float z = P.transform.position.z;
			// While paused, SubTime's DEFAULT delta is zero.
			Assert.Equal(0f, SubTime.deltaTime(SubTime.DEFAULT));
			Assert.NotNull(GameObject.Find("right/tutorial_prefab(Clone)/tex"));
			Commands.Swipe("down");
			Host.Step(30);
			Assert.True(Paused() && P.IsGround() && P.transform.position.z == z);
			// a quick fling from one side of the screen to the other is no swipe up
			Host.SetMousePosition(new Vector3(40, Screen.height / 2, 0));
			Host.SetMouseButton(0, true);
			Host.Step();
			// Four moves from x 40 to width minus 40 at constant height; on an 800-wide screen x
			// runs 220, 400, 580, 760.
			for (int i = 1; i <= 4; i++) {
				Host.SetMousePosition(new Vector3(40 + (Screen.width - 80) * i / 4, Screen.height / 2, 0));
				Host.Step();
			}
			Host.SetMouseButton(0, false);
			Host.Step(30);
			Assert.True(Paused() && P.IsGround() && P.transform.position.z == z);

			Commands.Swipe("up");
			Host.Step(2);
			Assert.False(P.IsGround());
			Assert.Equal(GameGlobal.Tutorial_Jump, GameGlobal.TutorialStep);
			Assert.Null(GameObject.Find("good"));
			// The good object appears only after the jump, once time runs again and the rider has
			// moved forward.
			Until(() => GameObject.Find("good") != null);
			Assert.True(!Paused() && P.transform.position.z > z);
			Assert.Null(GameObject.Find("tex"));
			Assert.Equal(0, Host.ExceptionCount);
		}

		[Fact]
		public void TheDoubleJumpLessonStopsInTheAirAndASecondSwipeDoubleJumps() {
			PlayTo(1);
			Commands.Swipe("up");
			Until(() => !Paused());
			Until(Paused);
			// Recording y at the pause and finding it unchanged 20 frames later shows the rider
			// frozen in the air.
			float y = P.transform.position.y;
			Host.Step(20);
			Assert.True(!P.IsGround() && P.transform.position.y == y);
			Assert.NotNull(GameObject.Find("right/tutorial_prefab(Clone)/tex"));
			Commands.Swipe("up");
			Host.Step(2);
			Assert.True(P.animation.IsPlaying("wJump"));
			Assert.Equal(GameGlobal.Tutorial_WJump, GameGlobal.TutorialStep);
			Assert.False(Paused());
			Assert.Equal(0, Host.ExceptionCount);
		}

		[Fact]
		public void TheBowLessonPointsAtTheFirstTargetAndTappingItShoots() {
			PlayTo(2);
			Assert.NotNull(GameObject.Find("center/tutorial_prefab(Clone)/tex"));
			Vector3 mato = Camera.main.WorldToScreenPoint(GameObject.Find("Group11/Mato1").transform.position);
			// The arrow must sit within 2 pixels horizontally and above the target's screen point.
			Assert.True(Mathf.Abs(mato.x - Arrow().x) < 2 && Arrow().y > mato.y);		// over the target
			Commands.Tap("Group11/Mato1");
			Host.Step(2);
			Assert.Equal(GameGlobal.Tutorial_Attack, GameGlobal.TutorialStep);
			Assert.Null(GameObject.Find("tutorial_arrow(Clone)"));
			Until(() => UnityEngine.Object.FindObjectOfType<Sonic>() != null);
			Assert.Equal(0, Host.ExceptionCount);
		}

		// Runs chapter 1 (started by `start`) past its last lesson without a stop.
		static void NoLesson(Action start) {
			start();
			// Waits for a player that runs from near the start before measuring the run.
			Until(() => P != null && P.m_Run && P.transform.position.z < 1);
			while (P.transform.position.z < 95) {
				Host.Step();
				Assert.False(Paused());
			}
		}

		[Fact]
		public void TheSkillLessonPointsAtTheHawkButtonWhichFiresTheSkillAndEndsTheTutorial() {
			PlayTo(3);
			Vector3 btn = GameObject.Find("GUI_Camera").GetComponent<Camera>().WorldToScreenPoint(GameObject.Find("btn_taka").transform.position);
			// Unlike the target case, the arrow must match the button's x exactly.
			Assert.True(btn.x == Arrow().x && Arrow().y > btn.y);
			Assert.NotNull(GameObject.Find("ougi"));

			Commands.Tap("btn_taka");
			Host.Step(2);
			Assert.Null(GameObject.Find("ougi"));			// the skill broke the fan ahead
			Assert.Equal(GameGlobal.Tutorial_Skill, GameGlobal.TutorialStep);
			Assert.True(PlayerMgr.GetParam().SkillTim1 < 1f);
			Until(() => GameGlobal.TutorialClr && !GameGlobal.Tutorial);
			// After the tutorial clears, a retry replays chapter 1 without any lesson.
			NoLesson(() => { Until(() => GameObject.Find("btn_retry") != null); Host.Step(40); Commands.Tap("btn_retry"); });

			// Hard mode has no tutorial.
			TestGame.Boot();
			GameGlobal.GameMode = GameGlobal.HARD;
			GameGlobal.Chapter = 1;
			// Starting chapter 1 in HARD mode also runs to z 95 with no pause.
			NoLesson(Sequence.StartStage);
			Assert.Equal(0, Host.ExceptionCount);
		}
	}
}

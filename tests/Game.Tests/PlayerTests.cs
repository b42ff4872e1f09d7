/*
 * Exercises the rider in a chapter scene: running, jumping, taking damage while guarding or
 * invulnerable, and the kaburaya slowdown. Chapter boots, loads a scene and steps once so
 * PlayerMgr has a player to return. The tests then drive PlayerMgr and Commands directly and
 * convert seconds to steps at 60 per second.
 */
using UnityEngine;
using UnityPlayer;
using Xunit;

namespace Game.Tests {
	public class PlayerTests {
		// Boots the game and opens a chapter scene of the start.
		internal static Player Chapter(string scene = "chapter002") {
			TestGame.Boot();
			Host.LoadScene(scene);
			// One step lets the scene's objects start before the player is fetched.
			Host.Step();
			return PlayerMgr.GetPlayer();
		}

		[Fact]
		public void RunsAtWalkSpeedAndJumpsTwiceButNotThrice() {
			Player p = Chapter();
			float z = p.transform.position.z;
			Host.Step(30);
			Assert.Equal(z, p.transform.position.z);

			PlayerMgr.RunStart();
			Host.Step(60);
			Assert.Equal(z + PlayerMgr.GetParam().walkSpeed * PlayerMgr.GetParam().walkSpeed, p.transform.position.z, 1);
			PlayerMgr.RunStop();
			z = p.transform.position.z;
			Host.Step(10);
			Assert.Equal(z, p.transform.position.z);

			// The first swipe leaves the ground and the second starts wJump; a third swipe 20
			// steps later gives no lift, so y falls.
			Commands.Swipe("up");
			Assert.False(p.IsGround());
			Commands.Swipe("up");
			Assert.True(p.animation.IsPlaying("wJump"));
			Host.Step(20);
			Commands.Swipe("up");
			float y = p.transform.position.y;
			Host.Step(10);
			Assert.True(p.transform.position.y < y);
			Host.Step(60);
			Assert.True(p.IsGround());
		}

		[Fact]
		public void DamageLowersHpButNotWhileGuardingOrMuteki() {
			Player p = Chapter();
			// Skill_Uma 1 makes btn_uma available, and the guard it starts stops Damage(5) from
			// killing the rider.
			GameGlobal.Skill_Uma = 1;
			PlayerMgr.RunStart();
			PlayerMgr.Damage(1);
			Assert.True(p.IsStageDmg());
			Commands.Tap("btn_uma");
			PlayerMgr.Damage(5);
			Assert.False(PlayerMgr.IsDead());

			// The guard lasts GuardTimList[1] seconds, converted at 60 steps a second; 2 extra
			// steps make sure it has ended.
			Host.Step((int)(GameGlobal.GuardTimList[1] * 60) + 2);
			Assert.False(PlayerMgr.IsGuard());
			PlayerMgr.Damage(1);
			Assert.False(PlayerMgr.IsDead());
			PlayerMgr.Damage(1);
			Assert.True(PlayerMgr.IsDead());
			Assert.True(p.FinishFlg);
			Assert.True(p.animation.IsPlaying("Die"));
			float z = p.transform.position.z;
			Host.Step(10);
			Assert.Equal(z, p.transform.position.z);

			Chapter();
			// Muteki on a fresh chapter stops even 10 damage from killing the rider.
			PlayerMgr.Muteki();
			PlayerMgr.Damage(10);
			Assert.False(PlayerMgr.IsDead());
		}

		[Fact]
		public void KaburayaSlowsTimeForItsLevelsSecondsWhileTheBowKeepsItsPace() {
			TargetTests.Stage("Chpter02_N");
			Host.Step(300);
			GameGlobal.Skill_Ya = 1;
			Commands.Tap("btn_kaburaya");
			Assert.True(PlayerMgr.IsKaburaya());
			Assert.Equal(GameGlobal.KaburayaTimeScale, Time.timeScale);
			Commands.Tap("atari");
			// The bow's animation speed is divided by the slowed time scale so it keeps its
			// real-time pace; a time scale of 0.5 would double the speed.
			Assert.Equal(GameGlobal.RensyaSpeed[GameGlobal.SKill_Rensya] / GameGlobal.KaburayaTimeScale, PlayerMgr.GetPlayer().animation["Attack_Dup"].speed, 3);

			// At level 1 the slowdown lasts KaburayaTimList[1] seconds, after which timeScale
			// returns to 1.
			Host.Step((int)(GameGlobal.KaburayaTimList[1] * 60));
			Assert.False(PlayerMgr.IsKaburaya());
			Assert.Equal(1f, Time.timeScale);
		}
	}
}

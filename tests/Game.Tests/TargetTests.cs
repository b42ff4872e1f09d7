/*
 * Exercises the placed targets of the chapter-2 and chapter-3 sets by staging a fresh run,
 * stepping frames, moving the rider or firing input and skills, then checking
 * GameGlobal.StageKoban, target children and collider or active state. Stage gives each case, or
 * each half of a case, a clean boot so the koban count and the targets start over, and Placed
 * finds a target by its name under the set's leader.
 */
using System.Linq;
using UnityEngine;
using UnityPlayer;
using Xunit;

namespace Game.Tests {
	public class TargetTests {
		// The set loaded as Sequence loads it, then the chapter scene, and the run started.
		internal static Player Stage(string set) {
			TestGame.Boot();
			SetSystemMgr.Load(set);
			// The scene is loaded after the set, and one frame is stepped before RunStart so the
			// run begins in a scene that has already updated once.
			Host.LoadScene("chapter002");
			Host.Step();
			PlayerMgr.RunStart();
			return PlayerMgr.GetPlayer();
		}

		static T Placed<T>(string set, string group, string name) where T : Component {
			// Single throws unless exactly one T lies under the named child; passing true also
			// counts inactive components.
			return Util.FindChild(SetSystemMgr.GetLeader(set).transform, name).GetComponentsInChildren<T>(true).Single();
		}

		static GameObject Child(Component c, string name) { return Util.FindChild(c.transform, name).gameObject; }

		[Fact]
		public void ShotMatosBreakIntoKobanThatFlyToThePlayer() {
			Stage("Chpter02_N");
			Host.Step(300);
			Mato mato1 = Placed<Mato>("Chpter02_N", "Group1", "Mato1");

			Commands.Tap("atari");
			Commands.Tap("atari");
			Host.Step(20);
			Assert.Single(Object.FindObjectsOfType<Sonic>());
			// Sixty frames after the two taps the count is 2, and Mato1 has lost its atari child.
			Host.Step(40);
			Assert.Equal(2, GameGlobal.StageKoban);
			Assert.Null(Util.FindChild(mato1.transform, "atari"));
			Assert.False(PlayerMgr.IsAllMatoBreak());

			// Mato2 is the big one (TypeID 34)
			for (int i = 0; i < 2; i++) {
				Commands.Tap("atari");
				Host.Step(30);
			}
			// Two more taps leave the count at 2, so Mato2 still stands; the third raises it from
			// 2 to 12, so breaking Mato2 is worth 10.
			Assert.Equal(2, GameGlobal.StageKoban);
			Commands.Tap("atari");
			Host.Step(90);
			Assert.Equal(12, GameGlobal.StageKoban);
			Assert.True(PlayerMgr.IsAllMatoBreak());
		}

		[Fact]
		public void AShotAtTheRingIsAMissWorthOneKoban() {
			Stage("Chpter03_N");
			Host.Step(300);
			Commands.Tap("Mato1 0 30");		// beside the hit, on the ring
			Host.Step(60);
			// A tap on the ring alone yields exactly one koban.
			Assert.Equal(1, GameGlobal.StageKoban);
		}

		[Fact]
		public void OugiRisesNearTheRiderAndBreaksOnAnArrowOrTheSkill() {
			Player p = Stage("Chpter03_N");
			Ougi ougi = Placed<Ougi>("Chpter03_N", "", "Ougi1");
			PlayerMgr.RunStop();
			// Puts the rider 2 units farther than WorkFloat1 in front of the fan, for example fan
			// at z 100 with WorkFloat1 10 gives z 88, so with the run stopped the fan's collider
			// stays disabled until running brings the rider closer.
			p.transform.position = new Vector3(0, 0, ougi.transform.position.z - ougi.WorkFloat1 - 2);
			Host.Step(150);
			Collider col = Child(ougi, "ougi_col").collider;
			Assert.False(col.enabled);
			PlayerMgr.RunStart();
			Host.Step(150);
			Assert.True(col.enabled);
			Commands.Tap("ougi_col");
			Host.Step(60);
			Assert.Equal(30, GameGlobal.StageKoban);

			p = Stage("Chpter03_N");
			ougi = Placed<Ougi>("Chpter03_N", "", "Ougi1");
			PlayerMgr.RunStop();
			p.transform.position = new Vector3(0, 0, ougi.transform.position.z - 20);
			Host.Step(180);
			// Here the skill alone yields the 30; the later tap adds nothing, so the fan cannot
			// pay out twice.
			PlayerMgr.Skill_SouyouTotsugeki();
			Host.Step(60);
			Assert.Equal(30, GameGlobal.StageKoban);
			Commands.Tap("ougi_col");
			Host.Step(60);
			Assert.Equal(30, GameGlobal.StageKoban);
			Assert.Equal(0, Host.ExceptionCount);
		}

		[Fact]
		public void SpikesBreakAgainstTheGuardOnly() {
			Player p = Stage("Chpter02_N");
			TogeSetA toge = Placed<TogeSetA>("Chpter02_N", "", "Toge1");
			// Skill_Uma 0 leaves every spike collider active after the rider reaches z 95, and
			// Skill_Uma 1 deactivates all of them.
			GameGlobal.Skill_Uma = 0;
			Commands.Tap("btn_uma");		// no guard before its upgrade
			p.transform.position = new Vector3(0, 0, 95);
			Host.Step(90);
			Assert.All(toge.GetComponentsInChildren<Toge_Col>(true), t => Assert.True(t.gameObject.activeSelf));

			p = Stage("Chpter02_N");
			toge = Placed<TogeSetA>("Chpter02_N", "", "Toge1");
			GameGlobal.Skill_Uma = 1;
			Commands.Tap("btn_uma");
			p.transform.position = new Vector3(0, 0, 95);
			Host.Step(90);
			Assert.All(toge.GetComponentsInChildren<Toge_Col>(true), t => Assert.False(t.gameObject.activeSelf));
		}

		[Fact]
		public void TheSkillHitsEveryTargetOnScreenOnce() {
			Player p = Stage("Chpter02_N");
			GameGlobal.Skill_Taka = 0;
			TogeSetA toge = Placed<TogeSetA>("Chpter02_N", "", "Toge1");
			p.transform.position = new Vector3(0, 0, 25);
			Host.Step(120);

			// Mato1 breaks (and both Nobusumas, a zeni each); the big Mato2 (30 HP) takes the skill's 20 once
			PlayerMgr.Skill_SouyouTotsugeki();
			Host.Step(90);
			Assert.Equal(4, GameGlobal.StageKoban);
			Assert.NotNull(Util.FindChild(Placed<Mato>("Chpter02_N", "Group1", "Mato2").transform, "atari"));
			Assert.True(toge.GetComponentsInChildren<Toge_Col>(true).All(t => t.gameObject.activeSelf));

			p.transform.position = new Vector3(0, 0, 55);
			// One frame applies the moved position before the skill fires; at z 55 the second
			// skill adds 10, from 4 to 14.
			Host.Step();
			PlayerMgr.Skill_SouyouTotsugeki();
			Host.Step(90);
			Assert.Equal(14, GameGlobal.StageKoban);

			p.transform.position = new Vector3(0, 0, 70);
			Host.Step();
			PlayerMgr.Skill_SouyouTotsugeki();
			// Two frames are enough for the skill at z 70 to deactivate every spike collider.
			Host.Step(2);
			Assert.True(toge.GetComponentsInChildren<Toge_Col>(true).All(t => !t.gameObject.activeSelf));
		}
	}
}

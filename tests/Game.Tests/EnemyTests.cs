using System.Linq;
using UnityEngine;
using UnityPlayer;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests {
	public class EnemyTests {
		// The enemies of the running chapter, nearest first.
		static T[] Enemies<T>() where T : Component {
			// Sorted by z, smallest first.
			return Object.FindObjectsOfType<T>().OrderBy(e => e.transform.position.z).ToArray();
		}

		// An arrow at the enemy's body; it lands within half a second.
		static void Shoot(Component enemy) {
			Commands.TapScreen(Camera.main.WorldToScreenPoint(enemy.collider.bounds.center));
			Host.Step(30);
		}

		[Fact]
		public void NobusumaComesAlongsideStrikesTheRiderAndFallsToAnArrowForAZeni() {
			Player p = TargetTests.Stage("Chpter02_N");
			Host.Step(400);
			Nobusuma[] n = Enemies<Nobusuma>();
			// Before the shot, it has closed in past x = -4.
			Assert.True(n[0].transform.position.x > -4);	// woken (within 25), it closes in on the rider

			Host.Step(150);
			Shoot(n[0]);
			Host.Step(40);
			Assert.Equal(1, GameGlobal.StageKoban);
			// Unity's == gives true for a destroyed object, so this checks the enemy is gone.
			Assert.True(n[0] == null);
			Assert.False(p.IsStageDmg());
			// Only the first one is shot, so the other still reaches the rider.
			Until(() => p.IsStageDmg());		// the other one strikes
			Assert.Equal(0, Host.ExceptionCount);
		}

		[Fact]
		public void BaketoriiRunsAheadOfTheRiderAndGetsAwayUnlessShot() {
			TargetTests.Stage("Chpter021_N");
			Host.Step(480);
			Baketorii b = Object.FindObjectOfType<Baketorii>();
			float z = b.transform.position.z;
			Host.Step(30);
			// Its z grows, so it keeps ahead of the rider.
			Assert.True(b.transform.position.z > z);
			Host.Step(300);
			Assert.True(b == null);
			Assert.Equal(0, GameGlobal.StageKoban);

			// A second run, from a fresh stage, where it is shot.
			TargetTests.Stage("Chpter021_N");
			GameGlobal.Skill_AtkUp = 85;	// an arrow of 180, its HP
			Host.Step(500);
			b = Object.FindObjectOfType<Baketorii>();
			Shoot(b);
			Host.Step(90);
			Assert.Equal(500, GameGlobal.StageKoban);
			Assert.True(b == null);
		}

		[Fact]
		public void OtoroshiDropsInFrontOfTheRiderAndFallsToAnArrow() {
			Player p = TargetTests.Stage("Chpter011_N");
			GameGlobal.Skill_AtkUp = 5;	// an arrow of 20
			Host.Step(450);
			Shoot(Object.FindObjectOfType<Nobusuma>());	// the TypeID 19 one of the group, out of the way (3 zeni)
			Otoroshi o = Object.FindObjectOfType<Otoroshi>();
			// It waits at y 8 and drops to 0 when it strikes.
			Assert.Equal(8, o.transform.position.y);
			Until(() => p.IsStageDmg());
			Assert.Equal(0, o.transform.position.y);
			Shoot(o);
			Until(() => o == null);
			// 203 = 3 from the Nobusuma shot first + 200 from the Otoroshi.
			Assert.Equal(203, GameGlobal.StageKoban);
		}

		// Chapter 6 until the TofuKozou throws its tofu, its group's Nobusuma shot out of the way (a zeni).
		static Tofu Thrown() {
			TargetTests.Stage("Chpter06_N");
			Host.Step(550);
			Shoot(Enemies<Nobusuma>()[0]);
			// The tofu can be shot only once its collider is on, so the test waits for that.
			Until(() => Object.FindObjectOfType<Tofu>().collider.enabled);
			return Object.FindObjectOfType<Tofu>();
		}

		[Fact]
		public void TofuKozouThrowsATofuThatHurtsUnlessShotAndFallsForFiveZeni() {
			Thrown();
			Until(() => PlayerMgr.GetPlayer().IsStageDmg());
			TofuKozou t = Object.FindObjectOfType<TofuKozou>();
			GameGlobal.Skill_AtkUp = 5;	// an arrow of 20, its HP
			Shoot(t);
			Until(() => t == null);
			// 6 = 1 from the Nobusuma + 5 from the TofuKozou.
			Assert.Equal(6, GameGlobal.StageKoban);

			Tofu tofu = Thrown();
			Host.Step(40);
			// Shot 40 frames after it is thrown, before it reaches the rider.
			Shoot(tofu);
			Assert.True(tofu == null);
			Host.Step(60);
			Assert.False(PlayerMgr.GetPlayer().IsStageDmg());
		}

		[Fact]
		public void UmibouzuRisesToFireItsBeamTensyouUnfoldsToStrikeAndBothFallToArrows() {
			Player p = TargetTests.Stage("Chpter016_N");
			Host.Step(300);
			Umibouzu u = Object.FindObjectOfType<Umibouzu>();
			// It waits at y -7 and has risen to 0 a hundred frames later. The last argument
			// compares to 1 decimal place.
			Assert.Equal(-7, u.transform.position.y);
			Host.Step(100);
			Assert.Equal(0, u.transform.position.y, 1);
			Until(() => p.IsStageDmg());
			Assert.Equal(0, Object.FindObjectOfType<Tensyou>().gameObject.layer);	// the beam, the Tensyou is still paper

			p = TargetTests.Stage("Chpter016_N");
			GameGlobal.Skill_AtkUp = 30;	// an arrow of 70, the Umibouzu's HP
			Host.Step(400);
			Shoot(Object.FindObjectOfType<Umibouzu>());
			Tensyou t = Object.FindObjectOfType<Tensyou>();
			Until(() => p.IsStageDmg());	// the Tensyou's blow
			Shoot(t);
			Until(() => t == null);
			// The koban of both enemies, one shot each.
			Assert.Equal(300 + 400, GameGlobal.StageKoban);
		}

		// A kitchen knife thrown from the rider's left, as its thrower would make it: the knife that hurts,
		// its broken model and the marker to shoot.
		static Houcho Knife() {
			// The knife is built by hand: a trigger collider tagged pldmg with a rigidbody, 6
			// units to the rider's left, 1 up and 8 ahead.
			Player p = PlayerTests.Chapter();
			PlayerMgr.RunStart();
			GameObject k = new GameObject("houcho");
			k.tag = "pldmg";
			k.AddComponent<MeshRenderer>();
			k.AddComponent<Rigidbody>();
			k.AddComponent<BoxCollider>().isTrigger = true;
			k.transform.position = p.transform.position + new Vector3(-6, 1, 8);
			Houcho h = k.AddComponent<Houcho>();
			h.SetBreakMdl(new GameObject("houcho_br"));
			h.SetMarkerObject(Object.Instantiate(AsbLoadMgr.DirectLoad("marker", AsbLoadMgr.ConvertURL("SetSystem/Enemy/marker.asb", false))) as GameObject);
			return h;
		}

		[Fact]
		public void HouchoFliesAtTheRiderUnlessItsMarkerIsShot() {
			Houcho h = Knife();
			Host.Step(120);
			Assert.True(PlayerMgr.GetPlayer().IsStageDmg());
			// After it strikes, it is moved to layer 14.
			Assert.Equal(14, h.gameObject.layer);	// spent

			h = Knife();
			Host.Step(30);
			Shoot(h.GetComponentInChildren<Marker>());
			Host.Step(90);
			Assert.False(PlayerMgr.GetPlayer().IsStageDmg());
			// A shot marker hides the knife and shows the broken model in its place.
			Assert.False(h.renderer.enabled);
			Assert.True(Util.FindChild(h.transform, "houcho_br").gameObject.activeSelf);
			Assert.Equal(0, Host.ExceptionCount);
		}
	}
}

using System.Linq;
using UnityEngine;
using UnityPlayer;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests {
	public class BossTests {
		// A boss chapter with its set loaded; the fight starts as Sequence starts it.
		static T Chapter<T>(int chapter, string set, int mode = 0) where T : MonsterBase {
			TestGame.Boot();
			GameGlobal.GameMode = mode;
			GameGlobal.Chapter = chapter;
			SetSystemMgr.Load(set);
			Host.LoadScene("chapter" + chapter.ToString("000"));
			Host.Step(5);
			return Object.FindObjectOfType<T>();
		}

		static void Start() {
			PlayerMgr.RunStart();
			BossControl.BossStart();
		}

		static void TapAt(Vector3 world) {
			Commands.TapScreen(Camera.main.WorldToScreenPoint(world));
		}

		static GameObject Marker() {
			// Gives null once no marker is left, which ends ShootMarkers.
			MonsterColli m = Object.FindObjectsOfType<MonsterColli>().FirstOrDefault(c => c.name.StartsWith("marker"));
			return m == null ? null : m.gameObject;
		}

		// Shoots every marker shown, one arrow each.
		static void ShootMarkers() {
			// The first marker may come some frames after the call.
			Until(() => Marker() != null);
			for (GameObject m = Marker(); m != null; m = Marker()) {
				TapAt(m.collider.bounds.center);
				// Ten frames let the arrow land and the marker go before the next one is looked
				// up.
				Host.Step(10);
			}
		}

		// An arrow at a part of the boss once the bow can aim at it.
		static void Shoot(Component boss, string part) {
			Collider c = Util.FindChild(boss.transform, part).collider;
			// The part is shot only when it is active, enabled and on layer 8. A tap before then
			// would not hurt the boss.
			Until(() => c.gameObject.activeInHierarchy && c.enabled && c.gameObject.layer == 8);
			TapAt(c.bounds.center);
			// 30 frames, half a second at 60 frames a second, for the arrow to land.
			Host.Step(30);
		}

		// Waits for the boss's attack to hurt the rider, then keeps the rider from harm.
		static void Hurt() {
			Until(() => PlayerMgr.GetPlayer().IsStageDmg());
			// After the first hit the rider is kept from harm, so later attacks cannot end the
			// fight early.
			PlayerMgr.Muteki();
		}

		// The banner, the boss's koban flying in, then the result screen.
		static void Victory(int koban) {
			Until(() => GameObject.Find("victory") != null);
			Until(() => GameGlobal.StageKoban == koban);
			Until(() => GameObject.Find("btn_next") != null);
			// No exception at any point of the fight.
			Assert.Equal(0, Host.ExceptionCount);
		}

		[Fact]
		public void GenbuWaitsForTheStartStompsRaisesRocksWhenAngryAndFalls() {
			Genbu g = Chapter<Genbu>(5, "Chapter5", GameGlobal.HARD);
			Animation a = g.GetComponentInChildren<Animation>();
			// With no start the boss stays idle for 300 frames.
			Host.Step(300);
			Assert.True(a.IsPlaying("idle"));

			Start();
			Until(() => GameObject.Find("genbu_shock(Clone)") != null);
			Until(() => GameObject.Find("genbu_shock(Clone)") == null);
			Assert.True(PlayerMgr.GetPlayer().IsStageDmg() && !PlayerMgr.IsDead());		// the shock wave, not jumped over, hurts once
			PlayerMgr.Muteki();
			// Every pairing in these tests fits an arrow of 10 + 2 × Skill_AtkUp: 745 gives 1500.
			GameGlobal.Skill_AtkUp = 745;		// 1500 an arrow: half its HP
			Shoot(g, "Head");
			// The rocks come only after the first shot has made it angry.
			Until(() => Object.FindObjectOfType<GenbuIwa>() != null);
			Shoot(g, "Head");
			Assert.True(a.IsPlaying("deth"));
			Victory(500);
		}

		[Fact]
		public void ByakkoClawsAndDivesWithMarkersThatMakeItMissAndGetsQuickerWhenAngry() {
			Byakko b = Chapter<Byakko>(10, "Chpter10_N");
			Animation a = b.GetComponentInChildren<Animation>();
			Start();
			Hurt();		// its claw, in the hit window at the rider's place
			ShootMarkers();
			Assert.True(a.IsPlaying("dive_miss"));
			GameGlobal.Skill_AtkUp = 195;		// 400 an arrow
			Shoot(b, "Body");
			Until(() => new[] { "tume", "kiba", "dive_in" }.Any(m => a.IsPlaying(m) && a[m].speed == 1.5f));
			Shoot(b, "Body");
			Assert.True(a.IsPlaying("deth"));
			Victory(1000);
		}

		[Fact]
		public void SeiryuSweepsItsTailAndBreathesWithMarkersThatStopItAndSweepsFasterWhenAngry() {
			Seiryu s = Chapter<Seiryu>(15, "Chpter15_N");
			Animation a = s.GetComponentInChildren<Animation>();
			Start();
			Hurt();		// the tail sweeps the rider's place
			ShootMarkers();
			Assert.True(a.IsPlaying("attackB3"));
			// Every pairing in these tests fits the skill's damage as 10 × Skill_Taka + 20: 43
			// gives 450, 797 gives 7990.
			GameGlobal.Skill_Taka = 43;		// the skill's 450 still hurts it after the missed breath
			PlayerMgr.Skill_SouyouTotsugeki();
			GameGlobal.Skill_AtkUp = 220;		// 450 an arrow: with the skill and the miss, below half its HP
			Shoot(s, "Head");
			Until(() => new[] { "attackA", "attackA2" }.Any(m => a.IsPlaying(m) && a[m].speed > 1f));
			GameGlobal.Skill_AtkUp = 445;		// 900 an arrow
			Shoot(s, "Head");
			Assert.True(a.IsPlaying("deth"));
			Victory(1500);
		}

		[Fact]
		public void SuzakuSendsFeathersThatBurnOutOnTheRiderOrFallToArrowsAndMoreWhenAngry() {
			Suzaku z = Chapter<Suzaku>(20, "Chpter20_N");
			Start();
			Hurt();
			// The feathers of the attack that hit the rider must be gone within 300 frames.
			Until(() => Object.FindObjectOfType<SuzakuHane>() == null, 300);		// the feathers burn out on the rider
			SuzakuHane h = null;
			// The next feather is tapped only once it is on layer 13.
			Until(() => (h = Object.FindObjectOfType<SuzakuHane>()) != null && h.gameObject.layer == 13);
			TapAt(h.transform.position);
			Until(() => h == null, 60);
			GameGlobal.Skill_AtkUp = 370;		// 750 an arrow
			Shoot(z, "Body");
			// Angry, it sends feathers under more nodes.
			Until(() => GameObject.Find("HaneNode4").transform.childCount + GameObject.Find("RainNode7").transform.childCount > 0);
			Shoot(z, "Body");
			Victory(2000);
		}

		[Fact]
		public void OnmyoujiFiresLasersSummonsTensyouAndFeintsWhenAngry() {
			Onmyouji m = Chapter<Onmyouji>(25, "Chpter25_N");
			Animation a = m.GetComponentInChildren<Animation>();
			Start();
			Hurt();		// a laser, in the hit window at the rider's place
			Until(() => Object.FindObjectOfType<Tensyou>() != null);		// summoned to the rider's side
			GameGlobal.Skill_AtkUp = 745;		// 1500 an arrow
			Shoot(m, "Body");
			Until(() => a.IsPlaying("L_fake"));
			Shoot(m, "Body");
			Assert.True(a.IsPlaying("deth1"));
			Until(() => a.IsPlaying("deth3"));
			Victory(2500);
		}

		[Fact]
		public void JashinsRocksFallToArrowsItsMarkersHurtItAndTheLastHandPressEndsTheGameOpeningHardAndTheEpilogue() {
			Jashin j = Chapter<Jashin>(26, "Chpter26_N");
			Animation a = j.GetComponentInChildren<Animation>();
			Random.seed = 2;		// a rock throw, the eye beam twice, then a hand press
			Start();
			Until(() => Object.FindObjectOfType<JashinRock>() != null);
			// each rock tapped by its name once its marker shows: none reaches the rider
			for (int i = 0; i < 3000 && !(a.IsPlaying("idle") && Object.FindObjectsOfType<JashinRock>().All(r => !r.collider.enabled)); i++) {
				JashinRock rock = Object.FindObjectsOfType<JashinRock>().FirstOrDefault(r => r.collider.enabled && r.GetComponentInChildren<JashinRockMarker>() != null);
				if (rock != null)
					Commands.Tap(rock.name);
				else
					Host.Step();
			}
			Assert.False(PlayerMgr.GetPlayer().IsStageDmg());
			ShootMarkers();
			Assert.True(a.IsPlaying("eye3"));
			Until(() => a.IsPlaying("idle"));
			ShootMarkers();
			Until(() => a.IsPlaying("idle"));
			// the skill's 7990 finishes it only if both misses took 9 and the beam no longer guards it
			GameGlobal.Skill_Taka = 797;
			PlayerMgr.Skill_SouyouTotsugeki();
			ShootMarkers();		// the last hand press
			Until(() => GameObject.Find("victory") != null);
			Until(() => Application.loadedLevelName == "EDMovie", 600);
			// Both flags are cleared in memory, so the load proves they were saved on the way to
			// the ending.
			GameGlobal.HardPlay = GameGlobal.EDMovie = false;
			BackUp.Load();
			Assert.True(GameGlobal.GameClear && GameGlobal.HardPlay && GameGlobal.EDMovie);		// Hard and the Epilogue open
			Assert.Equal(0, Host.ExceptionCount);
		}
	}
}

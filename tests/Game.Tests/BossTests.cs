using Func = System.Func<bool>;
using System.Linq;
using UnityEngine;
using UnityPlayer;
using Xunit;

namespace Game.Tests {
	public class BossTests {
		static void Until(Func cond, int frames = 3000) {
			for (int i = 0; i < frames && !cond(); i++)
				Host.Step();
			Assert.True(cond());
		}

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
			MonsterColli m = Object.FindObjectsOfType<MonsterColli>().FirstOrDefault(c => c.name.StartsWith("marker"));
			return m == null ? null : m.gameObject;
		}

		// Shoots every marker shown, one arrow each.
		static void ShootMarkers() {
			Until(() => Marker() != null);
			for (GameObject m = Marker(); m != null; m = Marker()) {
				TapAt(m.collider.bounds.center);
				Host.Step(10);
			}
		}

		// An arrow at a boss part once it can be hit.
		static void Shoot(string part) {
			Until(() => GameObject.Find(part) != null && GameObject.Find(part).collider.enabled);
			Commands.Tap(part);
			Host.Step(30);
		}


		// The banner, the boss's koban flying in, then the result screen.
		static void Victory(int koban) {
			Until(() => GameObject.Find("victory") != null);
			Until(() => GameGlobal.StageKoban == koban);
			Until(() => GameObject.Find("btn_next") != null);
			Assert.Equal(0, Host.ExceptionCount);
		}

		[Fact]
		public void GenbuWaitsForTheStartStompsRaisesRocksWhenAngryAndFalls() {
			Genbu g = Chapter<Genbu>(5, "Chapter5", GameGlobal.HARD);
			Animation a = g.GetComponentInChildren<Animation>();
			Host.Step(300);
			Assert.True(a.IsPlaying("idle"));

			Start();
			Until(() => GameObject.Find("genbu_shock(Clone)") != null);
			Until(() => PlayerMgr.GetPlayer().IsStageDmg());		// the shock wave, not jumped over
			PlayerMgr.Muteki();
			GameGlobal.Skill_AtkUp = 745;		// 1500 an arrow: half its HP
			Shoot("Head");
			Until(() => Object.FindObjectOfType<GenbuIwa>() != null);
			Shoot("Head");
			Assert.True(a.IsPlaying("deth"));
			Victory(500);
		}
	}
}

// The scene builders: each creates only the objects and inspector values that its scene's scripts
// look up (the part of a Unity scene file that the scripts see).
using UnityEngine;

namespace UnityPlayer {
	public static partial class Scenes {
		public const string Boot = "Boot";

		public static void Register() {
			Host.RegisterScene(Boot, BuildBoot);
			Host.RegisterScene("Title", BuildTitle);
			Host.RegisterScene("title", BuildTitle);
			for (int i = 1; i <= 26; i++)
				Host.RegisterScene("chapter" + i.ToString("000"), BuildChapter);
			RegisterMovies();
		}

		// The objects that live through the whole game.
		static void BuildBoot() {
			GameObject gg = new GameObject("GameGlobal");
			GameGlobal global = gg.AddComponent<GameGlobal>();
			global._yabusameFont = Child(gg, "yabusame_font").AddComponent<tk2dFontData>();
			global._yabusameFontSm = Child(gg, "yabusame_font_sm").AddComponent<tk2dFontData>();

			GameObject banner = new GameObject("MelletiaBannerView");
			banner.AddComponent<MelletiaAd>();
			banner.AddComponent<MelletiaBannerView>();
			new GameObject("MelletiaReview").AddComponent<MelletiaReview>();
			new GameObject("MelletiaIcon").AddComponent<MelletiaIcon>();
			new GameObject("TitleAd").AddComponent<TitleAd>();

			// The set system (the sets loaded by Sequence live under SetSystemMgr) and the sound, kept across scenes.
			GameObject keep = new GameObject("NonDestroy");
			keep.AddComponent<NonDestroy>();
			Child(keep, "SetSystemMgr").AddComponent<SetSystemMgr>();
			Child(keep, "SoundMgr").AddComponent<SoundMgr>().m_SePlayMax = 8;
			new GameObject("AsbSetLoadMgr").AddComponent<AsbSetLoadMgr>();
			new GameObject("StayAsb").AddComponent<StayAsb>().m_LoadState = 1;	// loads its resident bundles at start

			// The stage flow and the windows it opens in every scene (they keep themselves), and the UI
			// camera that AlertUI starts with.
			UI();
			new GameObject("Sequence").AddComponent<Sequence>();
			new GameObject("AlertUI").AddComponent<AlertUI>().alert_prefab = Prefab("Prefab/UI/AlertUI");
			new GameObject("TipsUI").AddComponent<TipsUI>().tips_prefab = Prefab("Prefab/UI/TipsUI");
		}

		// The UI camera (tk2d's orthographic camera, one unit to half the screen height) and UIMgr.
		const int UILayer = 10;

		static void UI() {
			GameObject cam = new GameObject("GUI_Camera");
			cam.transform.localPosition = new Vector3(0f, 0f, -50f);
			Camera c = cam.AddComponent<Camera>();
			c.orthographic = true;
			c.orthographicSize = 1f;
			c.cullingMask = 1 << UILayer;
			c.depth = 1f;
			new GameObject("UIMgr").AddComponent<UIMgr>();
		}

		static GameObject Prefab(string path) {
			return (GameObject)Resources.Load(path, typeof(GameObject));
		}

		static GameObject Child(GameObject parent, string name) {
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			return go;
		}
	}
}

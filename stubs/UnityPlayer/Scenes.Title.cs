// The title scene "Title"/"title": the UI camera, the title root "Title" and its buttons, the option,
// Normal/Hard and stage-select menus, the store and the upgrade screen, and the "More" close button.
// A window that closes with an OUT animation keeps its place here (the animation moves nothing), so
// the windows that stay out (title, stage select, store) keep to their own parts of the screen and
// off the band of the alert's buttons (y -0.3 to -0.7); windows that open over them and are hidden
// when closed are nearer the camera (z -2).
using UnityEngine;

namespace UnityPlayer {
	public static partial class Scenes {
		static void BuildTitle() {
			UI();	// UIMgr before the menus: their Start reads its sizes

			GameObject title = new GameObject("Title");
			Animation anim = title.AddComponent<Animation>();
			anim.playAutomatically = false;
			anim.AddClip(new AnimationClip { length = 0.5f }, "TitleIN");
			Child(title, "btn_start", 1.5f, -0.85f);
			Child(title, "btn_startON", 1.5f, -0.85f).SetActive(false);
			Child(title, "btn_upgrade", 1.5f, -0.2f);
			Child(title, "btn_upgradeON", 1.5f, -0.2f).SetActive(false);
			Child(title, "btn_more", -1.5f, -0.85f);
			Child(title, "btn_moreON", -1.5f, -0.85f).SetActive(false);
			Child(title, "btn_option", -1.5f, -0.2f);
			Child(title, "btn_optionON", -1.5f, -0.2f).SetActive(false);
			Child(title, "icon_ex");
			Child(title, "btn_upgradeLoop");
			Child(title, "c");

			GameObject go = new GameObject("TitleUI");
			go.AddComponent<TitleUI>().web_prefab = Prefab("Prefab/UI/MoreWebView");
			Colli(go, "start_colli", 0.3f, 0.3f);
			Colli(go, "update_colli", 0.3f, 0.3f);
			Colli(go, "more_colli", 0.3f, 0.3f);
			Colli(go, "option_colli", 0.3f, 0.3f);
			title.AddComponent<Title>();	// after TitleUI: Title.Start calls TitleUI.Disable

			go = new GameObject("OptionUI");
			go.AddComponent<OptionUI>().opt_prefab = Prefab("Prefab/UI/Option");
			Colli(go, "music_colli", 0.3f, 0.25f);
			Colli(go, "sound_colli", 0.3f, 0.25f);
			Colli(go, "share_colli", 0.3f, 0.25f);

			go = new GameObject("LevelSelUI");
			go.transform.position = new Vector3(0, 0, -2);
			go.AddComponent<LevelSelUI>().lvsel_prefab = Prefab("Prefab/UI/LevelSel");
			Colli(go, "normal_colli", 1f, 0.3f);
			Colli(go, "hard_colli", 1f, 0.3f);

			go = new GameObject("StageSelUI");
			go.AddComponent<CommonGesture>();	// before StageSelUI: it sees the release before StageSelUI disables it
			StageSelUI stage = go.AddComponent<StageSelUI>();
			stage.stgsel_prefab = Prefab("Prefab/UI/StageSel");
			stage.setnull = Prefab("Prefab/UI/StageSelNull");
			for (int i = 1; i <= 5; i++) {
				GameObject map = Child(go, "Map" + i);
				MapSelUI m = map.AddComponent<MapSelUI>();
				m.btn_prefab = Prefab("Prefab/UI/StageBtn");
				m.mapno = i;
				m.prologue = i == 1;
				m.epilogue = i == 5;
				m.stagenum = i == 1 ? 6 : i == 5 ? 7 : 5;	// chapters 1-5 after the prologue ... 21-26 and the epilogue
				map.AddComponent<CommonGesture>();
			}
			Colli(go, "back_colli", 0.4f, 0.3f);
			Colli(go, "R_colli", 0.3f, 0.3f);
			Colli(go, "L_colli", 0.3f, 0.3f);
			GameObject zeni = Child(go, "zeni", 1.2f, 0.85f);
			for (int i = 0; i < 9; i++)
				Child(zeni, "num_0" + i).AddComponent<tk2dSprite>();
			Colli(go, "store_colli", 0.8f, 0.3f);
			new GameObject("MenuCloudUI").AddComponent<MenuCloudUI>();

			UpgradeAndStore();

			go = new GameObject("WebUI");
			go.transform.position = new Vector3(0, 0, -2);
			go.AddComponent<WebUI>();
			Colli(go, "close_colli", 1f, 0.2f).transform.localPosition = new Vector3(0, -0.9f, 0);
		}

		// The upgrade screen with its skill list, and the store it opens (also on the chapters' game-over menu).
		static void UpgradeAndStore() {
			GameObject go = new GameObject("UpgradeUI");
			go.AddComponent<UpgradeUI>().upgrade_prefab = Prefab("Prefab/UI/UpgradeUI");
			GameObject list = Child(go, "UpgradeListCtl");
			UpgradeListCtl ctl = list.AddComponent<UpgradeListCtl>();
			ctl.btn_prefab = Prefab("Prefab/UI/UpgradeBtn");
			ctl.midashi_prefab = Prefab("Prefab/UI/UpgradeMidashi");
			ctl.mUpgradeColli = Prefab("Prefab/UI/BtnColli");
			ctl.eff_prefab = Prefab("Prefab/UI/UpgradeEff");
			list.AddComponent<CommonGesture>();
			new GameObject("StoreUIMgr").AddComponent<StoreUIMgr>().storeprefab = Prefab("Prefab/UI/Store");
		}

		static GameObject Child(GameObject parent, string name, float x, float y) {
			GameObject go = Child(parent, name);
			go.transform.localPosition = new Vector3(x, y, 0);
			return go;
		}

		// A button's collider, on the UI layer.
		static GameObject Colli(GameObject parent, string name, float w, float h) {
			GameObject go = Child(parent, name);
			go.layer = UILayer;
			go.AddComponent<BoxCollider>().size = new Vector3(w, h, 0.5f);
			return go;
		}
	}
}

// The chapter scenes "chapter001".."chapter026": the player (with its camera) and the swipe input;
// the stage flow's HUD, result, banners, game-over menu and upgrade screen (with the store it opens); chapter 1's
// tutorial window; on boss chapters the boss rig (Prefab/Boss/BossControl: the nodes the bosses look up) and the
// boss sound.
using UnityEngine;

namespace UnityPlayer {
	public static partial class Scenes {
		static void BuildChapter() {
			new GameObject("SwipeMgr").AddComponent<SwipeMgr>();
			Object.Instantiate(Resources.Load("Prefab/Player/Player")).name = "Player";

			UI();
			new GameObject("GameUI").AddComponent<GameUI>().ui_prefab = Prefab("Prefab/UI/GameUI");
			new GameObject("ResultMgr").AddComponent<ResultMgr>().result_prefab = Prefab("Prefab/UI/ResultMgr");
			new GameObject("ResultTextUI").AddComponent<ResultTextUI>().text_prefab = Prefab("Prefab/UI/ResultTextUI");
			new GameObject("GameOverUI").AddComponent<GameOverUI>().go_prefab = Prefab("Prefab/UI/GameOverUI");
			UpgradeAndStore();
			if (Application.loadedLevelName == "chapter001") {
				TutorialUI tutorial = new GameObject("TutorialUI").AddComponent<TutorialUI>();
				tutorial.tutorial_prefab = Prefab("Prefab/UI/tutorial_prefab");
				tutorial.tutorial_haichi = Prefab("Prefab/UI/tutorial_haichi");
				tutorial.tutorial_arrow = Prefab("Prefab/UI/tutorial_arrow");
			}

			int chapter = int.Parse(Application.loadedLevelName.Substring("chapter".Length));
			if (chapter % 5 == 0 || chapter == 26) {
				Object.Instantiate(Resources.Load("Prefab/Boss/BossControl")).name = "BossControl";
				new GameObject("BossSound").AddComponent<BossSound>().m_SePlayMax = 8;
			}
		}
	}
}

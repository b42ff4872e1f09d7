// The chapter scenes "chapter001".."chapter026": the player (with its camera) and the swipe input;
// the stage flow's HUD, result, banners, game-over menu and upgrade screen (with the store it opens); chapter 1's
// tutorial window; on boss chapters the boss rig with the nodes the bosses look up, and the boss sound.
using System.Collections.Generic;
using System.Linq;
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

			IEnumerable<string> nodes = BossNodes(int.Parse(Application.loadedLevelName.Substring("chapter".Length)));
			if (nodes != null) {
				GameObject rig = new GameObject("BossControl");
				rig.AddComponent<BossControl>();
				foreach (string node in nodes)
					Child(rig, node);
				new GameObject("BossSound").AddComponent<BossSound>().m_SePlayMax = 8;
			}
		}

		// The nodes of the boss rig that each boss looks up by name (BossControl.GetNode).
		static IEnumerable<string> BossNodes(int chapter) {
			switch (chapter) {
			case 5: return new[] { "IwaNode" };
			case 10: return new[] { "ByakkoNode", "DamageNode" };
			case 15: return new[] { "SeiryuNode", "MizueffNode" };
			case 20: return new[] { "SuzakuNode" }.Concat(Numbered("HaneNode", 6)).Concat(Numbered("RainNode", 7));
			case 25: return new[] { "BossNode", "TensyoNextNode" }.Concat(Numbered("TensyouNode", 5));
			case 26: return new[] { "BossNode", "BeamNode", "RockNode1", "PlayerNode" }.Concat(Numbered("RockTarget", 5));
			default: return null;
			}
		}

		static IEnumerable<string> Numbered(string name, int count) {
			return Enumerable.Range(1, count).Select(i => name + i);
		}
	}
}

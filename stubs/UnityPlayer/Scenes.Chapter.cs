// The chapter scenes "chapter001".."chapter026": the player (with its camera) and the swipe input.
using UnityEngine;

namespace UnityPlayer {
	public static partial class Scenes {
		static void BuildChapter() {
			new GameObject("SwipeMgr").AddComponent<SwipeMgr>();
			Object.Instantiate(Resources.Load("Prefab/Player/Player")).name = "Player";
		}
	}
}

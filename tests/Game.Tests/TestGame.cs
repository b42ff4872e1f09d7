using System;
using System.IO;
using UnityEngine;
using UnityPlayer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests {
	// Starts the game as the start does, on a clean engine.
	static class TestGame {
		public static void Boot(int frames = 5) {
			Reset();
			Scenes.Register();
			Host.LoadScene(Scenes.Boot);
			Host.Step(frames);
		}

		// A clean engine; the game's bundle cache lets go of the bundles that Host.Reset unloaded, as a new start has none.
		public static void Reset() {
			// Host.Reset alone would leave stale bundle entries in the cache.
			Host.Reset();
			string root = Application.streamingAssetsPath + "/AssetBundle/";
			foreach (string file in Directory.GetFiles(root, "*.asb", SearchOption.AllDirectories)) {
				string rel = file.Substring(root.Length).Replace('\\', '/');
				// Both URL forms are dropped, so neither cached entry survives.
				AsbLoadMgr.Delete(AsbLoadMgr.ConvertURL(rel, false));
				AsbLoadMgr.Delete(AsbLoadMgr.ConvertURL(rel, true));
			}
		}

		public static void Until(Func<bool> cond, int frames = 3000) {
			// After `frames` steps the assert fails the test instead of looping forever.
			for (int i = 0; i < frames && !cond(); i++)
				Host.Step();
			Assert.True(cond());
		}

		// The rider takes as many hits as it has HP.
		public static void Die() {
			for (int i = 0; i < GameGlobal.HPMax; i++)
				PlayerMgr.Damage(1);
		}
	}
}

using UnityEngine;
using UnityPlayer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests {
	// Starts the game as the start does, on a clean engine.
	static class TestGame {
		public static void Boot(int frames = 5) {
			Host.Reset();
			Scenes.Register();
			Host.LoadScene(Scenes.Boot);
			Host.Step(frames);
		}
	}
}

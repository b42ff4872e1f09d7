// The start: the Unity player's part. It points the data folders, registers the scene builders,
// loads the boot scene and steps frames, driven by typed commands on stdin.
using System;
using System.IO;
using UnityEngine;

namespace UnityPlayer {
	public static class Program {
		// With no more input, the start stops once no scene has loaded for this many frames.
		const int IdleFrames = 600;

		public static int Main(string[] args) {
			string save = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "yabusame");
			Directory.CreateDirectory(save);
			Host.SetDataFolders(save, Path.Combine(Path.GetTempPath(), "yabusame-cache"));
			Console.WriteLine("save folder: " + save);

			Scenes.Register();
			int lastLoad = 0;
			Host.SceneLoaded += name => lastLoad = Host.FrameCount;
			Host.LoadScene(Scenes.Boot);

			string line;
			while (!Host.QuitRequested && (line = Console.ReadLine()) != null) {
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				if (line == "quit") return 0;
				try {
					Commands.Run(line);
				} catch (Exception e) {
					Console.WriteLine("command error: " + e.Message);
				}
			}
			while (!Host.QuitRequested && Host.FrameCount - lastLoad < IdleFrames) {
				Host.Step();
			}
			Console.WriteLine("last scene: " + Application.loadedLevelName);
			return 0;
		}
	}
}

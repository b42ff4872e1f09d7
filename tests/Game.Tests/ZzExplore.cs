using UnityEngine;
using UnityPlayer;
using Xunit;

namespace Game.Tests {
	public class ZzExplore {
		[Fact]
		public void Explore() {
			TestGame.Boot(5);
			GameGlobal.Chapter = 2;
			Sequence.StartStage();
			for (int k = 0; k < 20; k++) Host.Step(60);
			Host.Step(40);
			Commands.Tap("btn_next");
			System.Console.WriteLine("sel " + ResultMgr.ResultSelect());
			for (int k = 0; k < 10; k++) {
				Host.Step(60);
				Player p = PlayerMgr.GetPlayer();
				System.Console.WriteLine(Application.loadedLevelName + " z " + (p == null ? -1 : p.transform.position.z) + " fin " + (p != null && p.FinishFlg) + " next " + (GameObject.Find("btn_next") != null) + " exc " + Host.ExceptionCount + " fade " + FadeOut.IsEnd() + " alert " + (GameObject.Find("AlertUI(Clone)") != null));
			}
		}
	}
}

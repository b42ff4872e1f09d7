using UnityEngine;
using Xunit;

namespace Game.Tests {
	public class SoundTests {
		[Fact]
		public void ASoundPlaysByItsIdAndNoneOnceTheOptionTurnsItOff() {
			TestGame.Boot();
			AudioSource[] src = GameObject.Find("SoundMgr").GetComponents<AudioSource>();
			SoundMgr.BGMStop();

			SoundMgr.SEPlay(SoundID.SE_MATOHIT);
			Host.Step();
			Assert.Contains(src, s => s.isPlaying);
			Host.Step(120);
			Assert.DoesNotContain(src, s => s.isPlaying);

			GameGlobal.SoundPlay = false;
			SoundMgr.SEPlay(SoundID.SE_MATOHIT);
			Host.Step();
			Assert.DoesNotContain(src, s => s.isPlaying);
		}
	}
}

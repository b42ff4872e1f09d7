/*
 * Checks SoundMgr through the AudioSources on its object after boot: a sound effect plays and then
 * stops by itself, plays not at all once SoundPlay is off, and a BGM asked for again during its
 * fade-out returns to full volume.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests {
	public class SoundTests {
		[Fact]
		public void ASoundPlaysByItsIdAndNoneOnceTheOptionTurnsItOff() {
			TestGame.Boot();
			AudioSource[] src = GameObject.Find("SoundMgr").GetComponents<AudioSource>();
			// The BGM is stopped so that only the effect can make a source play.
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

		[Fact]
		public void TheBgmAskedForAgainWhileItFadesOutPlaysOnAtFullVolume() {
			TestGame.Boot();
			AudioSource bgm = GameObject.Find("SoundMgr").GetComponent<AudioSource>();
			SoundMgr.BGMPlay(SoundID.BGM_TITLE);
			SoundMgr.BGMFStop();
			Host.Step(30);
			Assert.True(bgm.volume < 1f);

			SoundMgr.BGMPlay(SoundID.BGM_TITLE);
			Host.Step(60);
			Assert.True(bgm.isPlaying);
			Assert.Equal(1f, bgm.volume);
		}
	}
}

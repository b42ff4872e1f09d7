using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests {
	public class SoundTests {
		[Fact]
		public void SoundMgrPlaysEachIdOnItsSourceAndHonoursTheOptions() {
			TestGame.Boot();
			// BGM, common SE, voice, then the SE channels
			AudioSource[] src = GameObject.Find("SoundMgr").GetComponents<AudioSource>();

			SoundMgr.BGMPlay(SoundID.BGM_SOUGEN);
			SoundMgr.ComSEPlay(SoundID.COM_OK);
			SoundMgr.VoicePlay(SoundID.VO_BOSS_DEAD);
			SoundMgr.SEPlay(SoundID.SE_MATOHIT);
			int loop = SoundMgr.SELoop(SoundID.SE_ASHIOTO);
			Host.Step();
			Assert.Equal(new[] { "1", "10", "100", "31", "39" }, new[] { src[0], src[1], src[2], src[3], src[4] }.Select(s => s.isPlaying ? s.clip.name : ""));
			Host.Step(120);
			Assert.True(src[0].isPlaying && src[4].isPlaying);
			Assert.False(src[3].isPlaying);
			SoundMgr.SEStop(loop);
			SoundMgr.BGMFStop();
			Host.Step(70);
			Assert.False(src[0].isPlaying || src[4].isPlaying);

			GameGlobal.MusicPlay = false;
			GameGlobal.SoundPlay = false;
			SoundMgr.BGMPlay(SoundID.BGM_TITLE);
			SoundMgr.SEPlay(SoundID.SE_HASSYA);
			SoundMgr.VoicePlay(SoundID.VO_BOSS_DEAD);
			Assert.Equal(-1, SoundMgr.SELoop(SoundID.SE_ASHIOTO));
			Assert.DoesNotContain(src, s => s.isPlaying);
		}
	}
}

/*
 * Tests on booting through the UnityPlayer scene builders: the save file written on the first
 * start and read back on the next, the time-scale stack with pause, the real-time SubTime
 * channels, the device spec tiers, the ad plug-ins with no network, and Escape. Each test starts
 * from TestGame.Boot or TestGame.Reset, then drives frames with Host.Step and reads GameGlobal's
 * statics.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests {
	public class BootTests {
		static string SavePath => Application.persistentDataPath + "/yabusame.dat";

		[Fact]
		public void FirstStartWritesTheSaveAndGoesToTheTitle() {
			TestGame.Boot();

			Assert.Equal("Title", Application.loadedLevelName);
			// The save is read field by field with BinaryReader, so the order and widths here must
			// match what BackUp writes.
			using (BinaryReader r = new BinaryReader(File.OpenRead(SavePath))) {
				Assert.Equal(100, r.ReadInt32());
				Assert.Equal(1, r.ReadInt32());
				Assert.Equal(140318, r.ReadInt32());
				Assert.Equal(0L, r.ReadInt64());
				Assert.Equal("e5957aa695a0f9fa976ee98e1caa3482", r.ReadString());	// MD5("140318")
				Assert.Equal(1, r.ReadInt32());										// Skill_Taka
				Assert.Equal("80bc853838cd47a7af0904d054d90cc4", r.ReadString());
				// The whole save has a fixed length.
				Assert.Equal(6404, r.BaseStream.Length);
			}
		}

		[Fact]
		public void LaterStartLoadsTheSaveAndABadCheckTakesItsDefault() {
			TestGame.Boot();
			string dir = Application.persistentDataPath;
			GameGlobal.Koban = 12345;
			GameGlobal.ResultDat[3].NewStar2 = true;
			GameGlobal.MusicPlay = false;
			GameGlobal.Skill_Uma = 4;
			BackUp.Save();

			// Skill_Uma is the 4th i32 record after the header and the i64 record: corrupt its check string.
			byte[] data = File.ReadAllBytes(SavePath);
			// The offset is 12 header bytes, 41 for the i64 record (8 bytes, a 1-byte length
			// prefix, 32 characters), 37 for each i32 record (4 + 33), then 4 past the value and 1
			// past the length prefix, landing on the check string's first character.
			int umaCheck = 12 + 41 + 37 * 2 + 4 + 1;
			data[umaCheck] ^= 1;
			File.WriteAllBytes(SavePath, data);

			// The second boot reuses the same save folder, so Boot loads the file just written and
			// corrupted.
			TestGame.Reset();
			Host.SetDataFolders(dir, Path.GetTempPath());
			UnityPlayer.Scenes.Register();
			Host.LoadScene(UnityPlayer.Scenes.Boot);
			Host.Step(5);

			Assert.Equal(12345, GameGlobal.Koban);
			Assert.True(GameGlobal.ResultDat[3].NewStar2);
			Assert.False(GameGlobal.ResultDat[3].NewStar1);
			Assert.False(GameGlobal.MusicPlay);
			// Only the record with the bad check falls back to its default; the rest load as
			// saved.
			Assert.Equal(0, GameGlobal.Skill_Uma);
			Assert.Equal(1, GameGlobal.Skill_Taka);
		}

		[Fact]
		public void TimeScaleComesFromTheLowestLevelHoldingOne() {
			TestGame.Boot();

			TimeCtl.SetTimeScale(0.3f, TimeCtl.TUTORIALLV);
			Assert.Equal(0.3f, Time.timeScale);
			GameGlobal.PauseEnable = true;
			GameGlobal.Pause();
			// Pause forces the scale to 0 over any level, and ReStart brings back the tutorial
			// level's 0.3.
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(0f, SubTime.deltaTime(SubTime.DEFAULT));

			GameGlobal.ReStart();
			Assert.Equal(0.3f, Time.timeScale);
			TimeCtl.PopTimeScale(TimeCtl.TUTORIALLV);
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void SubTimeChannelsRunOnRealTime() {
			TestGame.Boot();
			Time.timeScale = 0f;
			SubTime.TimeScale(SubTime.KABURAYA, 0.5f);
			Host.Step();

			// Each channel still advances by one 60th of a second per step, even with
			// Time.timeScale at 0.
			Assert.Equal(1f / 60, SubTime.deltaTime(SubTime.NO_PAUSE), 4);
			Assert.Equal(0.5f / 60, SubTime.deltaTime(SubTime.KABURAYA), 4);
			SubTime.PopTimeScale(SubTime.KABURAYA);
			Assert.Equal(1f / 60, SubTime.deltaTime(SubTime.KABURAYA), 4);
		}

		[Fact]
		public void DeviceSpecFollowsTheDeviceAndPlatform() {
			TestGame.Reset();
			Host.SetPlatform(RuntimePlatform.IPhonePlayer);
			Host.SetDeviceModel("iPhone3,1");
			UnityPlayer.Scenes.Register();
			Host.LoadScene(UnityPlayer.Scenes.Boot);
			Host.Step();
			Assert.True(GameGlobal.LowSpec());
			Assert.True(GameGlobal.ResolutionHalf());
			Assert.Equal(568, GameGlobal.ResolutionWidth);
			Assert.Equal(568, Screen.width);

			Host.SetDeviceModel("iPhone5,2");
			iOSHard.Initialize();
			GameGlobal.iOSHardType = iOSHard.GetHardWareType();
			Assert.True(GameGlobal.HighSpec());
			Assert.False(GameGlobal.LowSpec());

			Host.SetPlatform(RuntimePlatform.Android);
			Host.SetSystemMemorySize(1024);
			// With 1024 of system memory, Android counts as middle spec and keeps full resolution.
			GameGlobal.AndroidHardType = AndroidSpec.GetHardType();
			Assert.True(GameGlobal.MiddleSpec());
			Assert.False(GameGlobal.ResolutionHalf());
		}

		[Fact]
		public void MelletiaWithoutNetworkGivesNothingAndNeverThrows() {
			TestGame.Boot(30);

			Assert.Equal(MelletiaReview.ConnectStatus.ERROR, MelletiaReview.ConnetStatus());
			Assert.Equal(string.Empty, GameGlobal.ReviewURL());
			Assert.Null(MelletiaIcon.GetIconList());
			Assert.Empty(MelletiaReview.GetIconList());
			MelletiaReview.ClickIcon(0);
			Host.Step(2);
			Assert.Equal(new[] { "http://vendor.example/" }, Host.OpenedURLs);
			Assert.Equal(0, Host.ExceptionCount);
		}

		[Fact]
		public void EscapeQuits() {
			TestGame.Boot();
			UnityPlayer.Commands.Key(KeyCode.Escape);
			Assert.True(Host.QuitRequested);
		}
	}
}

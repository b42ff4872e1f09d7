/*
 * Tests the set system, which loads placement files into a leader object holding groups, trigger
 * colliders and placed objects, and which starts, disables, deletes, re-pops and culls them. Some
 * tests build their own inputs: WriteLegacySet writes an old-format binary set to a temporary
 * path, Leader makes an empty holder for a load, and Player makes a kinematic collider carrying
 * Player that can trip set triggers. The legacy test reads one file through three readers and
 * expects the same result from each. The test that moves Host.AssetsPath restores it in a finally
 * block.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests {
	public class SetSystemTests {
		/// <summary>
		/// Every WriteLegacySet call recreates this file with File.Create.
		/// </summary>
		static string TempSet => Application.temporaryCachePath + "/tmp.set";

		static GameObject Player(float z) {
			GameObject p = new GameObject("Player");
			p.AddComponent<Player>();
			p.AddComponent<BoxCollider>();
			// The kinematic rigidbody lets a collider moved by its transform raise trigger events
			// with the set's static trigger colliders.
			p.AddComponent<Rigidbody>().isKinematic = true;
			p.transform.position = new Vector3(0, 0, z);
			return p;
		}

		// A version 203 file: group GroupA, the box collider ColliA and the tutorial object under the group.
		static void WriteLegacySet() {
			// Values are written in the exact order the legacy readers consume them. BinaryWriter
			// writes ints as 4 bytes and strings with a length prefix, so one field added or
			// dropped shifts everything after it.
			using (BinaryWriter w = new BinaryWriter(File.Create(TempSet))) {
				w.Write(203); w.Write("ogutemp"); w.Write(""); w.Write(1L); w.Write("OldSet");
				w.Write(3); w.Write(1); w.Write(0); w.Write(0); w.Write(0);
				// Each record is followed by fields specific to its type. For the collider these
				// are six floats, and the last three are the size (10, 10, 2) the test checks.
				Record(w, "GroupA", "OldSet", 2, 0); w.Write(""); w.Write(false); w.Write(0);
				Record(w, "ColliA", "OldSet", 3, 5); w.Write(0); w.Write(0);
				foreach (float f in new float[] { 0, 0, 0, 10, 10, 2 }) w.Write(f);
				w.Write(1); w.Write("GroupA");
				// The tutorial record is type 0, so it gets WorkInt1 3; its z of 9 becomes the
				// parent position the test checks.
				Record(w, "Tuto", "GroupA", 0, 9); w.Write(3); w.Write("inst"); Transform(w, 0);
			}
		}

		// depType 1, typeID 37, set ID (type + 1, 7), WorkInt1 3 on the object, WorkFloat4 1.5, WorkString1 "s", prefab path "p"
		static void Record(BinaryWriter w, string name, string parent, int type, float z) {
			// The set IDs come from type: GroupA, type 2, gets low 3 and high 7. The name is
			// written a second time only for type 2.
			w.Write(1); w.Write(name); w.Write(parent); Transform(w, z);
			w.Write(1); w.Write(type); w.Write(37); w.Write(type + 1); w.Write(7); w.Write(type == 2 ? name : "");
			for (int i = 0; i < 6; i++) w.Write(type == 0 && i == 0 ? 3 : 0);
			for (int i = 0; i < 6; i++) w.Write(i == 3 ? 1.5f : 0f);
			w.Write("s"); w.Write(""); w.Write(""); w.Write(0L); w.Write(0L); w.Write(0L); w.Write("p");
		}

		static void Transform(BinaryWriter w, float z) {
			// Writes 23 floats with z in the third and sixth places; the rest are fixed.
			foreach (float f in new float[] { 0, 0, z, 0, 0, z, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1, 0, 0, 0, 1, 1, 1, 1 }) w.Write(f);
		}

		static GameObject Leader() {
			GameObject go = new GameObject();
			go.AddComponent<SetSystemLeader>();
			return go;
		}

		[Fact]
		public void LoadPlacesTheV3FileUnderItsLeader() {
			TestGame.Boot();
			// Load returns true when the named set loads.
			Assert.True(SetSystemMgr.Load("Chpter01_N"));

			SetSystemLeader leader = SetSystemMgr.GetLeader("Chpter01_N");
			Assert.Equal("Chpter01_N", leader.name);
			// The leader is parented under the manager's own object.
			Assert.Same(SetSystemMgr.GetGameObject().transform, leader.transform.parent);
			SetObjGroup group = SetSystemMgr.GetGroup("Chpter01_N", "Group11");
			Assert.False(group.ChildMake);
			// A loaded group starts inactive and has not made its children.
			Assert.False(group.gameObject.activeSelf);
			BoxCollider colli = GameObject.Find("Colli11").GetComponent<BoxCollider>();
			Assert.True(colli.isTrigger);
			Assert.Equal(new Vector3(0, 0, 50), colli.transform.position);
			GameObject lesson = GameObject.Find("Tutorial3");
			Assert.Equal(new Vector3(0, 0, 60), lesson.transform.position);
			Assert.Equal(2, lesson.GetComponentInChildren<Tutorial>().WorkInt1);
			Assert.Equal(lesson.transform.position, lesson.GetComponentInChildren<Tutorial>().transform.position);
		}

		[Fact]
		public void GroupsStartDisableEnableAndDelete() {
			TestGame.Boot();
			Assert.True(SetSystemMgr.Load("Chpter02_N"));
			Assert.True(SetSystemMgr.Load("Chpter03_N"));
			// Before GroupStart has made the group's children, the lookup returns null.
			Assert.Null(SetSystemMgr.GetSetObject("Chpter02_N", "Group1", "Mato1"));

			SetSystemMgr.GroupStart("Chpter02_N", "Group1");
			SetObject mato = SetSystemMgr.GetSetObject("Chpter02_N", "Group1", "Mato1");
			Assert.Equal(new Vector3(-3, 0, 50), mato.transform.position);
			SetObjGroup group = SetSystemMgr.GetGroup("Chpter02_N", "Group1");
			Assert.True(group.gameObject.activeSelf);
			SetSystemMgr.GroupDisable("Chpter02_N", "Group1");
			// The test steps once before checking disable and delete; enable is checked right
			// away.
			Host.Step();
			Assert.False(group.gameObject.activeSelf);
			SetSystemMgr.GroupEnable("Chpter02_N", "Group1");
			Assert.True(group.gameObject.activeSelf);
			SetSystemMgr.GroupDelete("Chpter02_N", "Group1");
			Host.Step();
			Assert.True(SetSystemMgr.GetGroup("Chpter02_N", "Group1") == null);
			Assert.True(mato == null);

			SetSystemLeader other = SetSystemMgr.GetLeader("Chpter03_N");
			// SetDelete removes only the named leader, so the other set survives, and the deleted
			// set can then be loaded again; AllDelete removes every leader.
			SetSystemMgr.SetDelete("Chpter02_N");
			Host.Step();
			Assert.True(SetSystemMgr.GetLeader("Chpter02_N") == null);
			Assert.True(other != null);
			Assert.True(SetSystemMgr.Load("Chpter02_N"));		// loaded again after its delete
			Assert.True(SetSystemMgr.GetLeader("Chpter02_N") != null);
			SetSystemMgr.AllDelete();
			Host.Step();
			Assert.True(other == null);
			Assert.Null(SetSystemMgr.GetLeader("Chpter03_N"));
		}

		[Fact]
		public void AGroupBuiltStepByStepHoldsItsChildren() {
			TestGame.Boot();
			SetSystemMgr.Load("Chpter02_N");
			SetObjGroup group = SetSystemMgr.GetGroup("Chpter02_N", "Group1");
			SetBuffToObject buffobj = SetSystemMgr.GetLeader("Chpter02_N").GetBuffObject();
			// The build starts once, and the step call repeats until it returns true. The loop has
			// no bound, so a step that never reports completion hangs the test.
			buffobj.MakeGroupChildStepStart(group.m_SetIDLow, group.m_SetIDHigh);
			while (!buffobj.MakeGroupChildStep(group.m_SetIDLow, group.m_SetIDHigh)) { }
			SetObject mato = group.GetChildSetObject("Mato1");
			Assert.NotNull(mato);
			Assert.Same(group, mato.GetGroup());
		}

		[Fact]
		public void TheBufferedLegacyReadersReadWhatTheDirectReaderReads() {
			TestGame.Boot();
			WriteLegacySet();
			GameObject direct = Leader();
			// One leader is filled directly, the other through a LoadBuff and BuffToObject, and
			// the loop below checks both the same way.
			Assert.True(SetLoad.LoadBinary(TempSet, direct));
			SetLoad.LoadBuff buff = new SetLoad.LoadBuff();
			Assert.True(SetLoad.LoadBuffBinary(TempSet, buff));
			GameObject buffered = Leader();
			Assert.True(SetLoad.BuffToObject(buff, buffered));

			foreach (GameObject leader in new[] { direct, buffered }) {
				Assert.Equal("OldSet", leader.name);
				SetObjGroup group = leader.GetComponentsInChildren<SetObjGroup>(true).Single();
				Assert.Equal(new[] { 1, 37, 3, 7 }, new[] { group.m_Deptype, group.TypeID, group.m_SetIDLow, group.m_SetIDHigh });
				Assert.Equal(1.5f, group.m_WorkFloat4);
				Assert.Equal("s", group.m_WorkString1);
				Assert.Equal("p", group.m_PrefabPath);
				Assert.Equal(new Vector3(10, 10, 2), leader.GetComponentsInChildren<BoxCollider>(true).Single().size);
				Tutorial placed = leader.GetComponentsInChildren<Tutorial>(true).Single();
				Assert.Equal(3, placed.WorkInt1);
				Assert.Equal(new Vector3(0, 0, 9), placed.transform.parent.position);
			}

			// The third reader keeps raw records in write order: index 0 is GroupA and index 2 is
			// the tutorial record.
			SetLoadBuff loose = new SetLoadBuff();
			Assert.True(loose.LoadBuffBinary(TempSet));
			Assert.Equal("OldSet", loose.Leader_name);
			SetLoadBuff.LBuffObject.LBuffSet set = loose.game_object[0].setobject;
			Assert.Equal(new[] { 1, 2, 37, 3, 7 }, new[] { set.m_Deptype, set.type, set.m_TypeID, set.m_SetIDLow, set.m_SetIDHigh });
			Assert.Equal(1.5f, set.m_WorkFloat4);
			Assert.Equal(3, loose.game_object[2].setobject.m_ObjectNo);
		}

		[Fact]
		public void SetWorkReachesTheBridgeBehindAnotherScript() {
			TestGame.Boot();
			GameObject model = new GameObject("model");
			// Marker is added first, so Tutorial is not the model's first component, and SetWork
			// still has to find it.
			model.AddComponent<Marker>();
			Tutorial bridge = model.AddComponent<Tutorial>();
			SetObjObject setobj = new GameObject("placed").AddComponent<SetObjObject>();
			setobj.m_Object = model;
			setobj.m_WorkInt1 = 2;
			setobj.SetWork();
			Assert.Equal(2, bridge.WorkInt1);
		}

		[Fact]
		public void TheEditorsSetToolsKeepWhatTheyAreGiven() {
			TestGame.Boot();
			string assets = Host.AssetsPath;
			string copy = Application.temporaryCachePath + "/Assets";
			Directory.CreateDirectory(copy + "/StreamingAssets/SetSystem");
			File.Copy(assets + "/StreamingAssets/SetSystem/SetSystemFile.csv", copy + "/StreamingAssets/SetSystem/SetSystemFile.csv", true);
			// AssetsPath points at the copy so AddSetFile writes to the copied csv; the finally
			// block restores the real path even if an assertion fails.
			Host.AssetsPath = copy;
			try {
				Assert.True(SetSystemFileMgr.AddSetFile("Extra", "extra", "Extra.set"));
				SetSystemFileMgr.LoadSetSystemFile();
				Assert.EndsWith("!/assets/SetSystem/Extra.set", SetSystemFileMgr.GetSetFile("Extra"));
				Assert.Contains("Extra\textra\tExtra.set", File.ReadAllText(copy + "/StreamingAssets/SetSystem/SetSystemFile.csv"));
			} finally {
				Host.AssetsPath = assets;
			}

			SetSystemWork work = new SetSystemWork();
			work.stay_flg = true;
			Assert.True(work.DeepCopy().stay_flg);
		}

		[Fact]
		public void ThePlayerInATriggerStartsDisablesOrClosesItsGroups() {
			TestGame.Boot();
			SetSystemMgr.Load("Chpter02_N");
			SetObjGroup group = SetSystemMgr.GetGroup("Chpter02_N", "Group1");
			SetObjCollider colli = GameObject.Find("Colli1").GetComponent<SetObjCollider>();
			// The player starts at z -50, outside Colli1, so stepping leaves the group inactive;
			// moving it to z 30 enters the trigger and makes the group's children.
			GameObject player = Player(-50);
			Host.Step();
			Assert.False(group.gameObject.activeSelf);

			player.transform.position = new Vector3(0, 0, 30);
			Host.Step();
			Assert.True(group.ChildMake);
			Assert.True(group.gameObject.activeSelf);
			SetObject mato = group.GetChildSetObject("Mato1");
			Assert.NotNull(mato);

			// The startup mode is changed on the live collider. Moving out to -50 and back in
			// fires it again: DISABLE hides the group and CLOSE destroys its children.
			colli.m_CollisionStartup = (int)SetObjCollider.COLLISTARTUP.DISABLE;
			player.transform.position = new Vector3(0, 0, -50);
			Host.Step();
			player.transform.position = new Vector3(0, 0, 30);
			Host.Step(2);
			Assert.False(group.gameObject.activeSelf);

			colli.m_CollisionStartup = (int)SetObjCollider.COLLISTARTUP.CLOSE;
			player.transform.position = new Vector3(0, 0, -50);
			Host.Step();
			player.transform.position = new Vector3(0, 0, 30);
			Host.Step();
			Assert.True(mato == null);
			Assert.Null(group.GetChildSetObject("Mato1"));
		}

		[Fact]
		public void AnInfPopGroupRepopsItsDeadUntilItsEndCount() {
			TestGame.Boot();
			SetSystemMgr.Load("Chpter021_N");
			SetObjGroup group = SetSystemMgr.GetGroup("Chpter021_N", "Group2");
			Assert.False(group.gameObject.activeSelf);
			SetSystemMgr.GroupStart("Chpter021_N", "Group2");
			SetObject enemy = group.GetChildSetObject("Enemy3");
			Vector3 placed = enemy.transform.position;

			// the group ends after 5 defeats (m_popendcount), re-popping one second (m_popputtim) after each
			for (int dead = 1; dead <= 5; dead++) {
				SetSystemMgr.SetDead(enemy.m_Object, true);
				Host.Step(30);
				Assert.Same(enemy, group.GetChildSetObject("Enemy3"));
				Host.Step(40);
				SetObject popped = group.GetChildSetObject("Enemy3");
				if (dead == 5) {
					Assert.Same(enemy, popped);
					break;
				}
				Assert.NotSame(enemy, popped);
				Assert.False(popped.m_dead);
				Assert.Equal(placed, popped.transform.position);
				Assert.Same(SetSystemMgr.GetLeader("Chpter021_N"), popped.GetLeader());
				enemy = popped;
			}
		}

		[Fact]
		public void PlacedObjectsWaitForTheirBundlesAndAreCulledByDistance() {
			TestGame.Boot(3);
			Assert.True(StayAsb.IsLoaded);
			Assert.True(AsbLoadMgr.IsLoaded("enemy_mdl_030", AsbLoadMgr.ConvertURL("SetSystem/Enemy/enemy_mdl_030.asb", false)));
			// TypeID 33 has a bundle file in the set's list and TypeID 37 does not.
			Assert.True(AsbSetLoadMgr.IsAsbFile(33, 0));
			Assert.False(AsbSetLoadMgr.IsAsbFile(37, 0));
			// The MainCamera tag lets Camera.main find this camera for distance culling.
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();

			SetSystemMgr.Load("Chpter02_N");
			SetSystemMgr.GroupStart("Chpter02_N", "Group1");
			SetObject mato = SetSystemMgr.GetSetObject("Chpter02_N", "Group1", "Mato1");
			SetObject enemy = SetSystemMgr.GetSetObject("Chpter02_N", "Group1", "Enemy1");
			// Placed objects wait while their bundles load, which takes 3 steps here.
			Assert.False(mato.gameObject.activeSelf);
			Assert.False(AsbSetLoadMgr.IsLoaded());
			Host.Step(3);
			Assert.True(AsbSetLoadMgr.IsLoaded());
			Assert.True(mato.m_Object.activeInHierarchy);
			Assert.True(enemy.m_Object.activeInHierarchy);
			// Mato's miss ring, slot 3 of its TypeID in ObjectAsb.tsv
			GameObject ring = AsbLoadMgr.GetGameObject(SetSystemMgr.GetAssetName(mato.m_Object, 3), SetSystemMgr.GetAsbFile(mato.m_Object, 3));
			Assert.NotNull(ring.transform.Find("hazure").GetComponent<MatoCol>());

			// Past the culling distance only the enemy's model is deactivated; the SetObject stays
			// active, and moving the camera back reactivates the model.
			cam.transform.position = new Vector3(0, 0, 170 + SetSystemMgr.CullingDis);
			Host.Step(2);
			Assert.False(enemy.m_Object.activeSelf);
			Assert.True(enemy.gameObject.activeSelf);
			cam.transform.position = new Vector3(0, 0, 100);
			Host.Step(2);
			Assert.True(enemy.m_Object.activeSelf);

			// A bundle of several assets, asked for one by one as a loader's list does: each comes from the bundle
			// the first opened, by WWW, directly or from the uncompressed file.
			string file = Application.temporaryCachePath + "/three.asb";
			File.WriteAllText(file, "asset one\nasset two\nasset three\n");
			string url = "file://" + file;
			int called = 0;
			// Both async loads share one url: after 2 steps both callbacks have run, and the third
			// asset comes from the same opened file through DirectLoad.
			AsbLoadMgr.LoadAsync("one", url, obj => called++);
			AsbLoadMgr.LoadAsync("two", url, obj => called++);
			Host.Step(2);
			Assert.True(AsbLoadMgr.IsLoaded("one", url) && AsbLoadMgr.IsLoaded("two", url));
			Assert.Equal(2, called);
			Assert.Equal("three", AsbLoadMgr.DirectLoad("three", url).name);
			AsbLoadMgr.Delete(url);
			// After Delete, LoadUncomp runs its callbacks without any step, so called reaches 4
			// right away.
			AsbLoadMgr.LoadUncomp("one", file, obj => called++);
			AsbLoadMgr.LoadUncomp("two", file, obj => called++);
			Assert.Equal(4, called);
			Assert.True(AsbLoadMgr.IsLoaded("two", file));
			AsbLoadMgr.Delete(file);
		}
	}
}

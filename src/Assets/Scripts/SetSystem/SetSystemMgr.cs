/*
 * Loads set files by label and answers static queries and commands about them through one manager
 * object per scene. Load and LoadAsync append an entry to m_LoadFileList. Label-based calls go
 * down from there: leader, then group, then child by name. Object-based calls go the other way,
 * walking up a GameObject's parents to the nearest SetObject. Update builds objects for each file
 * that has loaded but not yet been built, so an asynchronous load appears a frame or more later.
 * Awake must run before any label-based call, because it assigns instance and creates the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// セットシステムのマネージャクラス
/// </summary>
public class SetSystemMgr : MonoBehaviour {
	/// <summary>
	/// The first manager to run Awake claims this slot. Label-based static calls dereference it, so
	/// they throw if used before that Awake.
	/// </summary>
	private static SetSystemMgr				instance;
	/// <summary>
	/// Holds one entry per Load or LoadAsync call, in call order. Nothing checks for a label that
	/// is already present, so loading the same label twice adds a second entry, and label lookups
	/// stop at the first one.
	/// </summary>
	private static List<SetSystemLoadFile> 	m_LoadFileList;

	public static bool		uncomp_asb = false;
	public static bool		log_out = false;				//ログ出力

	public static int		save_version = 313;

	/// <summary>
	/// Reset to zero at the start of each Update and raised by CullingCount, so between Updates it
	/// totals what was reported since that frame began.
	/// </summary>
	private static int		culling_count = 0;

	//カリング距離 この距離より遠い物はSetObjectによってカリングされる
	private static float	Default_CullingDis    = 100.0f;			//デフォルトのカリング距離
	private static float	Default_CambackCulling= 10.0f;			//デフォルトのカメラ後方の補正値

	//カリングで参照される変数
	public static float	CullingDis 		{ get; private set; }		//カリングで参照される距離
	/// <summary>
	/// Set to Default_CambackCulling (10) in Awake. It can be changed with SetCullingCamback and
	/// restored with DefaultCullingCamback.
	/// </summary>
	public static float	CullingCamback 	{ get; private set; }
	/// <summary>
	/// Being a single static struct, it keeps only the label, group and name from the most recent
	/// SetCallEventNPC call, for CallEvent_NPC to use.
	/// </summary>
	private static NPCSetObjParam npcParam;
	/// <summary>
	/// Raised by SetDead with the found SetObject's own GameObject, not with the object passed in.
	/// </summary>
	public static event System.Action<GameObject> setdeadAction;

	//セットファイルのタイプ番号
	public enum SET_OBJTYPE {
		OBJ,
		ENEMY,
		SET_GROUP,
		SET_COLLISION,
	}
	//セットファイルのオブジェクトタイプ 0:通常 1:セット
	public enum OBJ_TYPE {
		OBJECT,
		SETOBJECT,
	}

	//初期化
	void Awake () {
		// Only the first manager initialises the shared state. A later copy destroys its own
		// GameObject, so the static list and culling values are not reset by it.
		if(instance == null) {
			instance = this;
			
			CullingDis = Default_CullingDis;
			CullingCamback = Default_CambackCulling;

			m_LoadFileList	= new List<SetSystemLoadFile>();
		}
		else {
			Destroy(this.gameObject);
		}
	}

	//このマネージャがアタッチしているGameObjecを返す
	public static GameObject GetGameObject() {
		return instance.gameObject;
	}


	//セットシステムファイルをロード
	public static bool Load(string setlabel) {
		// The entry is added before loading, so it stays in the list even when the load below
		// returns false.
		SetSystemLoadFile	file = new SetSystemLoadFile(setlabel);
		m_LoadFileList.Add(file);
		
		//BuffArrayで保存してある場合
		if(GetSetVersion(file.File()) >= 300) {
			return file.LoadBuff(instance);
		}
		//従来形式
		else {
			return file.Load(instance);
		}
	}
	//セットシステムファイルを非同期で読み込む
	public static void LoadAsync(string setlabel) {
		SetSystemLoadFile	file = new SetSystemLoadFile(setlabel);
		m_LoadFileList.Add(file);
		// Returns at once and the callback only logs. Objects are built later, when Update sees
		// IsLoaded turn true for this entry.
		file.LoadAsync(instance,()=>{
			Debug.Log("非同期読み込み完了");
			Debug.Log(setlabel);
		});
	}

	//全てのオブジェクトを一時停止状態にする
	public static void Pause(){
		// Deactivating the manager's GameObject also deactivates everything parented under it,
		// including leaders that _Load attaches. It also stops this component's Update until
		// ReStart.
		instance.gameObject.SetActive(false);
	}
	//オブジェクトの一時停止状態を解除
	public static void ReStart(){
		instance.gameObject.SetActive(true);
	}

	//セットリーダーを取得する
	public static SetSystemLeader GetLeader(string setlabel) {
		return instance._GetLeader(setlabel);
	}

	//全てのセットを削除する
	public static void AllDelete() {
		// The null check makes this a no-op when no manager has woken, unlike the other
		// label-based calls.
		if(instance != null)
			instance._AllDelete();
	}
	//このセットのみを削除する
	public static void SetDelete(string setlabel) {
		instance._SetDelete(setlabel);
	}

	//このグループのみを削除する
	public static void GroupDelete(string setlabel, string groupid) {
		instance._GroupDelete(setlabel, groupid);
	}

	//セットリーダーを返す
	public static SetSystemLeader GetSystemLeader(string setlabel) {
		return instance._GetLeader(setlabel);
	}

	//グループを返す
	public static SetObjGroup GetGroup(string setlabel, string group) {
		// Returns null when either the leader for the label or the named group is missing.
		SetObjGroup	groupclass = null;
		SetSystemLeader	leader = GetSystemLeader(setlabel);
		if(leader != null) {
			groupclass = leader.GetGroupClass(group);
		}
		return groupclass;
	}

	//セットオブジェクトを取得する
	public static SetObject GetSetObject(string setlabel, string group, string name) {
		// Walks from label to leader to group to child by name, giving null at the first missing
		// link.
		SetObject	setobj = null;
		SetObjGroup	groupclass = GetGroup(setlabel, group);
		if(groupclass != null) {
			setobj = groupclass.GetChildSetObject(name);
		}
		return setobj;
	}

	//セットラベルとグループ名を指定してグループを開始する
	public static void GroupStart(string setlabel, string groupid) {
		// Does nothing when no loaded file carries the label.
		SetSystemLeader	leader = instance._GetLeader(setlabel);
		if(leader != null) {
			leader.GroupChildMake(groupid);
		}
	}
	//セットラベルとグループ名を指定してグループを有効化
	public static void GroupEnable(string setlabel, string groupid) {
		// Sets both the group's Enable flag and its GameObject's active state. A missing label or
		// group is ignored.
		SetObjGroup	groupclass = instance._GetGroupClass(setlabel, groupid);
		if(groupclass != null) {
			groupclass.Enable = true;
			groupclass.gameObject.SetActive(true);
		}
	}
	//セットラベルとグループ名を指定してグループを無効化
	public static void GroupDisable(string setlabel, string groupid) {
		SetObjGroup	groupclass = instance._GetGroupClass(setlabel, groupid);
		if(groupclass != null) {
			groupclass.Enable = false;
			groupclass.gameObject.SetActive(false);
			groupclass.m_StartDisable = true;			//この状態でenableを有効にした場合はセットシステムグループのStart処理を無効にする
		}
	}

	//ゲームオブジェクトから親のSetObjectの参照を得る
	public static SetObject GetSetObject(GameObject gameobj) {
		SetObject	setobj = null;
		// The search starts at the parent, so a SetObject on gameobj itself is never found.
		// Example: for Leader/Group/Obj(SetObject)/Mesh, passing Mesh returns Obj's SetObject,
		// while passing Obj looks above it. The result is null after passing the root.
		Transform target_tr = gameobj.transform;
		while(true) {
			target_tr = target_tr.parent;
			if(target_tr == null) {
				break;
			}
			setobj = target_tr.gameObject.GetComponent<SetObject>();
			if(setobj != null) {
				break;
			}
		}
		return setobj;
	}

	//ゲームオブジェクトから親のSetObjectのカリングフラグを設定する
	public static void SetCullingFlg(GameObject gameobj, bool flg) {
		SetObject	setobj = GetSetObject(gameobj);
		if(setobj != null) {
			setobj.CullEnable = flg;
		}
	}

	/// <summary>
	/// Marks the nearest ancestor SetObject dead or alive and then notifies subscribers. When no
	/// ancestor has a SetObject, nothing changes and no event fires.
	/// </summary>
	public static void SetDead(GameObject gameobj, bool dead) {
		SetObject	setobj = GetSetObject(gameobj);
		if(setobj != null) {
			setobj.m_dead = dead;
			if(setdeadAction != null) {
				setdeadAction(setobj.gameObject);
			}
		}
	}

	//自分のグループのStartSEDisableを返す
	public static bool IsStartSEDisable(GameObject gameobj) {
		// Defaults to false when the object is not under a set group.
		bool bDisable = false;
		SetObjGroup	group = GetMyGroup(gameobj);
		if(group != null) {
			bDisable = group.StartSEDisable;
		}
		return bDisable;
	}

	//自分のリーダーを得る
	public static SetSystemLeader GetMySystemLeader(GameObject gameobj) {
		SetSystemLeader	leader = null;
		SetObject	setobj = GetSetObject(gameobj);
		if(setobj != null) {
			
			leader = setobj.GetLeader();
		}
		return leader;
	}
	//自分のセットラベルを返す
	public static string GetSetLabel(GameObject gameobj) {
		// Returns string.Empty, not null, when no owning leader is found.
		string	setlabel = string.Empty;
		SetSystemLeader leader = GetMySystemLeader(gameobj);
		if(leader != null) {
			setlabel = leader.m_SetLabel;
		}
		return setlabel;
	}
	//自分のグループを得る
	public static SetObjGroup GetMyGroup(GameObject gameobj) {
		SetObjGroup	group = null;
		SetObject	setobj = GetSetObject(gameobj);
		if(setobj != null) {
			group = setobj.GetGroup();
		}
		return group;
	}

	//ロードしようとするシーンに書き出したセットシステムファイルが既にあるかチェック
	public static SetSystemLeader SystemLeaderCheck(string file, SetSystemMgr mgr) {

		// Without the includeInactive argument, only active leaders under the given manager are
		// compared.
		SetSystemLeader[] Leaders = mgr.GetComponentsInChildren<SetSystemLeader>();
		if(Leaders == null) {
			return null;
		}

		SetSystemLeader Leader = null;
		
		if(log_out)	Debug.Log(file);
		
		//バイナリーストリームを作成する。
		BinaryReader br = new BinaryReader(WWWFileLoad.Open(file));
		//ファイルをバイナリー形式で読込
		int		version		= br.ReadInt32();	//　バージョン
		string	setlabel	= br.ReadString();	//　セットラベル
		br.ReadString();							//　更新情報
		// Files of version 201 or later carry an extra 64-bit value here, and it must be skipped
		// so that the name is read from the right offset. A version-200 file goes straight from
		// the update info to the name.
		if(version >= 201)	br.ReadInt64();
		string	name		= br.ReadString();	//　セットゲームオブジェクト名
		
		// A leader matches only when both its GameObject name and its m_SetLabel equal the header
		// values. The first match wins.
		foreach(SetSystemLeader val in Leaders) {
			if(val.gameObject.name.CompareTo(name) == 0 &&
			   val.m_SetLabel.CompareTo(setlabel) == 0) {
				Leader = val;
				break;
			}
		}

		// The reader is closed before returning, whether or not a match was found.
		br.Close();
		br = null;

		return Leader;
	}
	
	public static void SetIntWork1Delegate(GameObject obj, SetWorkIntDelegate d) {
		SetObject setobj = SetSystemMgr.GetSetObject(obj);
		if(setobj == null) {
			return;
		}
	}
	public static void SetIntWork2Delegate(GameObject obj, SetWorkIntDelegate d) {
		SetObject setobj = SetSystemMgr.GetSetObject(obj);
		if(setobj == null) {
			return;
		}
	}
	public static void SetIntWork3Delegate(GameObject obj, SetWorkIntDelegate d) {
		SetObject setobj = SetSystemMgr.GetSetObject(obj);
		if(setobj == null) {
			return;
		}
	}
	public static void SetIntWork4Delegate(GameObject obj, SetWorkIntDelegate d) {
		SetObject setobj = SetSystemMgr.GetSetObject(obj);
		if(setobj == null) {
			return;
		}
	}
	public static void SetIntWork5Delegate(GameObject obj, SetWorkIntDelegate d) {
		SetObject setobj = SetSystemMgr.GetSetObject(obj);
		if(setobj == null) {
			return;
		}
	}
	public static void SetIntWork6Delegate(GameObject obj, SetWorkIntDelegate d) {
		SetObject setobj = SetSystemMgr.GetSetObject(obj);
		if(setobj == null) {
			return;
		}
	}
	
	public static void SetFloatWork1Delegate(GameObject obj, SetWorkFloatDelegate d) {
		SetObject setobj = SetSystemMgr.GetSetObject(obj);
		if(setobj == null) {
			return;
		}
	}
	public static void SetFloatWork2Delegate(GameObject obj, SetWorkFloatDelegate d) {
		SetObject setobj = SetSystemMgr.GetSetObject(obj);
		if(setobj == null) {
			return;
		}
	}
	public static void SetFloatWork3Delegate(GameObject obj, SetWorkFloatDelegate d) {
		SetObject setobj = SetSystemMgr.GetSetObject(obj);
		if(setobj == null) {
			return;
		}
	}
	public static void SetFloatWork4Delegate(GameObject obj, SetWorkFloatDelegate d) {
		SetObject setobj = SetSystemMgr.GetSetObject(obj);
		if(setobj == null) {
			return;
		}
	}
	public static void SetFloatWork5Delegate(GameObject obj, SetWorkFloatDelegate d) {
		SetObject setobj = SetSystemMgr.GetSetObject(obj);
		if(setobj == null) {
			return;
		}
	}
	public static void SetFloatWork6Delegate(GameObject obj, SetWorkFloatDelegate d) {
		SetObject setobj = SetSystemMgr.GetSetObject(obj);
		if(setobj == null) {
			return;
		}
	}
	
	public static void SetStringtWork1Delegate(GameObject obj, SetWorkStringDelegate d) {
		SetObject setobj = SetSystemMgr.GetSetObject(obj);
		if(setobj == null) {
			return;
		}
	}
	public static void SetStringtWork2Delegate(GameObject obj, SetWorkStringDelegate d) {
		SetObject setobj = SetSystemMgr.GetSetObject(obj);
		if(setobj == null) {
			return;
		}
	}
	public static void SetStringtWork3Delegate(GameObject obj, SetWorkStringDelegate d) {
		SetObject setobj = SetSystemMgr.GetSetObject(obj);
		if(setobj == null) {
			return;
		}
	}

	public static void SetCloseDelegate(GameObject obj, CloseDelegate d) {
		// Hands the delegate to the nearest ancestor SetObject and is ignored when there is none.
		SetObject setobj = SetSystemMgr.GetSetObject(obj);
		if(setobj == null) {
			return;
		}
		
		setobj.SetCloseDelegate(d);
	}

	//オブジェクトを検索して、イベントを呼び出す
	public static void CallEvent(string setlabel, string group, string name,  int w){
		// The int is passed unchanged to the found SetObject. An unknown label, group or name
		// makes the call a no-op.
		SetObject setobj = SetSystemMgr.GetSetObject(setlabel, group, name);
		if(setobj != null) {
			setobj.CallEvent(w);
		}
	}
	public static void SetCallEventNPC(string setlabel, string group, string name){
		npcParam.setlabel = setlabel;
		npcParam.group = group;
		npcParam.name = name;
	}

	public static void CallEvent_NPC(int w){
		// Targets whatever SetCallEventNPC stored last.
		CallEvent(npcParam.setlabel, npcParam.group, npcParam.name, w);
	}

	///<summary>パス全体を引数で指定したオブジェクトのプレハブ名を取得</summary>
	///<param name="obj">ゲームオブジェクト</param>
	///<param name="no">資源NO</param>
	public static string GetAssetName(GameObject obj, int no){
		// This and the asset getters below share one pattern. Each returns an empty string when
		// there is no ancestor SetObject, and otherwise that SetObject's answer for resource
		// number no.
		string str="";
		SetObject	sobj = SetSystemMgr.GetSetObject(obj);
		if(sobj != null){
			str = sobj.GetAssetName(no);
		}
		return str;
	}

	///<summary>パス全体を引数で指定したオブジェクトのasbファイルの名前を取得</summary>
	public static string GetAsbFile(GameObject obj, int no){
		string str="";
		SetObject	sobj = SetSystemMgr.GetSetObject(obj);
		if(sobj != null){
			str = sobj.GetAsbFile(no);
		}
		return str;
	}

	public static string GetEffAssetName(GameObject obj, int no){
		string str="";
		SetObject	sobj = SetSystemMgr.GetSetObject(obj);
		if(sobj != null){
			str = sobj.GetEffAssetName(no);
		}
		return str;
	}

	public static string GetEffAsbFile(GameObject obj, int no){
		string str="";
		SetObject	sobj = SetSystemMgr.GetSetObject(obj);
		if(sobj != null){
			str = sobj.GetEffAsbFile(no);
		}
		return str;
	}

	public static string GetPrefabPath(GameObject obj, int no){
		string str="";
		SetObject	sobj = SetSystemMgr.GetSetObject(obj);
		if(sobj != null){
			str = sobj.GetPrefabPath(no);
		}
		return str;
	}

	public static string GetEffPrefabPath(GameObject obj, int no){
		string str="";
		SetObject	sobj = SetSystemMgr.GetSetObject(obj);
		if(sobj != null){
			str = sobj.GetEffPrefabPath(no);
		}
		return str;
	}
	/*
	float dis	カリング距離
	*/
	public static void SetCullingDis(float dis) {
		// Takes effect at once for anything that reads CullingDis. There is no range check, so
		// zero or negative values are stored as given.
		CullingDis = dis;
	}
	public static void DefaultCullingDis() {
		CullingDis = Default_CullingDis;
	}

	/*
	float val	カリングで参照されるカメラ後方への補正値
	*/
	public static void SetCullingCamback(float val) {
		CullingCamback = val;
	}
	public static void DefaultCullingCamback() {
		CullingCamback = Default_CambackCulling;
	}

	public static int GetSetObjectNum(SetObject.SetType type, int objno) {
		return instance._GetSetObjectNum(type, objno); 
	}

	//シーン内の指定した条件のセットオブジェクトを数える
	private int _GetSetObjectNum(SetObject.SetType type, int objno) {
		int	num = 0;
		
		// Passing true includes inactive children, so objects under disabled groups or a paused
		// manager are counted too.
		SetObject[]	objs = this.gameObject.GetComponentsInChildren<SetObject>(true);
		foreach(SetObject setobj in objs) {
			// Both must match: the type, compared as its int value, and TypeID.
			if(setobj.m_Type == (int)type &&
			   setobj.TypeID == objno) {
				num ++;
			}
		}
		return num;
	}


	//ゲームを開始した時の処理
	void Start () {
	
	}
	
	
	//ゲーム中の処理
	void Update () {
		// Cleared first each frame so that CullingCount totals start from zero.
		culling_count = 0;
		
		if(m_LoadFileList != null) {
			foreach(SetSystemLoadFile loadfile in m_LoadFileList) {
				// IsObjMake keeps a file from being built twice. Files still loading are skipped
				// and checked again next frame.
				if(loadfile.IsLoaded() && !loadfile.IsObjMake()) {
					loadfile.BuffToObject();
				}
			}
		}
	}
	
	
	//セットシステムファイルをロード
	private bool _Load(string setlabel) {
		
		//最新のセットシステムファイルリストを更新
		SetSystemFileMgr.LoadSetSystemFile();
		
		//セットラベルからファイル名を取得する
		string file = SetSystemFileMgr.GetSetFile(setlabel);
		// The file list is reloaded before the lookup. An empty result means no file maps to the
		// label, and loading stops with false.
		if(file.CompareTo(string.Empty) == 0) {
			Debug.LogError("指定されたセットナンバーのファイルは存在しません  : " + setlabel);
			return	false; //エラーを返す
		}
		//リーダーを作成する
		GameObject LeaderGameObj;
		// A leader whose name and label match the file header is reused rather than creating a
		// second one.
		SetSystemLeader Leader = SystemLeaderCheck(file, this);
		
		//なければ作成
		if(Leader == null) {
			LeaderGameObj = new GameObject();
			LeaderGameObj.AddComponent<SetSystemLeader>();
			// Parenting under the manager puts the leader where SystemLeaderCheck looks and where
			// Pause deactivates.
			LeaderGameObj.transform.parent = gameObject.transform;
		}
		//あれば再利用
		else {
			LeaderGameObj = Leader.gameObject;
		}

		//セットファイルからオブジェクトタグへのリストを作る
		if(!SetLoad.LoadBinary(file, LeaderGameObj)) {
			Debug.LogError("セットファイルから正しく復元できませんでした : " + setlabel);
			return false;
		}
		return true;
	}
	
	//セットリーダーを取り出す
	private SetSystemLeader _GetLeader(string setlabel) {
		
		SetSystemLeader	leader = null;
		
		foreach(SetSystemLoadFile  loadfile in m_LoadFileList) {
			// Searches linearly in load order. The first entry whose label equals setlabel wins,
			// and null is returned when none does.
			if(loadfile.Label().CompareTo(setlabel) == 0) {
				leader = loadfile.GetLeader();
				break;
			}
		}
		return leader;
	}

	//セットシステムに登録された全てのオブジェクトを破棄
	private void _AllDelete() {
		foreach(SetSystemLoadFile loadfile in m_LoadFileList) {
			// Each file's asset bundles are released before its leader is destroyed. Destroy
			// completes at the end of the frame, but the list is cleared at once, so label lookups
			// fail immediately.
			if(loadfile.GetBuffObject() != null) {
				loadfile.GetBuffObject().AssetBundleDelete();
			}
			if(loadfile.GetLeader() != null) {
				Destroy(loadfile.GetLeader().gameObject);
			}
		}
		//読み込みファイルリストをクリアする
		m_LoadFileList.Clear();
	}

	//指定されたセットのみを削除する
	private void _SetDelete(string setlabel) {
		foreach(SetSystemLoadFile loadfile in m_LoadFileList) {
			if(loadfile.Label().CompareTo(setlabel) == 0) {
				if(loadfile.GetLeader() != null) {
					Destroy(loadfile.GetLeader().gameObject);
				}
				// Removing from the list inside foreach works only because the loop breaks right
				// after. Only the first entry with the label is removed.
				m_LoadFileList.Remove(loadfile);
				break;
			}
		}
	}

	//グループを取得
	private GameObject _GetGroup(string setlabel, string group) {
		GameObject	obj = null;

		//リーダーを取得
		SetSystemLeader	leader = _GetLeader(setlabel);
		if(leader == null) {
			return obj;
		}

		obj = leader.GetGroup(group);

		return obj;
	}

	//グループのクラスを取得
	private SetObjGroup _GetGroupClass(string setlabel, string group) {
		
		SetObjGroup	groupclass = null;
		
		//リーダーを取得
		SetSystemLeader	leader = _GetLeader(setlabel);
		if(leader == null) {
			return groupclass;
		}
		groupclass = leader.GetGroupClass(group);
		
		return groupclass;
	}

	//指定されたグループを削除
	private void _GroupDelete(string setlabel, string group) {

		//リーダーを取得
		SetSystemLeader	leader = _GetLeader(setlabel);
		if(leader == null) {
			return;
		}

		//グループを取得
		GameObject	obj = leader.GetGroup(group);

		//削除
		if(obj != null) {
			// Only the group's GameObject is destroyed; the file entry and its leader remain.
			Destroy(obj);
		}
	}
	
	//セットシステム固有のIDを作成する
	public static long GenerateSetID() {
		// IDs are produced only outside play mode; while playing, 0 is returned.
		if(Application.isPlaying)	return 0;

		// Ticks count the current time in 100-nanosecond units. This serves as a starting value
		// that is raised until it is unique.
		long instanceID = System.DateTime.Now.Ticks;
		// The manager is found by the GameObject name "SetSystemMgr". Without it, the starting
		// value is returned unchecked.
		GameObject	setmgr = GameObject.Find("SetSystemMgr");
		if(setmgr == null) {
			Debug.LogError("SetSystemMgrが見つかりません。 メニューの New SetSystemから作成してください");
			return instanceID;
		}
		SetObject[]	objs = setmgr.GetComponentsInChildren<SetObject>();
		bool	found = true;
		// Any clash adds one and rescans from the start, so the result differs from every active
		// SetObject's SetID. Example: with existing IDs N and N+1 and a start of N, two bumps give
		// N+2.
		while(found) {
			found = false;
			foreach(SetObject obj in objs){
				if(obj.SetID == instanceID) {
					instanceID ++;
					Debug.Log("同じIDが存在しました。 : " + obj.name + " : " + obj.SetID);
					found = true;
					break;
				}
			}
		}
		return instanceID;
	}
	/// <summary>
	/// Uses the same search as GenerateSetID, but checks against m_SetIDLow and starts from the
	/// sub-second part of the clock.
	/// </summary>
	public static int GenerateSetIDLow() {
		if(Application.isPlaying)	return 0;
		
		int instanceID = GenSetIDLowBase();
		GameObject	setmgr = GameObject.Find("SetSystemMgr");
		if(setmgr == null) {
			Debug.LogError("SetSystemMgrが見つかりません。 メニューの New SetSystemから作成してください");
			return instanceID;
		}
		SetObject[]	objs = setmgr.GetComponentsInChildren<SetObject>();
		bool	found = true;
		while(found) {
			found = false;
			foreach(SetObject obj in objs){
				if(obj.m_SetIDLow == instanceID) {
					instanceID ++;
					Debug.Log("同じIDが存在しました。 : " + obj.name + " : " + obj.m_SetIDLow);
					found = true;
					break;
				}
			}
		}
		return instanceID;
	}

	private static int GenSetIDLowBase() {

		// 10,000,000 ticks make one second, so the remainder runs from 0 to 9,999,999. A tick
		// count ending in 12,345,678 gives 2,345,678.
		return (int)(System.DateTime.Now.Ticks % 10000000);
	}

	public static int GenerateSetIDHigh() {
		if(Application.isPlaying)	return 0;
		
		// Starts from the whole-second part of the clock, the counterpart of GenSetIDLowBase, and
		// is checked against m_SetIDHigh.
		int instanceID = (int)(System.DateTime.Now.Ticks / 10000000);
		GameObject	setmgr = GameObject.Find("SetSystemMgr");
		if(setmgr == null) {
			Debug.LogError("SetSystemMgrが見つかりません。 メニューの New SetSystemから作成してください");
			return instanceID;
		}
		SetObject[]	objs = setmgr.GetComponentsInChildren<SetObject>();
		bool	found = true;
		while(found) {
			found = false;
			foreach(SetObject obj in objs){
				if(obj.m_SetIDHigh == instanceID) {
					instanceID ++;
					Debug.Log("同じIDが存在しました。 : " + obj.name + " : " + obj.m_SetIDHigh);
					found = true;
					break;
				}
			}
		}
		return instanceID;
	}

	private static int GenSetIDHighBase() {
		return (int)(System.DateTime.Now.Ticks / 10000000);
	}

	public static int GetSetVersion(string filename) {
		//セットファイルのバージョンをチェックする
		int	ver = -1;
		
		// Reads only the leading Int32. The read replaces the -1, so -1 is never returned from a
		// successful read.
		BinaryReader br = new BinaryReader(WWWFileLoad.Open(filename));
		ver = br.ReadInt32();
		br.Close();
		br = null;
		
		return ver;
	}

	/// <summary>
	/// Holds the call target for CallEvent_NPC.
	/// </summary>
	private struct NPCSetObjParam{
		public string setlabel;
		public string group;
		public string name;
	}


	//カリングのカウント
	public static void CullingCount(int count) {
		// Adds to culling_count until the next Update resets it. A negative count lowers the
		// total.
		culling_count += count;
	}
}

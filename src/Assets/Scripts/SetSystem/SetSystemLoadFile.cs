/*
 * Loads one set file, whose name is resolved from a label at construction, and builds its objects
 * under a SetSystemLeader. Load reads and builds in one step, and LoadBuff reads into a
 * SetFileBuff and builds through SetBuffToObject. LoadAsync reads on a worker through a delegate,
 * after which BuffToObject builds from the filled buffer. Every path first finds or creates the
 * leader and links it back to this loader; IsLoaded, IsError and IsObjMake report progress.
 */
using UnityEngine;

public class SetSystemLoadFile {

	private string      m_label;
	private string      m_file;

	private bool        m_loaded = false;
	private bool        m_error = false;
    private bool        m_objmake = false;

	private SetLoad.LoadBuff   m_async_buff;
	private SetSystemLeader    m_leader;

	private SetFileBuff m_buff;
	private SetBuffToObject     m_buffobj;

	SetSystemLoadFileCB         m_endcb;

	/// <summary>
	/// Loads the file table, then maps the label to a file. An unknown label leaves m_file empty
	/// and only logs an error, so the loader is still created.
	/// </summary>
	public SetSystemLoadFile(string label) {
		m_label = label;
        m_loaded = false;
        m_error = false;
        m_endcb = null;
		m_objmake = false;
		SetSystemFileMgr.LoadSetSystemFile();
		m_file = SetSystemFileMgr.GetSetFile( m_label );
		if (m_file.CompareTo(string.Empty) == 0)  {
		    Debug.LogError("指定されたセットナンバーのファイルは存在しません  : " + m_label);
		}
	}

	public string Label() { return m_label; }
	public string File() { return m_file; }

	public SetSystemLeader GetLeader() { return m_leader; }
	public SetFileBuff GetFileBuff() { return m_buff; }
	public SetBuffToObject GetBuffObject() { return m_buffobj; }

	public bool IsLoaded() { return m_loaded; }
	public bool IsError() { return m_error; }
    public bool IsObjMake() { return m_objmake; }

	public bool Load(SetSystemMgr mgr) {
		return FileLoad(mgr);
	}

	public bool LoadBuff(SetSystemMgr mgr) {
		m_buff = new SetFileBuff();
	    GameObject go = null;
	    // Reuses a leader already holding this file; otherwise it creates an empty GameObject with
	    // a leader, parented under the manager. Load and LoadAsync do the same.
	    SetSystemLeader leader = SetSystemMgr.SystemLeaderCheck(m_file, mgr);
        if (leader == null) {
            go = new GameObject();
            leader = go.AddComponent<SetSystemLeader>();
            go.transform.parent = mgr.gameObject.transform;
        } else {
            go = leader.gameObject;
        }
        m_leader = leader;
        m_leader.m_LoadFile = this;
	    
        if (SetSystemMgr.log_out) { Debug.Log("LoadBuffで読み込みマス"); }
        // A read failure is only logged: the build steps still run and the method returns true.
        if (!m_buff.LoadBuffBinary(m_file)) {
            Debug.LogError("セットバッファへの読み込みで問題が発生しました");
        }

		m_buffobj = new SetBuffToObject(m_buff);
		m_buffobj.BuffToObject(go);
		// The label is taken from the leader, which the build has just filled from the file.
		m_label = m_leader.m_SetLabel;
		// Groups are disabled before the list is rebuilt, and StartUpGroupMake reads m_buffobj, so
		// it must follow that object's creation.
		m_leader.ColliGroupDisable();
		m_leader.InfPopGroupDisable();
		m_leader.UpdateGroupList();
		m_leader.LoadCollisionList();
		m_leader.StartUpGroupMake();
		m_buffobj.BuffToNoGroupData(m_leader.gameObject);
		return true;
	}

	public void LoadAsync(SetSystemMgr mgr, SetSystemLoadFileCB proc) {
	    m_endcb = proc;
        m_async_buff = new SetLoad.LoadBuff();
	    GameObject go;
	    SetSystemLeader leader = SetSystemMgr.SystemLeaderCheck(m_file, mgr);
        if (leader == null) {
            go = new GameObject();
            leader = go.AddComponent<SetSystemLeader>();
            go.transform.parent = mgr.gameObject.transform;
        } else {
            go = leader.gameObject;
        }
        m_leader = leader;
        m_leader.m_LoadFile = this;
        CallLoadAsync();
	}

	/// <summary>
	/// Reads m_async_buff, which the worker fills, so it needs IsLoaded true and IsError false.
	/// Unlike the other paths, it does not rebuild the group list or load collisions.
	/// </summary>
	public void BuffToObject() {
		SetLoad.BuffToObject(m_async_buff, m_leader.gameObject);
		m_leader.ColliGroupDisable();
		m_leader.InfPopGroupDisable();
		m_objmake = true;
	}

	void CallLoadAsync() {
        SetSystemLoadFileCallDelegate cb = FileLoadBuff;
        // BeginInvoke runs FileLoadBuff on a thread-pool thread and calls FileLoadedCB on that
        // thread when it ends.
        cb.BeginInvoke(m_async_buff, new System.AsyncCallback(FileLoadedCB), null);
	}
	private bool FileLoad(SetSystemMgr mgr) {
	    if (SetSystemMgr.log_out) { Debug.Log("セットファイル読み込み開始"); }
	    GameObject go;
	    SetSystemLeader leader = SetSystemMgr.SystemLeaderCheck(m_file, mgr);
        if (leader == null) {
            go = new GameObject();
            leader = go.AddComponent<SetSystemLeader>();
            go.transform.parent = mgr.gameObject.transform;
        } else {
            go = leader.gameObject;
        }
        m_leader = leader;
        m_leader.m_LoadFile = this;
	    
	    if (SetLoad.LoadBinary(m_file, go) == false) {
	        Debug.LogError("セットファイルから正しく復元できませんでした : " + m_label);
	        return false;
	    }
	    
	    leader = go.GetComponent<SetSystemLeader>();
	    leader.ColliGroupDisable();
	    leader.InfPopGroupDisable();
	    leader.UpdateGroupList();
	    leader.LoadCollisionList();
	    // This is the synchronous path, so loading and object building both finish here.
	    m_loaded = true;
	    m_objmake = true;
	    return true;
	}

	private bool FileLoadBuff(SetLoad.LoadBuff buff) {
	    if (SetLoad.LoadBuffBinary(m_file, buff) == false) {
	        Debug.LogError("セットファイルから正しく復元できませんでした : " + m_label);
	        return false;
	    }
	    return true;
	}

	void FileLoadedCB(System.IAsyncResult async) {
        System.Runtime.Remoting.Messaging.AsyncResult res = (System.Runtime.Remoting.Messaging.AsyncResult)async;
        SetSystemLoadFileCallDelegate cb = (SetSystemLoadFileCallDelegate)res.AsyncDelegate;
	    // Assumes failure until EndInvoke returns true, and sets m_loaded only after m_error is
	    // settled. The end callback runs on the worker thread, not Unity's main thread.
	    m_error = true;
        if (cb.EndInvoke(async) == true) {
            m_error = false;
        }
        m_loaded = true;
        if (m_endcb != null) { m_endcb(); }
	}
}

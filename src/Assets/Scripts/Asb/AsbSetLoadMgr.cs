/*
 * Maps set-object and enemy type IDs to up to ten asset bundle names each, read from two
 * tab-separated tables under StreamingAssets, and holds objects inactive until those bundles are
 * loaded. FileLoad fills the static m_ObjectList and m_EnemyList, and the lookup methods reload
 * them lazily when they are still null. AddObjectQueue and AddEnemyQueue start the bundle loads,
 * deactivate the object and queue it. Update then polls both queues each frame: once every named
 * bundle of an object reports loaded, it fetches and unloads each bundle and reactivates the
 * object. LoadObject and LoadEnemy load the same bundles synchronously through DirectLoad instead.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class AsbSetLoadMgr : MonoBehaviour {

	/// <summary>
	/// One table row holds the type ID with five main and five effect bundle names, and an empty
	/// string marks an unused slot.
	/// </summary>
	public class SetAsbDat
	{
		public int m_index;
		public int m_id;
		public bool m_asbflg;

		public string m_asb1;
		public string m_asb2;
		public string m_asb3;
		public string m_asb4;
		public string m_asb5;
		
		public string m_effasb1 = string.Empty;
		public string m_effasb2 = string.Empty;
		public string m_effasb3 = string.Empty;
		public string m_effasb4 = string.Empty;
		public string m_effasb5 = string.Empty;
		

		public SetAsbDat()
		{
			m_index = 0;
			m_id = 0;
			m_asbflg = false;

			m_asb1 = string.Empty;
			m_asb2 = string.Empty;
			m_asb3 = string.Empty;
			m_asb4 = string.Empty;
			m_asb5 = string.Empty;
			m_effasb1 = string.Empty;
			m_effasb2 = string.Empty;
			m_effasb3 = string.Empty;
			m_effasb4 = string.Empty;
			m_effasb5 = string.Empty;
		}

		/// <summary>
		/// True when at least one of the ten names is non-empty; SetListLoat caches the result in
		/// m_asbflg when it parses a row.
		/// </summary>
		public bool CheckAsb()
		{
			bool flg = false;
			if(m_asb1.CompareTo(string.Empty) != 0)
			{
				flg = true;
			}
			if(m_asb2.CompareTo(string.Empty) != 0)
			{
				flg = true;
			}
			if(m_asb3.CompareTo(string.Empty) != 0)
			{
				flg = true;
			}
			if(m_asb4.CompareTo(string.Empty) != 0)
			{
				flg = true;
			}
			if(m_asb5.CompareTo(string.Empty) != 0)
			{
				flg = true;
			}
			if(m_effasb1.CompareTo(string.Empty) != 0)
			{
				flg = true;
			}
			if(m_effasb2.CompareTo(string.Empty) != 0)
			{
				flg = true;
			}
			if(m_effasb3.CompareTo(string.Empty) != 0)
			{
				flg = true;
			}
			if(m_effasb4.CompareTo(string.Empty) != 0)
			{
				flg = true;
			}
			if(m_effasb5.CompareTo(string.Empty) != 0)
			{
				flg = true;
			}

			return flg;
		}
	}

	public static AsbSetLoadMgr instance;
	/// <summary>
	/// Selects the URL form passed to AsbLoadMgr.ConvertURL in every path built here, independent
	/// of the uncomp argument of the queue methods.
	/// </summary>
	public static bool m_uncomp = false;
	
	static List<SetAsbDat> m_ObjectList;	//!< オブジェクトリスト
	static List<SetAsbDat> m_EnemyList;		//!< 敵オブジェクトリスト
	
	/// <summary>
	/// Objects deactivated by the Add*Queue methods that are waiting for their bundles; IsLoaded
	/// reports true only when both queues are empty.
	/// </summary>
	static List<GameObject> m_ObjectLoadQueue;
	static List<GameObject> m_EnemyLoadQueue;

	/// <summary>
	/// The first instance becomes the persistent singleton, creates the queues and reads both
	/// tables; any later copy destroys its own GameObject.
	/// </summary>
	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			m_ObjectLoadQueue = new List<GameObject>();
			m_EnemyLoadQueue = new List<GameObject>();
			FileLoad();
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		CheckObjectQueue();
		CheckEnemyQueue();
	}

	/// <summary>
	/// Empties both queues without calling SetActive, so the objects that were queued stay
	/// inactive.
	/// </summary>
	public static void ListClear()
	{
		if(m_ObjectLoadQueue != null)
		{
			m_ObjectLoadQueue.Clear();
		}
		if(m_EnemyLoadQueue != null)
		{
			m_EnemyLoadQueue.Clear();
		}
	}

	public static bool IsLoaded()
	{
		bool ret = true;

		if(m_ObjectLoadQueue.Count != 0)
		{
			ret = false;
		}
		if(m_EnemyLoadQueue.Count != 0)
		{
			ret = false;
		}

		return ret;
	}

	private void CheckObjectQueue()
	{
		if(m_ObjectLoadQueue == null)
		{
			return;
		}

		// Walks backwards so that removing entry i does not shift entries still to be visited; an
		// entry without a SetObject stays queued.
		for(int i = m_ObjectLoadQueue.Count-1;i>=0;i--)
		{
			SetObject obj = m_ObjectLoadQueue[i].GetComponent<SetObject>();
			if(obj == null)
			{
				continue;
			}
			string[] asbname = GetAsbFile(obj.TypeID,(int)SetSystemMgr.SET_OBJTYPE.OBJ);

			// flg stays true only if every non-empty name reports loaded under its Object folder
			// URL.
			bool flg = true;
			foreach(string s in asbname)
			{
				if(s.CompareTo(string.Empty) != 0)
				{
					if(!AsbLoadMgr.IsLoaded(s,AsbLoadMgr.ConvertURL("SetSystem/Object/"+s+".asb",m_uncomp)))
					{
						flg = false;
					}
				}
			}

			if(flg)
			{
				foreach(string s in asbname)
				{
					if(s.CompareTo(string.Empty) != 0)
					{
						GameObject ld = AsbLoadMgr.GetGameObject(s,AsbLoadMgr.ConvertURL("SetSystem/Object/"+s+".asb",m_uncomp));

						AsbLoadMgr.Unload(AsbLoadMgr.ConvertURL("SetSystem/Object/"+s+".asb",m_uncomp));
					}
				}

				// The object is reactivated and dequeued only after all of its bundles were
				// fetched and unloaded.
				m_ObjectLoadQueue[i].SetActive(true);
				m_ObjectLoadQueue.Remove(m_ObjectLoadQueue[i]);
			}
		}
	}

	private void CheckEnemyQueue()
	{
		if(m_EnemyLoadQueue == null)
		{
			return;
		}

		// Same flow as CheckObjectQueue, using the enemy table and the SetSystem/Enemy folder.
		for(int i = m_EnemyLoadQueue.Count-1;i>=0;i--)
		{
			SetObject obj = m_EnemyLoadQueue[i].GetComponent<SetObject>();
			if(obj == null)
			{
				continue;
			}
			string[] asbname = GetAsbFile(obj.TypeID,(int)SetSystemMgr.SET_OBJTYPE.ENEMY);

			bool flg = true;
			foreach(string s in asbname)
			{
				if(s.CompareTo(string.Empty) != 0)
				{
					if(!AsbLoadMgr.IsLoaded(s,AsbLoadMgr.ConvertURL("SetSystem/Enemy/"+s+".asb",m_uncomp)))
					{
						flg = false;
					}
				}
			}
			
			if(flg)
			{
				foreach(string s in asbname)
				{
					if(s.CompareTo(string.Empty) != 0)
					{
						GameObject ld = AsbLoadMgr.GetGameObject(s,AsbLoadMgr.ConvertURL("SetSystem/Enemy/"+s+".asb",m_uncomp));
						
						AsbLoadMgr.Unload(AsbLoadMgr.ConvertURL("SetSystem/Enemy/"+s+".asb",m_uncomp));
					}
				}
				
				m_EnemyLoadQueue[i].SetActive(true);
				m_EnemyLoadQueue.Remove(m_EnemyLoadQueue[i]);
			}
		}
	}

	// 読み込んだファイルのデータをList化
	//--------------------
	public static void FileLoad()
	{
		// Replaces both lists with new ones, so SetAsbDat references taken earlier are no longer
		// held in the lists.
		m_ObjectList = new List<SetAsbDat>();
		m_EnemyList = new List<SetAsbDat>();

		string filePath = Application.streamingAssetsPath + "/AssetBundle/SetSystem/ObjectAsb.tsv";

		SetListLoat(m_ObjectList,filePath);

		filePath = Application.streamingAssetsPath + "/AssetBundle/SetSystem/EnemyAsb.tsv";
		
		SetListLoat(m_EnemyList,filePath);
	}

	/// <summary>
	/// Each line is split on tabs: column 0 is the index, 1 the ID, 2-6 the main names and 7-11 the
	/// effect names. A line with fewer than 12 columns throws IndexOutOfRangeException, and a
	/// non-numeric index or ID throws FormatException, which ends the load with the list only
	/// partly filled.
	/// </summary>
	private static void SetListLoat(List<SetAsbDat> list,string file)
	{
		TextReader tr = new StreamReader(WWWFileLoad.Open(file));
		// Peek returns -1 at the end of the stream.
		while(tr.Peek() !=-1 )
		{
			string t = tr.ReadLine();

			string[] sp = t.Split('\t');

			SetAsbDat add = new SetAsbDat();

			add.m_index = int.Parse(sp[0]);
			add.m_id = int.Parse(sp[1]);

			add.m_asb1 = sp[2];
			add.m_asb2 = sp[3];
			add.m_asb3 = sp[4];
			add.m_asb4 = sp[5];
			add.m_asb5 = sp[6];

			add.m_effasb1 = sp[7];
			add.m_effasb2 = sp[8];
			add.m_effasb3 = sp[9];
			add.m_effasb4 = sp[10];
			add.m_effasb5 = sp[11];

			add.m_asbflg = add.CheckAsb();

			list.Add(add);
		}
		tr.Close();
		tr = null;
	}

	//--------------------
	public static string[] GetAsbFile(int id,int type)
	{
		// Slots 0-4 hold the main names and 5-9 the effect names; slots that are unused, or that
		// belong to an unmatched ID, stay as empty strings.
		string[] ret = new string[10];

		for(int j=0;j<10;j++)
		{
			ret[j] = string.Empty;
		}

		List<SetAsbDat> list = null;

		// Reloads only when both lists are missing.
		if(m_ObjectList == null && m_EnemyList == null)
		{
			FileLoad();
		}

		// Any type other than OBJ reads the enemy list.
		if(type == (int)SetSystemMgr.SET_OBJTYPE.OBJ)
		{
			list = m_ObjectList;
		}
		else
		{
			list = m_EnemyList;
		}

		if(list == null)
		{
			Debug.LogWarning("ObjectAsb.tsvとEnemyAsb.tsvが存在していない可能性があります。StreamingAssets/AssetBundle/SetSystem内を確認してください。");
			return ret;
		}


		// The first row with a matching ID wins.
		foreach(SetAsbDat s in list)
		{
			if(s.m_id == id)
			{
				ret[0] = s.m_asb1;
				ret[1] = s.m_asb2;
				ret[2] = s.m_asb3;
				ret[3] = s.m_asb4;
				ret[4] = s.m_asb5;
				ret[5] = s.m_effasb1;
				ret[6] = s.m_effasb2;
				ret[7] = s.m_effasb3;
				ret[8] = s.m_effasb4;
				ret[9] = s.m_effasb5;
				break;
			}
		}

		return ret;
	}

	/// <summary>
	/// For every non-empty name a load is started with callback d: LoadUncomp followed at once by
	/// Unload when uncomp is true, otherwise LoadAsync. The object is queued and deactivated only
	/// if at least one name was found, so an object without bundles stays active and is never
	/// queued.
	/// </summary>
	public static void AddObjectQueue(GameObject obj,bool uncomp,AssetLoadedDelegate d)
	{
		if(m_ObjectLoadQueue == null)
		{
			m_ObjectLoadQueue = new List<GameObject>();
		}

		SetObject setObj = obj.GetComponent<SetObject>();
		if(setObj == null)
		{
			return;
		}

		string[] files = GetAsbFile(setObj.TypeID,(int)SetSystemMgr.SET_OBJTYPE.OBJ);

		bool flg = false;
		foreach(string s in files)
		{
			if(s.CompareTo(string.Empty) != 0)
			{
				if(uncomp)
				{
					AsbLoadMgr.LoadUncomp(s,AsbLoadMgr.ConvertURL("SetSystem/Object/"+s+".asb",m_uncomp),d);
					AsbLoadMgr.Unload(AsbLoadMgr.ConvertURL("SetSystem/Object/"+s+".asb",m_uncomp));
				}
				else
				{
					AsbLoadMgr.LoadAsync(s,AsbLoadMgr.ConvertURL("SetSystem/Object/"+s+".asb",m_uncomp),d);
				}
				flg = true;
			}
		}

		if(flg)
		{
			m_ObjectLoadQueue.Add(obj);
			obj.SetActive(false);
		}
	}
		
	//敵の読み込み
	public static void AddEnemyQueue(GameObject obj,bool uncomp,AssetLoadedDelegate d)
	{

		// Mirrors AddObjectQueue for the enemy table and the SetSystem/Enemy folder.
		if(m_EnemyLoadQueue == null)
		{
			m_EnemyLoadQueue = new List<GameObject>();
		}
		
		SetObject setObj = obj.GetComponent<SetObject>();
		if(setObj == null)
		{
			return;
		}
		
		string[] files = GetAsbFile(setObj.m_TypeID,(int)SetSystemMgr.SET_OBJTYPE.ENEMY);
		
		bool flg = false;
		foreach(string s in files)
		{
			if(s.CompareTo(string.Empty) != 0)
			{
				if(uncomp)
				{
					AsbLoadMgr.LoadUncomp(s,AsbLoadMgr.ConvertURL("SetSystem/Enemy/"+s+".asb",m_uncomp),d);
					AsbLoadMgr.Unload(AsbLoadMgr.ConvertURL("SetSystem/Enemy/"+s+".asb",m_uncomp));
				}
				else
				{
					AsbLoadMgr.LoadAsync(s,AsbLoadMgr.ConvertURL("SetSystem/Enemy/"+s+".asb",m_uncomp),d);
				}
				flg = true;
			}
		}
		
		if(flg)
		{
			m_EnemyLoadQueue.Add(obj);
			obj.SetActive(false);
		}
	}



	/// <summary>
	/// Loads each non-empty bundle synchronously with DirectLoad and packs the results from index 0
	/// in table order, while the array keeps all 10 entries. Example: names only in slots 0 and 5
	/// put results in ret[0] and ret[1] and leave ret[2] to ret[9] null.
	/// </summary>
	public static GameObject[] LoadObject(GameObject obj)
	{
		SetObject setObj = obj.GetComponent<SetObject>();
		
		string[] files = GetAsbFile(setObj.TypeID,(int)SetSystemMgr.SET_OBJTYPE.OBJ);

		GameObject[] ret = new GameObject[files.Length];
		int i=0;

		foreach(string s in files)
		{
			if(s.CompareTo(string.Empty) != 0)
			{
				string uri = AsbLoadMgr.ConvertURL("SetSystem/Object/"+s+".asb",m_uncomp);
				ret[i] = AsbLoadMgr.DirectLoad(s,uri);
				i++;
			}
		}

		return ret;
	}
	
	//敵の読み込み
	public static GameObject[] LoadEnemy(GameObject obj)
	{
		
		// Same packing as LoadObject, using the enemy table and folder.
		SetObject setObj = obj.GetComponent<SetObject>();
		
		string[] files = GetAsbFile(setObj.TypeID,(int)SetSystemMgr.SET_OBJTYPE.ENEMY);

		GameObject[] ret = new GameObject[files.Length];
		int i=0;
		
		foreach(string s in files)
		{
			if(s.CompareTo(string.Empty) != 0)
			{
				ret[i] = AsbLoadMgr.DirectLoad(s,AsbLoadMgr.ConvertURL("SetSystem/Enemy/"+s+".asb",m_uncomp));
				i++;
			}
		}

		return ret;
	}

	/// <summary>
	/// Reassigns each shared material of obj and its children, inactive ones included, to the
	/// shader that Shader.Find returns for the same shader name.
	/// </summary>
	static void ShaderReimport(GameObject obj)
	{
		Renderer[] renderers = obj.GetComponentsInChildren<Renderer>(true);
		
		foreach(Renderer r in renderers)
		{
			Material[] mats = r.sharedMaterials;
			foreach(Material m in mats)
			{
				m.shader = Shader.Find(m.shader.name);
			}
		}
	}

	//--------------------
	public static bool IsAsbFile(int id,int type)
	{
		// Returns the cached m_asbflg of a row with the ID, or false when no row has it; with no
		// break, the last matching row decides.
		bool ret = false;

		if(m_ObjectList == null && m_EnemyList == null)
		{
			FileLoad();
		}
		List<SetAsbDat> list = null;
		
		// Here any type other than ENEMY reads the object list, the opposite default to
		// GetAsbFile.
		if(type != (int)SetSystemMgr.SET_OBJTYPE.ENEMY)
		{
			list = m_ObjectList;
		}
		else
		{
			list = m_EnemyList;
		}
		

		foreach(SetAsbDat s in list)
		{
			if(s.m_id == id)
			{
				ret = s.m_asbflg;
			}
		}

		return ret;
	}

	//--------------------
	public static SetAsbDat GetObjAsbDat(int id)
	{
		// Loads the tables if the object list is null, then returns the first row with the ID, or
		// null.
		if(m_ObjectList == null)
		{
			FileLoad();
		}

		SetAsbDat ret = null;
		
		foreach(SetAsbDat s in m_ObjectList)
		{
			if(s.m_id == id)
			{
				ret = s;
				break;
			}
		}

		return ret;
	}

	public static SetAsbDat GetEnemyAsbDat(int id)
	{
		if(m_EnemyList == null)
		{
			FileLoad();
		}
		
		SetAsbDat ret = null;
		
		foreach(SetAsbDat s in m_EnemyList)
		{
			if(s.m_id == id)
			{
				ret = s;
				break;
			}
		}
		
		return ret;
	}

	//--------------------
	public static string GetObjectAsbName(int id,int no)
	{
		// A no of 0 to 4 selects m_asb1 to m_asb5; any other no, or an unknown ID, gives an empty
		// string.
		string ret = string.Empty;
		
		SetAsbDat dat = GetObjAsbDat(id);
		
		if(dat != null)
		{
			switch(no)
			{
			case 0:ret = dat.m_asb1;break;
			case 1:ret = dat.m_asb2;break;
			case 2:ret = dat.m_asb3;break;
			case 3:ret = dat.m_asb4;break;
			case 4:ret = dat.m_asb5;break;
			}
		}
		return ret;
	}

	public static string GetObjectEffAsbName(int id,int no)
	{
		// Same mapping as GetObjectAsbName, but over the effect names.
		string ret = string.Empty;
		
		SetAsbDat dat = GetObjAsbDat(id);
		
		if(dat != null)
		{
			switch(no)
			{
			case 0:ret = dat.m_effasb1;break;
			case 1:ret = dat.m_effasb2;break;
			case 2:ret = dat.m_effasb3;break;
			case 3:ret = dat.m_effasb4;break;
			case 4:ret = dat.m_effasb5;break;
			}
		}
		return ret;
	}
	
	//--------------------
	public static string GetObjectAsbPath(int id,int no)
	{
		// Empty when the name is empty. Example: if m_asb1 is "a", no 0 returns
		// ConvertURL("SetSystem/Object/a.asb", m_uncomp).
		string ret = string.Empty;
		
		string name = GetObjectAsbName(id,no);

		if(name.CompareTo(string.Empty) != 0)
		{
			ret = AsbLoadMgr.ConvertURL("SetSystem/Object/"+name+".asb",m_uncomp);
		}
		return ret;
	}
	public static string GetObjectEffAsbPath(int id,int no)
	{
		string ret = string.Empty;
		
		string name = GetObjectEffAsbName(id,no);
		
		if(name.CompareTo(string.Empty) != 0)
		{
			ret = AsbLoadMgr.ConvertURL("SetSystem/Object/"+name+".asb",m_uncomp);
		}
		return ret;
	}

	//--------------------
	public static string GetEnemyAsbName(int id,int no)
	{
		// Enemy counterparts of the object name and path lookups, reading GetEnemyAsbDat and
		// building paths in the SetSystem/Enemy folder.
		string ret = string.Empty;
		
		SetAsbDat dat = GetEnemyAsbDat(id);
		
		if(dat != null)
		{
			switch(no)
			{
			case 0:ret = dat.m_asb1;break;
			case 1:ret = dat.m_asb2;break;
			case 2:ret = dat.m_asb3;break;
			case 3:ret = dat.m_asb4;break;
			case 4:ret = dat.m_asb5;break;
			}
		}
		return ret;
	}

	public static string GetEnemyEffAsbName(int id,int no)
	{
		string ret = string.Empty;
		
		SetAsbDat dat = GetEnemyAsbDat(id);
		
		if(dat != null)
		{
			switch(no)
			{
			case 0:ret = dat.m_effasb1;break;
			case 1:ret = dat.m_effasb2;break;
			case 2:ret = dat.m_effasb3;break;
			case 3:ret = dat.m_effasb4;break;
			case 4:ret = dat.m_effasb5;break;
			}
		}
		return ret;
	}
	
	//--------------------
	public static string GetEnemyAsbPath(int id,int no)
	{
		string ret = string.Empty;
		
		string name = GetEnemyAsbName(id,no);
		
		if(name.CompareTo(string.Empty) != 0)
		{
			ret = AsbLoadMgr.ConvertURL("SetSystem/Enemy/"+name+".asb",m_uncomp);
		}
		return ret;
	}
	public static string GetEnemyEffAsbPath(int id,int no)
	{
		string ret = string.Empty;
		
		string name = GetEnemyEffAsbName(id,no);
		
		if(name.CompareTo(string.Empty) != 0)
		{
			ret = AsbLoadMgr.ConvertURL("SetSystem/Enemy/"+name+".asb",m_uncomp);
		}
		return ret;
	}
}

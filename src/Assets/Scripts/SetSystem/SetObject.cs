/*
 * Holds the placement data for one set object and manages the GameObject it owns. It pushes work
 * values into an ISetSystemBridge component, snapshots and restores prefab transforms, and looks
 * up asset-bundle names through the leader's file buffer. Culling runs in stages. AutoCulling or
 * GetBounds sizes a box, then UpdateCullingSeparete or UpdateCullingCorner turns it into sample
 * points in m_CullingCorner. IsCullingArea or IsCullingDis tests those points or the centre
 * against a camera, and SetCulling applies the result by toggling renderers or the whole object.
 * During play the leader comes from the Leader property, and in edit mode from the nearest
 * SetSystemLeader ancestor.
 */
using UnityEngine;

/// <summary>
/// SetObject 配置オブジェクトクラス
/// </summary>

//-------------------------------------------------
/// <summary>
/// 配置オブジェクトクラス
/// </summary>
//-------------------------------------------------
public class SetObject : MonoBehaviour {
    /// <summary>
    /// タイプ
    /// </summary>
    public enum SetType
    {
        ESET_OBJECT,        // おぶじぇくと
        ESET_ENEMY,         // ゑねみー
        ESET_GROUP,         // ぐるーぷ
		ESET_COLLISION,		// こりじょん	
		ESET_BREAK,			// ぶれーく
		/// <summary>
		/// The four aliases share values with the first four entries, so GIMMICK equals ESET_OBJECT
		/// (0) through EVENTPOINT equals ESET_COLLISION (3); ESET_BREAK (4) has no alias.
		/// </summary>
		GIMMICK = ESET_OBJECT,
		CHARACTER = ESET_ENEMY,
		CAMERA = ESET_GROUP,
		EVENTPOINT = ESET_COLLISION,
    }

    /// <summary>
    /// カリングタイプ
    /// </summary>
    public enum CullingType
    {
        CULL_NONE,      // カリングしない
        CULL_STATIC,    // 動かない　軽い
        CULL_MOVE,      // 動く　重い
    }
    
    /// <summary>
    ///  死んだリクエスト
    /// </summary>
    public bool m_dead = false;

	/// <summary>
	/// Only LoadWait changes this, moving it to DONE; nothing in this class sets it back to WAIT.
	/// </summary>
	protected LoadState m_LoadState;

    public string m_GroupID = string.Empty;     // 所属するグループID
    public int m_Deptype = 0;                   // 依存関係 0:なんもなし 1:家具置き場
    public GameObject m_Object = null;          // ゲームオブジェクト
    /// <summary>
    /// Stored as a plain int; the asset lookups compare it against ESET_ENEMY and treat every other
    /// value as an object.
    /// </summary>
    public int m_Type = (int)SetType.ESET_OBJECT;   // タイプ一応どうやって判定するか未定
    public int m_TypeID = 0;                    // タイプID TypeMgrのテーブルへの参照
    private long m_SetID = 0;                    // SetIDの識別番号
    public int m_SetIDLow = 0;                   // SetIDの識別番号　Low
    public int m_SetIDHigh = 0;                  // SetIDの識別番号　High

    public int m_WorkInt1 = 0;
    public int m_WorkInt2 = 0;
    public int m_WorkInt3 = 0;
    public int m_WorkInt4 = 0;
    public int m_WorkInt5 = 0;
    public int m_WorkInt6 = 0;

    public float m_WorkFloat1 = 0.0f;
    public float m_WorkFloat2 = 0.0f;
    public float m_WorkFloat3 = 0.0f;
    public float m_WorkFloat4 = 0.0f;
    public float m_WorkFloat5 = 0.0f;
    public float m_WorkFloat6 = 0.0f;
    public string m_WorkString1 = string.Empty;
    public string m_WorkString2 = string.Empty;
    public string m_WorkString3 = string.Empty;
	public string m_PrefabPath = string.Empty;   // よみこむPrefabのぱす

    public int m_RefSetID1Low = 0;               // SetIDの参照番号　Low
    public int m_RefSetID1High = 0;              // SetIDの参照番号　High
    public int m_RefSetID2Low = 0;               // SetIDの参照番号　Low
    public int m_RefSetID2High = 0;              // SetIDの参照番号　High
    public int m_RefSetID3Low = 0;               // SetIDの参照番号　Low
    public int m_RefSetID3High = 0;              // SetIDの参照番号　High

    /// <summary>
    /// 0 makes both culling tests report visible. 2 marks the object as moving, so its nine box
    /// points are rebuilt on every test and AutoCulling adds extra margin. Any other nonzero value
    /// tests whatever points were last computed.
    /// </summary>
    public int m_CullingFlg = 0;                 // ０カリングしない　１カリングする
    public bool m_CullingMove = false;           // 移動式か
    /// <summary>
    /// Read only by SetCulling: CULL_NONE toggles renderers, CULL_STATIC toggles the whole object,
    /// and CULL_MOVE matches no case, so nothing is changed.
    /// </summary>
    public int m_CullingType = (int)CullingType.CULL_NONE;  // カリングタイプ
    public bool m_CullingChild = false;          // 子供全員の判定をおこなすため
    public float m_CullingChildArea = 1.5f;      // 子供全員の判定に使用するバッファ
    public Vector3 m_CullingCenter = new Vector3();        // センター
    public Vector3 m_CullingSize = new Vector3();          // さいず
    public bool m_TBCullingFlg = false;          // トップビュー用で自分で決めるやつ
    public float m_TBCullingArea = 0.0f;                 // とっぷびゅーようで自分で決めるやつ
    /// <summary>
    /// Offset added to the object's local position each time culling points are rebuilt; the sum is
    /// written to m_CullingCenter.
    /// </summary>
    public Vector3 m_CullingCenterBuff = new Vector3();    // Idle用バッファ
    /// <summary>
    /// Holds either a grid of m_CullSepX*m_CullSepY*m_CullSepZ points from UpdateCullingSeparete or
    /// nine box points from UpdateCullingCorner; m_CullingBuffSize tells the tests how many entries
    /// to read.
    /// </summary>
    Vector3[] m_CullingCorner = null;            // カリング点
    int m_CullingBuffSize = 0;                   // バッファサイズ
    /// <summary>
    /// -1 until SetCulling first runs, then 1 or 0 for the last state applied, which lets repeated
    /// calls with the same value return early.
    /// </summary>
    int m_CullingOnOffBuff = -1;                 // 前回どうだったか？
    public bool m_CullingDebugPut = false;       // ひょうじ
    bool m_CullingEnable = true;                 // かりんぐする　しない
    /// <summary>
    /// Grid point counts per axis from the last separation allocation; GetCullingIdx and
    /// CullingDraw index with them.
    /// </summary>
    int m_CullSepX = 0;
    int m_CullSepY = 0;
    int m_CullSepZ = 0;


    /// <summary>
    /// プレハブから取り出した時のデータ
    /// </summary>
    private Vector3     m_position;
    private Vector3      m_localPosition;
    private Vector3      m_eulerAngles;
    private Vector3      m_localEulerAngles;
    private Quaternion   m_rotation;
    private Quaternion   m_localRotation;
    private Vector3      m_localScale;

    private SetSystemLeader m_leader;    // 親
    private SetObjGroup m_group;       // 親
    
	public bool m_collision_active;		// 当たり判定アクティブか

    ////////////////////////////////////////////////
    //        Bridgeコネクション
    ////////////////////////////////////////////////
    public SetWorkIntDelegate delegate_int1;
    public SetWorkIntDelegate delegate_int2;
    public SetWorkIntDelegate delegate_int3;
    public SetWorkIntDelegate delegate_int4;
    public SetWorkIntDelegate delegate_int5;
    public SetWorkIntDelegate delegate_int6;
    public SetWorkFloatDelegate delegate_float1;
    public SetWorkFloatDelegate delegate_float2;
    public SetWorkFloatDelegate delegate_float3;
    public SetWorkFloatDelegate delegate_float4;
    public SetWorkFloatDelegate delegate_float5;
    public SetWorkFloatDelegate delegate_float6;
    public SetWorkStringDelegate delegate_string1;
    public SetWorkStringDelegate delegate_string2;
    public SetWorkStringDelegate delegate_string3;

	/// <summary>
	/// Each holds one callback; setting it again replaces the previous one, and the Call methods do
	/// nothing while it is null.
	/// </summary>
	private CloseDelegate delegate_close;
	private EventIntDelegate delegate_event_int;

    /// <summary>
    /// SetIDの確保
    /// </summary>
    public long SetID
    {
        get{return m_SetID;}
        set{m_SetID = value;}
    }

    /// <summary>
    /// TypeIDの確保
    /// </summary>
    public int TypeID
    {
        get{return m_TypeID;}
        set{m_TypeID = value;}
    }

    /// <summary>
    /// 親
    /// </summary>
    public SetSystemLeader Leader
    {
        get { return m_leader; }
        set { m_leader = value; }
    }

    public SetObjGroup Group
    {
        get { return m_group; }
        set { m_group = value; }
    }

    /// <summary>
    /// このオブジェクトのかカリング
    /// </summary>
    public bool CullEnable { set { m_CullingEnable = value; } get { return m_CullingEnable; } } 


    /// <summary>
    /// Destroys the owned m_Object rather than this component, clears the reference and raises
    /// m_dead.
    /// </summary>
    public void SetDestroy()
    {
        Destroy(m_Object);
        m_Object = null;
        m_dead = true;
    }

    public SetSystemLeader GetLeader()
    {
        return Leader;
    }

    public SetObjGroup GetGroup()
    {
        return Group;
    }

    /// <summary>
    /// エディターモード用
    /// 親のゑねみーたんせっとうぃんぐを取得する
    /// </summary>
    /// <returns>ゑねみーたんせっとうぃんぐ</returns>
    public SetSystemLeader GetLeaderEditor()
    {
        SetSystemLeader res = null;
        Transform p = this.transform.parent;
        while (p != null)
        {
            if (p.gameObject.GetComponent<SetSystemLeader>() != null)
            {
                res = p.gameObject.GetComponent<SetSystemLeader>();
                break;
            }
            p = p.parent;
        }
        return res;
    }

    /// <summary>
    /// Same upward walk as GetLeaderEditor, looking for the nearest SetObjGroup ancestor.
    /// </summary>
    public SetObjGroup GetGroupEditor()
    {
        SetObjGroup group = null;
        Transform p = this.transform.parent;
        while (p != null)
        {
            if (p.gameObject.GetComponent<SetObjGroup>() != null)
            {
                group = p.gameObject.GetComponent<SetObjGroup>();
                break;
            }
            p = p.parent;
        }
        return group;
    }
   
    /// <summary>
    /// Requires m_Object to be set; captures both world and local values so PrefabDataPop can
    /// restore the pose.
    /// </summary>
    protected void PrefabDataPush()
    {
        m_position = m_Object.transform.position;
        m_localPosition = m_Object.transform.localPosition;
        m_eulerAngles = m_Object.transform.eulerAngles;
        m_localEulerAngles = m_Object.transform.localEulerAngles;
        m_rotation = m_Object.transform.rotation;
        m_localRotation = m_Object.transform.localRotation;
        m_localScale = m_Object.transform.localScale;
    }

    /// <summary>
    /// World values are written first and local values last, so where the two disagree (for example
    /// after reparenting) the local values decide the final pose.
    /// </summary>
    protected void PrefabDataPop()
    {

        m_Object.transform.position = m_position;
        m_Object.transform.localPosition = m_localPosition;
        m_Object.transform.eulerAngles = m_eulerAngles;
        m_Object.transform.localEulerAngles = m_localEulerAngles;
        m_Object.transform.rotation = m_rotation;
        m_Object.transform.localRotation = m_localRotation;
        m_Object.transform.localScale = m_localScale;
    }


    /// <summary>
    /// ゑねみーたんせつぼっくすこんぽーねんと限定らっぷ関数より値をはめる
    /// </summary>
    public void SetWork()
    {
        // Copies all fifteen work values onto the ISetSystemBridge component of m_Object; when
        // there is none, nothing is copied. m_Object itself must not be null.
        ISetSystemBridge work = m_Object.GetComponent(typeof(ISetSystemBridge)) as ISetSystemBridge;
        if (work != null)
        {
            work.WorkInt1 = m_WorkInt1;
            work.WorkInt2 = m_WorkInt2;
            work.WorkInt3 = m_WorkInt3;
            work.WorkInt4 = m_WorkInt4;
            work.WorkInt5 = m_WorkInt5;
            work.WorkInt6 = m_WorkInt6;
            work.WorkFloat1 = m_WorkFloat1;
            work.WorkFloat2 = m_WorkFloat2;
            work.WorkFloat3 = m_WorkFloat3;
            work.WorkFloat4 = m_WorkFloat4;
            work.WorkFloat5 = m_WorkFloat5;
            work.WorkFloat6 = m_WorkFloat6;
            work.WorkString1 = m_WorkString1;
            work.WorkString2 = m_WorkString2;
            work.WorkString3 = m_WorkString3;

        }

    }

    /// <summary>
    /// Bridgeコネクション設定
    /// </summary>
    public void BridgeCall()
    {
    }

	public void SetCloseDelegate(CloseDelegate callback)
	{
		delegate_close = callback;
	}

	public void SetEventDelegate(EventIntDelegate callback)
	{
		delegate_event_int = callback;
	}

	public void CallClose()
	{
		if(delegate_close!=null) {
			delegate_close();
		}
	}


	public void CallEvent(int w)
	{
		if(delegate_event_int!=null) {
			delegate_event_int(w);
		}
	}

	// WWWで読みこんだゲームオブジェクトを生成する
	public void AssetBundleLoad(GameObject obj)
	{
		// The clone is parented under m_Object and moved to its local origin; its rotation and
		// scale stay as Instantiate produced them, and m_Object must exist.
		GameObject iobj = Instantiate(obj) as GameObject;
		iobj.transform.parent = m_Object.transform;
        iobj.transform.localPosition = new Vector3(0,0,0);
	}

    /// <summary>
    /// さいづ変更時に頂点は更新されないので 頂点作り直し
    /// </summary>
    public void CullingRemake()
    {
        // Dropping the array forces UpdateCullingSeparete to recount the grid from the current
        // m_CullingSize; otherwise it reuses the old grid even after the size changes.
        m_CullingCorner = null;
        UpdateCullingSeparete();
    }

    /// <summary>
    /// 分割したカリング点を計算する 重い
    /// </summary>
    public void UpdateCullingSeparete()
    {
        // Allocation happens only when the array is null; CullingRemake clears it to force a
        // recount.
        if (m_CullingCorner == null)
        {
            int n;
            int m;
            int l;

            if (Application.isPlaying)
            {
                // Points per axis are size over spacing, plus 1.99, truncated. With size 5 and
                // spacing 2, 2.5+1.99 truncates to 4 points at offsets 0, 2, 4 and 6, the last
                // clamped to 5. Size 4 gives 3 points at 0, 2 and 4, and a zero size still gives
                // one point. While playing, GetLeader must return a leader here.
                n = (int)((m_CullingSize.x / GetLeader().m_CullingSep) + 1.99f);
                m = (int)((m_CullingSize.y / GetLeader().m_CullingSep) + 1.99f);
                l = (int)((m_CullingSize.z / GetLeader().m_CullingSep) + 1.99f);
            }
            else
            {
                // In edit mode the spacing comes from the nearest SetSystemLeader ancestor, so the
                // object must sit under one.
                n = (int)((m_CullingSize.x / GetLeaderEditor().m_CullingSep) + 1.99f);
                m = (int)((m_CullingSize.y / GetLeaderEditor().m_CullingSep) + 1.99f);
                l = (int)((m_CullingSize.z / GetLeaderEditor().m_CullingSep) + 1.99f);
            }

            m_CullSepX = n;
            m_CullSepY = m;
            m_CullSepZ = l;

            m_CullingBuffSize = n * m * l;
            m_CullingCorner = new Vector3[m_CullingBuffSize];
        }


        // 親座標の位置 移動式はローカル座標で作らないと厳しい

        m_CullingCenter = m_CullingCenterBuff;
        // The centre is the stored offset plus m_Object's local position, not its world position;
        // without m_Object it is the offset alone.
        if (m_Object != null)
        {
            m_CullingCenter = m_CullingCenter + m_Object.transform.localPosition;
        }


        // The grid starts at the box's minimum corner, so every point lies inside the box.
        Vector3 start = m_CullingCenter;		// スタートベクター
        start -= m_CullingSize / 2;
        
        // カリング面の分割点計算
        int k;  // 一応分割数
        int j;
        int i;
        
        // 奥行き
        int buffidx = 0;

        // Points are stored with x varying fastest, then y, then z, the same order GetCullingIdx
        // decodes.
        for(k=0;k<m_CullSepZ ;k++ )
        {
            for (j = 0; j < m_CullSepY; j++)
            {
                for (i = 0; i < m_CullSepX; i++)
                {
                    Vector3 outpos = new Vector3();
                    // 座標計算
                    {
                        if (Application.isPlaying)
                        {
                            outpos.x = i * GetLeader().m_CullingSep;
                            outpos.y = j * GetLeader().m_CullingSep;
                            outpos.z = k * GetLeader().m_CullingSep;
                        }
                        else
                        {
                            outpos.x = i * GetLeaderEditor().m_CullingSep;
                            outpos.y = j * GetLeaderEditor().m_CullingSep;
                            outpos.z = k * GetLeaderEditor().m_CullingSep;
                        }

                        // Clamping keeps the last point on the box face when the size is not a
                        // multiple of the spacing.
                        if (outpos.x > m_CullingSize.x)
                        {
                            outpos.x = m_CullingSize.x;
                        }
                        if (outpos.y > m_CullingSize.y)
                        {
                            outpos.y = m_CullingSize.y;
                        }
                        if (outpos.z > m_CullingSize.z)
                        {
                            outpos.z = m_CullingSize.z;
                        }  
                        
                    }

                    m_CullingCorner[buffidx] = start + outpos;

                    buffidx++;
                }
            }
        }
		
    }

    public void UpdateCullingCorner()
    {
        // Nine entries are allocated only when no array exists; an existing array from
        // UpdateCullingSeparete is reused in place, so it must hold at least nine entries.
        if (m_CullingCorner == null)
        {
            m_CullingCorner = new Vector3[9];

        }

        // 親座標の位置 移動式はローカル座標で作らないと厳しい

        m_CullingCenter = m_CullingCenterBuff;
        if (m_Object != null)
        {
            m_CullingCenter = m_CullingCenter + m_Object.transform.localPosition;
        }

        // Each corner below is centre plus or minus half on each axis. Entries 0-3 lie on the +z
        // face and 4-7 repeat the same x/y pattern on the -z face, with x alternating + and - and
        // y giving two + then two -. Entry 8 is the centre.
        Vector3 half = m_CullingSize / 2;

        // カリング9点

        // up
        m_CullingCorner[0].x = m_CullingCenter.x + half.x;
        m_CullingCorner[0].y = m_CullingCenter.y + half.y;
        m_CullingCorner[0].z = m_CullingCenter.z + half.z;

        m_CullingCorner[1].x = m_CullingCenter.x - half.x;
        m_CullingCorner[1].y = m_CullingCenter.y + half.y;
        m_CullingCorner[1].z = m_CullingCenter.z + half.z;

        m_CullingCorner[2].x = m_CullingCenter.x + half.x;
        m_CullingCorner[2].y = m_CullingCenter.y - half.y;
        m_CullingCorner[2].z = m_CullingCenter.z + half.z;

        m_CullingCorner[3].x = m_CullingCenter.x - half.x;
        m_CullingCorner[3].y = m_CullingCenter.y - half.y;
        m_CullingCorner[3].z = m_CullingCenter.z + half.z;

        // under
        m_CullingCorner[4].x = m_CullingCenter.x + half.x;
        m_CullingCorner[4].y = m_CullingCenter.y + half.y;
        m_CullingCorner[4].z = m_CullingCenter.z - half.z;

        m_CullingCorner[5].x = m_CullingCenter.x - half.x;
        m_CullingCorner[5].y = m_CullingCenter.y + half.y;
        m_CullingCorner[5].z = m_CullingCenter.z - half.z;

        m_CullingCorner[6].x = m_CullingCenter.x + half.x;
        m_CullingCorner[6].y = m_CullingCenter.y - half.y;
        m_CullingCorner[6].z = m_CullingCenter.z - half.z;

        m_CullingCorner[7].x = m_CullingCenter.x - half.x;
        m_CullingCorner[7].y = m_CullingCenter.y - half.y;
        m_CullingCorner[7].z = m_CullingCenter.z - half.z;

        // centaa
        m_CullingCorner[8].x = m_CullingCenter.x;
        m_CullingCorner[8].y = m_CullingCenter.y;
        m_CullingCorner[8].z = m_CullingCenter.z;


        // From here the visibility test reads only these nine points, even when the array is
        // larger.
        m_CullingBuffSize = 9;
    }

    /// <summary>
    /// Returns true when culling is off, when the box is 10 units or more on any axis, or when
    /// camobj has no Camera; returns false when camobj is null. Otherwise it reports visible as
    /// soon as any of the first m_CullingBuffSize points projects to viewport x and y strictly
    /// between 0 and 1, at a depth strictly between 0 and 50. Moving objects (flag 2) rebuild their
    /// nine points first; other flags use the last computed points, so with none computed the loop
    /// never runs and the result is false.
    /// </summary>
    public bool IsCullingArea(GameObject camobj)
    {
        // カリングしないなら　みえてる
        if (m_CullingFlg == 0)
        {
            return true;
        }

        // カメラがない
        if (camobj == null)
        {
            return false;
        }

        if (m_CullingSize.x >= 10 || m_CullingSize.y >= 10 || m_CullingSize.z >= 10)
        {
            return true;
        }

        // カメラがくるくるのカリング
        Camera cam = camobj.GetComponent<Camera>();
        if (cam == null)
        {
            return true;
        }


        if (m_CullingFlg == 2)
        {
            // 動かすやつ 
            UpdateCullingCorner();
        }
        // 見えているか

        bool flg = false;
        for (int i = 0; i < m_CullingBuffSize; i++)
        {
            Vector3 drawpos = cam.WorldToViewportPoint(m_CullingCorner[i]);

            // どこか一つでも見えていれば見えている
            if (drawpos.x > 0 && drawpos.x < 1 && drawpos.y > 0 && drawpos.y < 1 && drawpos.z < 50 && drawpos.z > 0)
            {
                flg = true;
                break;
            }
        }

        return flg;
    }

    /// <summary>
    /// 一定の範囲にいるかどうか
    /// </summary>
    /// <param name="camobj"></param>
    /// <returns></returns>
    public bool IsCullingDis(GameObject camobj)
    {
        // カリングしないなら　みえてる
        if (m_CullingFlg == 0)
        {
            return true;
        }

        // カメラがない
        if (camobj == null)
        {
            return false;
        }

        // Any axis at or beyond the shared CullingDis counts as in range without a distance check.
        if (m_CullingSize.x >= SetSystemMgr.CullingDis
           || m_CullingSize.y >= SetSystemMgr.CullingDis
           || m_CullingSize.z >= SetSystemMgr.CullingDis )
        {
			return true;
		}


        // Moving objects refresh m_CullingCenter here; for the others it keeps whatever the last
        // point rebuild stored.
        if (m_CullingFlg == 2)
        {
            // 動かすやつ 
            UpdateCullingCorner();
        }
        // Squared lengths are compared to avoid a square root. With CullingDis 20 the limit is
        // 400, and an offset of (10,10,10) gives 300, so the object is in range. The offset runs
        // from the camera's world position to m_CullingCenter.
        float dist = SetSystemMgr.CullingDis;
        // 平方根とる処理はおもいよでなければ失礼やで
        dist *= dist;
        // カメラと対象の距離
        Vector3 pos = m_CullingCenter - camobj.transform.position;

        // 距離を求める
        float p = pos.x * pos.x + pos.y * pos.y + pos.z * pos.z;

        if (p <= dist)
        {
            return true;
        }

        return false;
    }

	/// <summary>
	/// みせるか隠すか、モードによる
	/// </summary>
	/// <param name="flg">If set to <c>true</c> flg.</param>
	public void SetCulling(bool flg)
	{

        // Skips the work when the requested state matches the last one applied; -1 means nothing
        // has been applied yet, so the first call always goes through.
        if (m_CullingOnOffBuff != -1)
        {
            if ( m_CullingOnOffBuff == (flg ? 1 : 0))
            {
                return;
            }
        }

        // The state is recorded before the switch, so a CULL_MOVE object, which matches no case,
        // still stores it.
        m_CullingOnOffBuff = (flg ? 1 : 0);

		switch (m_CullingType) {
		case (int)CullingType.CULL_NONE:
			RenderVisible (flg);
			break;
		case (int)CullingType.CULL_STATIC:
			Active (flg);
			break;
		}
	}

	/// <summary>
	/// みせるくないか
	/// </summary>
	/// <param name="flg">If set to <c>true</c> flg.</param>
	public void Active(bool flg)
	{
		if (m_Object == null) {
			return;
		}

		m_Object.SetActive (flg);
	}

    public void RenderVisible(bool flg)
    {
        if (m_Object == null)
        {
            return;
        }

		// GetComponentsInChildren skips inactive objects by default, so the object is activated
		// first; this also undoes an earlier Active(false).
		if(!m_Object.activeSelf) {
			m_Object.SetActive(true);
		}

		Renderer[] ren = m_Object.GetComponentsInChildren<Renderer> ();

		if (ren == null) {
			return;
		}

		foreach (Renderer r in ren) {
			r.enabled = flg;
		}
    }



    /// <summary>
    /// オブジェクトの中からBOUNDSを算出し、範囲を返す
    /// </summary>
    /// <param name="center">範囲の中央</param>
    /// <param name="size">範囲の大きさ</param>
    public void GetBounds( ref Vector3 center, ref Vector3 size )
    {
        // ボクス
        Renderer[] oldmrs = this.gameObject.GetComponentsInChildren<Renderer>();

        // Renderers are gathered under this component's own GameObject, not m_Object, and their
        // world-space bounds are merged. The extremes start reversed so the first bound read
        // replaces both.
        Vector3 minbounds = new Vector3(99999.0f, 99999.0f, 99999.0f);
        Vector3 maxbounds = new Vector3(-99999.0f, -99999.0f, -99999.0f);

        foreach (Renderer oldmr in oldmrs)
        {
            if (minbounds.x > oldmr.bounds.min.x)
            {
                minbounds.x = oldmr.bounds.min.x;
            }
            if (minbounds.y > oldmr.bounds.min.y)
            {
                minbounds.y = oldmr.bounds.min.y;
            }
            if (minbounds.z > oldmr.bounds.min.z)
            {
                minbounds.z = oldmr.bounds.min.z;
            }
            if (maxbounds.x < oldmr.bounds.max.x)
            {
                maxbounds.x = oldmr.bounds.max.x;
            }
            if (maxbounds.y < oldmr.bounds.max.y)
            {
                maxbounds.y = oldmr.bounds.max.y;
            }
            if (maxbounds.z < oldmr.bounds.max.z)
            {
                maxbounds.z = oldmr.bounds.max.z;
            }
        }


        // Without renderers, the positions of SetObject components on this object and below stand
        // in for bounds; a position exactly at the world origin is skipped.
        if (oldmrs.Length == 0)
        {
            // 子供のBOUNDSを取得
            SetObject[] chres = this.gameObject.GetComponentsInChildren<SetObject>();

            foreach (SetObject chr in chres)
            {
                // 一応 0　，　0  ，0を読む
                Vector3 buff = chr.gameObject.transform.position;

                if (buff.x == 0 && buff.y == 0 && buff.z == 0)
                {
                    continue;
                }
                
                if (minbounds.x > buff.x)
                {
                    minbounds.x = buff.x;
                }
                if (minbounds.y > buff.y)
                {
                    minbounds.y = buff.y;
                }
                if (minbounds.z > buff.z)
                {
                    minbounds.z = buff.z;
                }
                if (maxbounds.x < buff.x)
                {
                    maxbounds.x = buff.x;
                }
                if (maxbounds.y < buff.y)
                {
                    maxbounds.y = buff.y;
                }
                if (maxbounds.z < buff.z)
                {
                    maxbounds.z = buff.z;
                }
            }
        }

        // 差から走行
        Vector3 half = (maxbounds - minbounds) / 2;
        // 正の数に直す
        
        if (half.x < 0)
        {
            half.x = -half.x;

        }
        if(half.y < 0)
        {
          half.y = -half.y;
        }
        if(half.z < 0)
        {
            half.z = -half.z;
        }

        // With min (0,0,0) and max (4,2,6), half is (2,1,3), giving size (4,2,6) and centre
        // (2,1,3). If nothing was merged, min stays 99999 and max -99999, so half flips to 99999
        // and the result is size 199998 centred at 199998 on each axis.
        size = half * 2;
        center = minbounds + half;
    }

    /// <summary>
    /// さいず描画
    /// </summary>
    public void CullingDraw()
    {
        // Draws only when m_CullingDebugPut is set, and only from a gizmo drawing callback, since
        // it uses Gizmos. The grid lines assume m_CullingCorner holds the separated grid sized by
        // m_CullSepX, m_CullSepY and m_CullSepZ.
        if (!m_CullingDebugPut)
        {
            return;

        }
        Gizmos.DrawWireCube(m_CullingCenter, m_CullingSize);

        // 一斉に表示すると重いのでテストで線でつないでる
        // 主要ポイントをつないでいく
        int k;
        int j;
        int i;

        // Three passes join opposite faces: lines along y for each x and z, along z for each x and
        // y, and along x for each y and z.
        for (k = 0; k < m_CullSepZ; k++)
        {
            // 奥行き完全に固定しといてる
            for (i = 0; i < m_CullSepX; i++)
            {
                Vector3 dpos1 = m_CullingCorner[GetCullingIdx(i, 0, k)];
                Vector3 dpos2 = m_CullingCorner[GetCullingIdx(i, m_CullSepY-1, k)];
                Gizmos.DrawLine(dpos1,dpos2);
            }
        }

        // 縦
        for(j=0;j<m_CullSepY;j++)
        {
            // 横
            for (i = 0; i < m_CullSepX; i++)
            {
                Vector3 dpos1 = m_CullingCorner[GetCullingIdx(i, j, 0)];
                Vector3 dpos2 = m_CullingCorner[GetCullingIdx(i, j, m_CullSepZ-1)];
                Gizmos.DrawLine(dpos1,dpos2);
            }
        }


        for(k=0;k<m_CullSepZ;k++)
        {
            for (j = 0; j < m_CullSepY;j++)
            {
                Vector3 dpos1 = m_CullingCorner[GetCullingIdx(0, j, k)];
                Vector3 dpos2 = m_CullingCorner[GetCullingIdx(m_CullSepX - 1, j, k)];
                Gizmos.DrawLine(dpos1,dpos2);
            }
        }
        
    }

    private int GetCullingIdx(int xidx,int yidx,int zidx)
    {
        // This is the inverse of the fill order in UpdateCullingSeparete: with 4 points in x and 3
        // in y, (1,2,1) maps to 1*3*4 + 2*4 + 1 = 21.
        return zidx * (m_CullSepY) * (m_CullSepX) + yidx * (m_CullSepX) + xidx;
    }

    /// <summary>
    /// カリングの自動計算
    /// </summary>
    public void AutoCulling()
    {
        // Adds 1 to each axis of the measured bounds. A box reaching 10 on any axis is switched to
        // moving (flag 2) with a warning, and moving boxes get 4 more per axis. For example, a
        // 12x3x3 bound becomes 13x4x4, turns moving, and ends at 17x8x8.
        Vector3 center = new Vector3();
        Vector3 size = new Vector3();
        GetBounds(ref center,ref size);
        size.x += 1;
        size.y += 1;
        size.z += 1;

        // 一定のサイズ以上なら　動かされるもの　に決める
        if (m_CullingFlg != 2)
        {
            if (size.x >= 10 || size.y >= 10 || size.z >= 10)
            {
                m_CullingFlg = 2;
                Debug.LogWarning("カリングサイズが大きすぎるため\"いどうするもの\"に変更しました");
            }
        }

        // 動かされるものはバッファを足す
        if (m_CullingFlg == 2)
        {
            size.x += 4;
            size.y += 4;
            size.z += 4;
        }

        // This centre is in world space from GetBounds, and m_CullingCenterBuff is left unchanged,
        // so the next point rebuild replaces m_CullingCenter with the buffer plus the local
        // position.
        m_CullingCenter = center;
        m_CullingSize = size;
    }

	/// <summary>
	/// SetSystemのときに参照するアセットバンドル名を取得する
	/// </summary>
	/// <returns>The asb file.</returns>
	public string GetAsbFile(int no)
	{
		string res = string.Empty;
		// ESET_ENEMY (CHARACTER) reads the enemy table and every other type reads the object
		// table, keyed by m_TypeID and slot no; without a leader the result stays empty.
		if (m_Type == (int)SetType.ESET_ENEMY)
		{
			if (GetLeader() != null)
			{
				res = GetLeader().GetFileBuff().GetEnemyAsbPath(m_TypeID,no);
			}
		}
		else
		{
			if (GetLeader() != null)
			{
				res = GetLeader().GetFileBuff().GetObjectAsbPath(m_TypeID,no);
			}
		}

		return res;
	}	

	public string GetAssetName(int no)
	{
		string res = string.Empty;
		// Same enemy/object split as GetAsbFile, returning the asset name for slot no.
		if (m_Type == (int)SetType.ESET_ENEMY)
		{
			res = GetLeader().GetFileBuff().GetEnemyAsbName(m_TypeID,no);
		}
		else
		{
			res = GetLeader().GetFileBuff().GetObjectAsbName(m_TypeID,no);
		}
		
		return res;
	}	

	public string GetEffAsbFile(int no)
	{
		string res = string.Empty;
		// The effect bundle path here and the effect asset name below follow the same enemy/object
		// split.
		if (m_Type == (int)SetType.ESET_ENEMY)
		{
			res = GetLeader().GetFileBuff().GetEnemyEffAsbPath(m_TypeID,no);			
		}
		else
		{
			res = GetLeader().GetFileBuff().GetObjectEffAsbPath(m_TypeID,no);
		}
		
		return res;
	}

	public string GetEffAssetName(int no)
	{
		string res = string.Empty;
		if (m_Type == (int)SetType.ESET_ENEMY)
		{
			res = GetLeader().GetFileBuff().GetEnemyEffAsbName(m_TypeID,no);
		}
		else
		{
			res = GetLeader().GetFileBuff().GetObjectEffAsbName(m_TypeID,no);
		}
		
		return res;
	}

	/// <summary>
	/// SetSystemのときに参照するプレハブのアセットパスを取得する
	/// </summary>
	/// <returns>The asb file.</returns>
	public string GetPrefabPath(int no)
	{
		// Returns an empty string, as GetEffPrefabPath does.
		string res = string.Empty;
		return res;
	}	

	/// <summary>
	/// SetSystemのときに参照するエフェクトプレハブのアセットパスを取得する
	/// </summary>
	/// <returns>The effect path.</returns>
	public string GetEffPrefabPath(int no)
	{
		string res = string.Empty;

		return res;
	}	

    public void EditorSetGround()
    { 
    }

	/// <summary>
	/// Checks up to five bundle slots resolved through SetSystemMgr for m_Object. Empty names are
	/// counted and skipped. The first non-empty name whose asset is not yet loaded ends the scan
	/// and leaves m_LoadState unchanged, so the caller can poll again. When every non-empty slot is
	/// loaded, or all five are empty, the state becomes DONE.
	/// </summary>
	protected void LoadWait()
	{
		bool wait = true;

		int count = 5;
		int tcnt = 0;

		for (int i=0;i<count;++i) {
            string outbundlename = SetSystemMgr.GetAsbFile(m_Object, i);
            
            if (outbundlename == string.Empty)
            {
                tcnt++;
            }
			else if(!AsbLoadMgr.IsLoaded(SetSystemMgr.GetAssetName(m_Object,i),outbundlename))
            {
                wait = false;
                break;
            }
		}

		if (wait || tcnt >= count) {
			m_LoadState = LoadState.DONE;
		}

	}
    
	/// <summary>
	/// WAIT is 0, which is also the default value of m_LoadState.
	/// </summary>
	public enum LoadState
	{
		WAIT = 0,
		DONE,
	}
}

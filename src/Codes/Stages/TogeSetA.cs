/*==========================================================================*/
/*
 * File:  Assets/Codes/Stages/TogeSetA.cs
 *
 * Function; ÇæÇÒÇæÇÒçï
 *
 * Date; 2022/08/01 Ver1.00
 */
using UnityEngine;

public class TogeSetA : MonoBehaviour, ISetSystemBridge {
	
	/// <summary>
	/// Start and SkillCheck index setpos and mdl up to this count, so it must not exceed the five
	/// entries in setpos.
	/// </summary>
	private int m_TogeNum = 5;

	/// <summary>
	/// The spikes sit in a row along local z, 1.3 apart: 0, 1.3, 2.6, 3.9 and 5.2.
	/// </summary>
	private Vector3[] setpos = new Vector3[] { new Vector3(0.0f, -0.0003590584f, 0.0f),
                                                new Vector3(0.0f, -0.0003590584f, 1.3f),
                                                new Vector3(0.0f, -0.0003590584f, 2.6f),
                                                new Vector3(0.0f, -0.0003590584f, 3.9f),
                                                new Vector3(0.0f, -0.0003590584f, 5.2f)};

    private GameObject[] mdl;

	#region//ê›íË
	/// <summary>
	/// int type value 1
	/// </summary>
	public int WorkInt1 
	{ 
		// None of the ISetSystemBridge work values hold data here. Getters return zero or empty,
		// and setters discard the value.
		get{return 0;}
		set{}
	}
	
	/// <summary>
	/// int type value 2
	/// </summary>
	public int WorkInt2 
	{ 
		get{return 0;}
		set{}
	}
	
	/// <summary>
	/// int type value 3
	/// </summary>
	public int WorkInt3 
	{ 
		get{return 0;} 
		set{}
	}
	
	/// <summary>
	/// int type value 4
	/// </summary>
	public int WorkInt4 
	{ 
		get{return 0;}
		set{}
	}
	
	/// <summary>
	/// int type value 5
	/// </summary>
	public int WorkInt5 
	{ 
		get{return 0;}
		set{}
	}
	
	/// <summary>
	/// int type value 6
	/// </summary>
	public int WorkInt6 
	{ 
		get{return 0;}
		set{}
	}
	
	
	/// <summary>
	/// float type value 1
	/// </summary>
	public float WorkFloat1 
	{ 
		get{return 0.0f;}
		set{}
	}
	
	/// <summary>
	/// float type value 2
	/// </summary>
	public float WorkFloat2 
	{ 
		get{return 0.0f;}
		set{}
	}
	
	/// <summary>
	/// float type value 3
	/// </summary>
	public float WorkFloat3 
	{ 
		get{return 0.0f;} 
		set{}
	}
	
	/// <summary>
	/// float type value 4
	/// </summary>
	public float WorkFloat4 
	{ 
		get{return 0.0f;}
		set{}
	}
	
	/// <summary>
	/// float type value 5
	/// </summary>
	public float WorkFloat5 
	{ 
		get{return 0.0f;}
		set{}
	}
	
	/// <summary>
	/// float type value 6
	/// </summary>
	public float WorkFloat6 
	{ 
		get{return 0.0f;}
		set{}
	}
	
	
	/// <summary>
	/// string type value 1
	/// </summary>
	public string WorkString1 
	{ 
		get{return string.Empty;}
		set{}
	}
	
	/// <summary>
	/// string type value 2
	/// </summary>
	public string WorkString2 
	{ 
		get{return string.Empty;}
		set{}
	}
	
	/// <summary>
	/// string type value 3
	/// </summary>
	public string WorkString3 
	{ 
		get{return string.Empty;}
		set{}
	}
	#endregion

	private void Start(){
        // Template index 0 is cloned once per spike. Each clone is parented to this set, placed
        // from setpos, given unit scale, and given a Toge_Col that reports its index back to
        // TogeCollision.
        GameObject asbMdl = AsbUtil.GetAsbGameObject(this.gameObject, 0);

        mdl = new GameObject[m_TogeNum];
        for (int ii = 0; ii < m_TogeNum; ii++)
        {
            mdl[ii] = Instantiate(asbMdl) as GameObject;
            mdl[ii].transform.parent = this.gameObject.transform;
            mdl[ii].transform.localPosition = setpos[ii];
            mdl[ii].transform.localScale = Vector3.one;
            Vector3 ang = mdl[ii].transform.localEulerAngles;
            // Only the x angle is forced; y and z keep the template's values.
            ang.x = 270;
            mdl[ii].transform.localEulerAngles = ang;
            Toge_Col col = mdl[ii].AddComponent<Toge_Col>();
            col.m_Index = ii;
            col.SetDelegate(TogeCollision);
        }
    }

    private void Update()
    {
        SkillCheck();
    }

    private void SkillCheck()
    {
        // While skill damage is active, this runs every frame. Any spike whose viewport position
        // is within 0.2 beyond the screen edges, with depth between -1 and 50, is broken. Viewport
        // (1.1, 0.5, 10) qualifies; (1.3, 0.5, 10) does not.
        if (PlayerMgr.IsSkillDmg())
        {
            Camera cam = CameraMgr.GetCameraGameObject(CameraMgr.eCamID.Main).GetComponent<Camera>();
            // mdl stays null until Start has run.
            if (cam != null && mdl != null)
            {
                for (int ii = 0; ii < m_TogeNum; ii++)
                {
                    Vector3 spos = mdl[ii].transform.position;
                    Vector3 scrpos = cam.WorldToViewportPoint(spos);
                    if (scrpos.x > -0.2f && scrpos.x < 1.2f && scrpos.y > -0.2f && scrpos.y < 1.2f && scrpos.z > -1.0f && scrpos.z < 50f)
                    {
                        ApplyDamage(ii, 9999);
                    }
                }
            }
        }
    }

    private void TogeCollision(Collider collider, int index)
    {
        // A spike breaks on contact only if the player is guarding and the collider is tagged
        // Player or Wanyudou. Any other contact does nothing.
        if (collider.gameObject.tag.CompareTo("Player") == 0 || collider.gameObject.tag.CompareTo("Wanyudou") == 0)
        {
            if (PlayerMgr.IsGuard() == true)
            {
                ApplyDamage(index, 9999);
            }
        }
    }

    private void ApplyDamage(int index, int dmg)
    {
        // Layer 12 marks a broken spike. SkillCheck can hit the same spike every frame, but the
        // sound and effect still play only once.
        if (mdl[index].layer != 12)
        {
            SoundMgr.SEPlay(SoundID.SE_MATOHIT);

            // Template index 1 is the break effect. It is spawned at the spike's pose and also put
            // on layer 12.
            GameObject effMdl = AsbUtil.GetAsbGameObject(this.gameObject, 1);

            GameObject effObj = Instantiate(effMdl, mdl[index].transform.position, mdl[index].transform.rotation) as GameObject;
            effObj.SetActive(true);
            effObj.transform.parent = this.gameObject.transform;

            effObj.layer = 12;
            mdl[index].layer = 12;
            // The deactivated spike keeps its transform, so SkillCheck can still read its
            // position. The layer check stops any repeat.
            mdl[index].SetActive(false);
        }
    }
}

public class Toge_Col : MonoBehaviour
{
	#region

	/// <summary>
	/// Index into TogeSetA's mdl array, passed back with each trigger.
	/// </summary>
	public int m_Index;
	public delegate void ColTrg(Collider collider, int index);

	private ColTrg m_Func;

	public void SetDelegate(ColTrg func)
	{
		m_Func = func;
	}

	/// <summary>
	/// Every trigger entry is forwarded along with this spike's index, once a delegate has been
	/// set.
	/// </summary>
	void OnTriggerEnter(Collider collider){
		if(m_Func != null){
			m_Func(collider, m_Index);
		}
	}
	#endregion

}

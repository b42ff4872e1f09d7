/*
 * A projectile that stays still with its collider off until Throw is called, then slides along
 * world z each frame at the speed given to SetSpeed. SetMarkerObject parents a marker under it and
 * hides it. The marker is shown 0.2 s after the throw and billboarded to the camera. Once thrown,
 * it is destroyed along with its marker in one of two cases: a player skill damage check finds it
 * inside the main camera's view, or a "ya"-tagged Sonic that targets it enters its trigger.
 */
using UnityEngine;

public class Tofu : MonoBehaviour
{
	
	private float speed;
	private bool m_throw;
	private bool m_break;
	private GameObject marker;
	private float m_mktim;
	
	public void SetMarkerObject(GameObject m)
	{
		// The timer is reset here, and it only advances while thrown, so the 0.2 s delay counts
		// from Throw.
		m_mktim = 0.0f;
		marker = m;
		marker.transform.parent = gameObject.transform;
		marker.transform.localPosition = Vector3.zero;
		marker.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		marker.tag = "Untagged";
		marker.layer = 0;
		marker.SetActive(false);
	}
	
	public void SetSpeed(float spd)
	{
		speed = spd;
	}
	
	public void Throw()
	{
		m_throw = true;
		Collider c = gameObject.GetComponent<Collider>();
		c.enabled = true;
	}
	
	void Start ()
	{
		m_throw = false;
		m_break = false;
		Collider c = gameObject.GetComponent<Collider>();
		c.enabled = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		SkillCheck();
		
		if(m_throw)
		{
			Vector3 pos = transform.position;
			pos.z += speed * Time.deltaTime;
			transform.position = pos;
			
			m_mktim += Time.deltaTime;
			if(m_mktim >= 0.2f && marker != null)
			{
				marker.SetActive(true);
			}
			
			if(marker != null)
			{
				CameraMgr.BillBoard(marker.transform);
			}
		}
	}
	
	void SkillCheck()
	{
		if(PlayerMgr.IsSkillDmg())
		{
			if(m_break == false)
			{
				if(m_throw == true)
				{
					Camera camera = CameraMgr.GetCameraGameObject(CameraMgr.eCamID.Main).GetComponent<Camera>();
					if(camera != null)
					{
						Vector3 pos = gameObject.transform.position;
						Vector3 diff = camera.WorldToViewportPoint(pos);
						// The tofu must be strictly inside the viewport on x and y, and between 0
						// and 50 units in front of the camera. At depth 60, for example, it
						// survives the skill.
						if (diff.x > 0.0f && diff.x < 1.0f &&
							diff.y > 0.0f && diff.y < 1.0f &&
							diff.z > 0.0f && diff.z < 50.0f)
						{	
							Damage();
						}

					}
				}
			}
		}
		
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag.CompareTo("ya") == 0) {
			
			if(m_throw)
			{
				
				Sonic ss = collider.gameObject.GetComponent<Sonic>();
				if(ss != null)
				{
					if(ss.GetTraget() == gameObject)
					{
						ss.SetTarget(null);
						Damage();
					}
				}

			}
		}
		
	}
	
	void Damage()
	{
		SoundMgr.SEPlay(SoundID.SE_HAJIKU);
		gameObject.tag = "Untagged";
		Ya.TargetDelete(gameObject);
		
		EffectMgr.PlayOneShot(EffectMgr.COMMON,EffectMgr.HITMARK_EFF,gameObject,0.2f);

		// Destroy only takes effect at the end of the frame, so m_break keeps SkillCheck from
		// calling Damage a second time in the meantime.
		m_break = true;
		Collider c = gameObject.GetComponent<Collider>();
		if(c != null)
		{
			c.isTrigger = false;
			c.enabled = false;
		}
		Destroy(marker);
		marker = null;
		Destroy(gameObject);
	}
}

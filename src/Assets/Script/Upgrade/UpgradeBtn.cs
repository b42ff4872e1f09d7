/*
 * Drives one skill row of the upgrade screen: level pips, cost, name and icon sprites, description
 * text and the buy or disabled button. A controller calls the setters, which store values and
 * raise m_update. Start runs later; it finds the children by name, sets up the ZeniUI cost display
 * and draws once, and Update redraws while the flag is set. Upgrade lights the newly bought pip
 * and spawns an effect under it, which EffExe destroys once its animation stops.
 */
using UnityEngine;

public class UpgradeBtn : MonoBehaviour {

	private int m_SkillIdx;
	private int m_LV;
	private int m_Koban;
	private bool m_buyflg;

	/// <summary>
	/// The sprite tables are indexed by m_SkillIdx, so it must stay within 0..5.
	/// </summary>
	private string[] skillname_sprite = {
		"T_AttackSpeed","T_Power","T_CoolTime","T_TwoHawkAttack","T_UnicornBarrier","T_Kaburaya"};
	private string[] skillname_sprite_jp = {
		"T_AttackSpeed_JP","T_Power_JP","T_CoolTime_JP","T_TwoHawkAttack_JP","T_UnicornBarrier_JP","T_Kaburaya_JP"};
	private string[] skill_sprite_name = {
		"Upgrade_Btn_Skill06","Upgrade_Btn_Skill05",
		"Upgrade_Btn_Skill04","Upgrade_Btn_Skill01",
		"Upgrade_Btn_Skill02","Upgrade_Btn_Skill03"};

	/// <summary>
	/// Digit sprites handed to ZeniUI for drawing the cost.
	/// </summary>
	private string[] koban_sprite = {
		"Text_Zeni0","Text_Zeni1","Text_Zeni2","Text_Zeni3","Text_Zeni4",
		"Text_Zeni5","Text_Zeni6","Text_Zeni7","Text_Zeni8","Text_Zeni9"};

	private GameObject obj_btnon;
	private GameObject obj_buy;
	private GameObject obj_nobuy;

	private GameObject m_SkillIcon;
	private GameObject m_SkillName;
	private GameObject[] m_SkillLevel;
	private GameObject m_SkillMax;
	private GameObject m_DiscText;
	private GameObject m_IconZeni;
	private ZeniUI zeni_ui;

	private GameObject eff_prefab;
	private GameObject[] eff_obj;
	/// <summary>
	/// Sets the size of eff_obj, so Upgrade accepts levels 1 to 5 only.
	/// </summary>
	private int m_upgrade_num = 5;

	private bool m_update;

	public void SetSkillIndex(int idx){
		m_SkillIdx = idx;
		m_update = true;
	}

	public void SetSkillLv(int lv){
		m_LV = lv;
		m_update = true;
	}

	public void UpgradeKoban(int koban){
		m_Koban = koban;
		m_update = true;

		// A cost of -1 is stored and shown as 0.
		if(m_Koban == -1){
			m_Koban = 0;
		}
	}

	public void Buy(bool flg){
		m_buyflg = flg;
		m_update = true;
	}

	public void SelectIn(){
		// The highlight appears only while the upgrade is affordable.
		if(m_buyflg){
			obj_btnon.SetActive(true);
		}
	}

	public void SelectOut(){
		obj_btnon.SetActive(false);
	}

	public void SetEffPrefab(GameObject eff){
		eff_prefab = eff;
	}
	void Start () {
		m_update = false;
		obj_btnon= Util.FindChild(transform,"btnON").gameObject;
		m_SkillIcon = Util.FindChild(transform,"icon_skill").gameObject;
		m_SkillName = Util.FindChild(transform,"text_name").gameObject;
		m_SkillMax = Util.FindChild(transform,"max").gameObject;
		m_SkillMax.SetActive(false);
		m_DiscText = Util.FindChild(transform,"text").gameObject;
		m_IconZeni = Util.FindChild(transform,"icon_zeni").gameObject;
		obj_buy = Util.FindChild(transform,"btn_upgrade").gameObject;
		obj_nobuy = Util.FindChild(transform,"btn_upgrade2").gameObject;

		Vector3 pos = obj_nobuy.transform.localPosition;
		// Shifts the disabled button 0.5 toward negative z from its prefab position.
		pos.z -= 0.5f;
		obj_nobuy.transform.localPosition = pos;

		m_SkillLevel = new GameObject[GameGlobal.SkillMax];
		for(int i=0;i < GameGlobal.SkillMax;i++){
			int num = i+1;
			// Pips are named levelOn_1 upward, with one expected per level up to
			// GameGlobal.SkillMax.
			m_SkillLevel[i] = Util.FindChild(transform,"levelOn_"+num).gameObject;
		}

		GameObject obj = Util.FindChild(transform,"name").gameObject;
		// The cost display goes on the child named name and is seeded with the cost set before
		// Start.
		zeni_ui = obj.AddComponent<ZeniUI>();
		if(zeni_ui != null){
			zeni_ui.SetKeta(5);
			zeni_ui.SetSpriteNameTbl(koban_sprite);
			zeni_ui.SetZeniObject(obj,m_Koban,"{0}",1);
		}	
		
		eff_obj = new GameObject[m_upgrade_num];
		SetText();
		InfoUpdate ();
	}
	
	void Update () {
		EffExe();
		if(m_update){
			InfoUpdate ();
		}
	}

	private void InfoUpdate(){
		for(int i=0;i < GameGlobal.SkillMax;i++){
			int num = i+1;
			// Pip i is lit when i+1 <= m_LV, so level 2 lights the first two.
			if(num <= m_LV ){
				m_SkillLevel[i].SetActive(true);
			}else{
				m_SkillLevel[i].SetActive(false);
			}
		}

		bool bMax = false;
		// At max level buying is forced off, so the max branch below is taken even if the
		// controller reported the cost as affordable.
		if(m_LV >= GameGlobal.SkillMax){
			bMax = true;
			m_buyflg = false;
			m_SkillMax.SetActive(true);
			Util.FindChild(obj_buy.transform,"text_upgrade").gameObject.SetActive(false);
			Util.FindChild(obj_nobuy.transform,"text_upgrade").gameObject.SetActive(false);
		}

		zeni_ui.SetZeniFource(m_Koban);

		tk2dSprite sprite = m_SkillIcon.GetComponent<tk2dSprite>();
		if(sprite != null){
			sprite.SetSprite(skill_sprite_name[m_SkillIdx]);
		}

		sprite = m_SkillName.GetComponent<tk2dSprite>();
		if(sprite != null){
			if(GameGlobal.Laungage == GameGlobal.JP){
				sprite.SetSprite(skillname_sprite_jp[m_SkillIdx]);
			}else{
				sprite.SetSprite(skillname_sprite[m_SkillIdx]);
			}
		}

		// Affordable shows the cost and the active button; max hides the cost and both buttons;
		// otherwise the cost shows with the disabled button.
		if(m_buyflg){
			zeni_ui.SetDraw(true);
			m_IconZeni.SetActive(true);
			obj_buy.SetActive(true);
			obj_nobuy.SetActive(false);

		}else if(bMax){
			zeni_ui.SetDraw(false);
			m_IconZeni.SetActive(false);
			obj_buy.SetActive(false);
			obj_nobuy.SetActive(false);

		}else{
			zeni_ui.SetDraw(true);
			m_IconZeni.SetActive(true);
			obj_buy.SetActive(false);
			obj_nobuy.SetActive(true);
		}
	}

	private void SetText()
	{
		// Runs only from Start, so the text follows the index set before then; an index outside
		// 0..5 leaves the text as it is.
		switch(m_SkillIdx){
		case 0:
			UIMgr.SetText(m_DiscText,YbText.GetLang(YbText.SkillDescription_AtkSpeed),YbText.GetLang(YbText.SkillDescription_AtkSpeed).Length);
			break;
		case 1:
			UIMgr.SetText(m_DiscText,YbText.GetLang(YbText.SkillDescription_AtkUp),YbText.GetLang(YbText.SkillDescription_AtkUp).Length);
			break;
		case 2:
			UIMgr.SetText(m_DiscText,YbText.GetLang(YbText.SkillDescription_CoolTime),YbText.GetLang(YbText.SkillDescription_CoolTime).Length);
			break;
		case 3:
			UIMgr.SetText(m_DiscText,YbText.GetLang(YbText.SkillDescription_Taka),YbText.GetLang(YbText.SkillDescription_Taka).Length);
			break;
		case 4:
			UIMgr.SetText(m_DiscText,YbText.GetLang(YbText.SkillDescription_Uma),YbText.GetLang(YbText.SkillDescription_Uma).Length);
			// English text for these two skills gets tighter line spacing.
			if(GameGlobal.Laungage == GameGlobal.EN){
				m_DiscText.GetComponent<tk2dTextMesh>().LineSpacing = -0.04f;
			}
			break;
		case 5:
			UIMgr.SetText(m_DiscText,YbText.GetLang(YbText.SkillDescription_Kaburaya),YbText.GetLang(YbText.SkillDescription_Kaburaya).Length);
			if(GameGlobal.Laungage == GameGlobal.EN){
				m_DiscText.GetComponent<tk2dTextMesh>().LineSpacing = -0.04f;
			}
			break;
		}
	}

	public void Upgrade(int lv){
		// lv is 1-based, so level 3 lights pip 2 and fills effect slot 2.
		lv --;

		m_SkillLevel[lv].SetActive(true);
		eff_obj[lv] = Instantiate(eff_prefab) as GameObject;
		eff_obj[lv].transform.parent = m_SkillLevel[lv].transform;
		eff_obj[lv].transform.localPosition = Vector3.zero;
	}

	private void EffExe()
	{
		for(int i=0;i < eff_obj.Length;i++){
			if(eff_obj[i] != null){
				Animation anim = eff_obj[i].GetComponentInChildren<Animation>();
				if(anim != null){
					// Effects with no Animation in their children are never removed here.
					if(!anim.isPlaying){
						Destroy(eff_obj[i]);
						eff_obj[i] = null;
					}
				}	
			}
		}
	}
}

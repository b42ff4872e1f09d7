/*
 * Builds and scrolls the upgrade screen's list. Start creates six UpgradeBtn rows under UpgradeUI
 * anchor objects, each with a BtnUI collider, plus the passive and active headings, and leaves
 * them all inactive. ActiveBtn or ActiveBtnListKeep shows them and enables scrolling, and Update
 * then moves the mNullSet container by the CommonGesture offset. SkillInfoUpdate pushes each
 * skill's cost, level and affordability from GameGlobal into its row, and Buy forwards a purchase
 * to that row. SetNull must be called before Start, which reads the container's starting y.
 */
using UnityEngine;

public class UpgradeListCtl : MonoBehaviour {
	public GameObject btn_prefab;
	public GameObject midashi_prefab;
	public GameObject mUpgradeColli;
	public GameObject eff_prefab;

	private GameObject mNullSet;

	private float ypos;

	private int skillnum = 6;
	private GameObject[] btn;
	private GameObject midashi1;
	private GameObject midashi2;
	private bool selectflg;

	public void ActiveBtn(){
		for(int i=0;i<skillnum;i++){
			btn[i].SetActive(true);
		}

		midashi1.SetActive(true);
		midashi2.SetActive(true);

		// ActiveBtn resets the scroll offset to the top, whereas ActiveBtnListKeep keeps it and
		// calls Clr.
		if(mGesture != null){
			mGesture.MoveYPos = 0.0f;
			mGesture.gameObject.SetActive(true);
		}

		selectflg = true;
	}

	public void ActiveBtnListKeep(){
		for(int i=0;i<skillnum;i++){
			btn[i].SetActive(true);
		}

		midashi1.SetActive(true);
		midashi2.SetActive(true);

		if(mGesture != null){
			mGesture.gameObject.SetActive(true);
			mGesture.Clr();
		}

		selectflg = true;
	}

	public void SetNull(GameObject n){
		mNullSet = n;
	}

	public void ScrollDisable(){
		selectflg = false;
		// Clearing selectflg stops Update, so the container stays where it was.
		mGesture.gameObject.SetActive(false);
	}

	public void AllSkillInfoUpdate(){
		for(int i=0;i<skillnum;i++){
			SkillInfoUpdate(i);
		}
	}

	public void BtnSelect(int idx){
		btn[idx].GetComponent<UpgradeBtn>().SelectIn();
	}

	public void BtnSelOut(int idx){
		btn[idx].GetComponent<UpgradeBtn>().SelectOut();
	}

	void Awake(){
	}

	private CommonGesture mGesture;

	void Start () {
		ypos = mNullSet.transform.localPosition.y;

		mGesture = gameObject.GetComponent<CommonGesture> ();
		mGesture.SetTouchArea (-0.7f, 0.7f, -0.5f, 1.0f);

		// The scroll range depends on AdPurchace; UIPosCnvCenterDown turns 3.2 or 2.8 into -(H-1)
		// + value, so UIMgr's Start must already have run.
		if(!GameGlobal.AdPurchace){
			mGesture.SetScrollY(0.0f ,UIMgr.UIPosCnvCenterDown(3.2f));
		}else{
			mGesture.SetScrollY(0.0f ,UIMgr.UIPosCnvCenterDown(2.8f));
		}
		mGesture.MoveYPos = 0.0f;

		btn = new GameObject[skillnum];
		for(int i=0;i<skillnum;i++){
			btn[i] = Instantiate(btn_prefab) as GameObject;
			int num = i+1;
			btn[i].SetActive(false);
			btn[i].name = "Upgrade_Skill"+num;
			
			// The row's setters run right after AddComponent; its own Start runs later, when the
			// row first becomes active, and uses these values.
			UpgradeBtn sup = btn[i].AddComponent<UpgradeBtn>();

			btn[i].transform.parent = UpgradeUI.GetNullObject(i);
			btn[i].transform.localPosition = Vector3.zero;

			GameObject colli = Instantiate(mUpgradeColli) as GameObject;
			colli.SetActive(true);
			Transform trn = Util.FindChild(btn[i].transform,"btn");
			colli.transform.parent = trn;
			BtnUI bui = colli.gameObject.AddComponent<BtnUI>();
			// Button indices are offset by 10, so row 2 reports 12.
			bui.BtnIndex = 10 +i;
			bui.Depth = 3;
			
			colli.transform.localPosition = Vector3.zero;
			
			sup.SetSkillIndex(i);
			sup.SetEffPrefab(eff_prefab);
			SkillInfoUpdate(i);
		}

		midashi1 = Instantiate(midashi_prefab) as GameObject;
		midashi1.transform.parent = UpgradeUI.GetMidashiObject(0);
		midashi1.transform.localPosition = Vector3.zero;
		midashi1.name = "Upgrade_Passive";
		midashi1.SetActive(false);
		GameObject bace = Util.FindChild(midashi1.transform,"base").gameObject;
		if(GameGlobal.Laungage == GameGlobal.JP){
			bace.GetComponent<tk2dSprite>().SetSprite("Upgrade_Midashi_Passive_JP");
		}else{
			bace.GetComponent<tk2dSprite>().SetSprite("Upgrade_Midashi_Passive");
		}

		midashi2 = Instantiate(midashi_prefab) as GameObject;
		midashi2.transform.parent = UpgradeUI.GetMidashiObject(1);
		midashi2.transform.localPosition = Vector3.zero;
		midashi2.name = "Upgrade_Active";
		midashi2.SetActive(false);
		bace = Util.FindChild(midashi2.transform,"base").gameObject;
		if(GameGlobal.Laungage == GameGlobal.JP){
			bace.GetComponent<tk2dSprite>().SetSprite("Upgrade_Midashi_Active_JP");
		}else{
			bace.GetComponent<tk2dSprite>().SetSprite("Upgrade_Midashi_Active");
		}

		selectflg = false;
	}

	void Update () {
		if(!selectflg){
			return;
		}
		Vector3 pos = mNullSet.transform.localPosition;

		// The gesture gets the frame time before its scroll state is read.
		mGesture.DeltaTim = Time.deltaTime;
		if (mGesture.IsScroll) {
			// The offset is applied to the y stored at Start, not added up frame by frame.
			pos.y = ypos + mGesture.MoveYPos;
		}
		if(mGesture.IsMov){
			// Any drag cancels the pending button press.
			UpgradeUI.BtnCancel();
		}

		mNullSet.transform.localPosition= pos;
	}

	void LateUpdate () {
	}

	private void SkillInfoUpdate(int index)
	{
		UpgradeBtn ubtn = btn[index].GetComponent<UpgradeBtn>();
		BtnUI bui = btn[index].GetComponentInChildren<BtnUI>();

		// The row is affordable unless Koban is below the cost; e.g. Koban 100 against a cost of
		// 120 clears the flag. A row at max level is still forced off by UpgradeBtn.
		bool bFlg = true;

		switch(index){
		case 0:
			// The row order here must match UpgradeBtn's sprite tables and its description switch.
			ubtn.UpgradeKoban(GameGlobal.GetUpgradeRensya(GameGlobal.SKill_Rensya));
			ubtn.SetSkillLv(GameGlobal.SKill_Rensya);
			if(GameGlobal.Koban < GameGlobal.GetUpgradeRensya(GameGlobal.SKill_Rensya)){
				bFlg = false;
			}
			break;
		case 1:
			ubtn.UpgradeKoban(GameGlobal.GetUpgradeAtkUp(GameGlobal.Skill_AtkUp));
			ubtn.SetSkillLv(GameGlobal.Skill_AtkUp);
			if(GameGlobal.Koban < GameGlobal.GetUpgradeAtkUp(GameGlobal.Skill_AtkUp)){
				bFlg = false;
			}
			break;
		case 2:
			ubtn.UpgradeKoban(GameGlobal.GetUpgradeCoolTime(GameGlobal.Skill_CoolTime));
			ubtn.SetSkillLv(GameGlobal.Skill_CoolTime);
			if(GameGlobal.Koban < GameGlobal.GetUpgradeCoolTime(GameGlobal.Skill_CoolTime)){
				bFlg = false;
			}
			break;
		case 3:
			ubtn.UpgradeKoban(GameGlobal.GetUpgradeTaka(GameGlobal.Skill_Taka));
			ubtn.SetSkillLv(GameGlobal.Skill_Taka);
			if(GameGlobal.Koban < GameGlobal.GetUpgradeTaka(GameGlobal.Skill_Taka)){
				bFlg = false;
			}
			break;
		case 4:
			ubtn.UpgradeKoban(GameGlobal.GetUpgradeUma(GameGlobal.Skill_Uma));
			ubtn.SetSkillLv(GameGlobal.Skill_Uma);
			if(GameGlobal.Koban < GameGlobal.GetUpgradeUma(GameGlobal.Skill_Uma)){
				bFlg = false;
			}
			break;
		case 5:
			ubtn.UpgradeKoban(GameGlobal.GetUpgradeYa(GameGlobal.Skill_Ya));
			ubtn.SetSkillLv(GameGlobal.Skill_Ya);
			if(GameGlobal.Koban < GameGlobal.GetUpgradeYa(GameGlobal.Skill_Ya)){
				bFlg = false;
			}
			break;
		}

		ubtn.Buy(bFlg);
	}

	public void Buy(int idx,int lv){
		// lv is the new 1-based level passed to UpgradeBtn.Upgrade.
		UpgradeBtn upBtn = btn[idx].GetComponent<UpgradeBtn>();
		upBtn.Upgrade(lv);
	}
}

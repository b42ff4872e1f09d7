/*
 * A single stage button in the map list. Awake adds a box collider and hides the three lit star
 * icons. Start looks up the child sprites and dresses the button from the chapter number set by
 * SetChapter. Chapters 1000 and 1001 show a prologue or epilogue label, with the number, stars and
 * screenshot hidden. Other chapters show chapter+1 as one or two digits and a screenshot from
 * ss_name, and chapters 4, 9, 14, 19, 24 and 25 get a different target sprite. MapSelUI calls
 * SetChapter right after AddComponent, before Start reads it, and later toggles the highlight, the
 * target animation and the stars.
 */
using UnityEngine;

public class StageBtn : MonoBehaviour {
private GameObject 	obj_btn;
private GameObject 	obj_btnon;
private GameObject 	obj_num;
private GameObject 	obj_numb;
private GameObject 	obj_star1;
private GameObject 	obj_star2;
private GameObject 	obj_star3;
private GameObject 	obj_staron1;
private GameObject 	obj_staron2;
private GameObject	obj_staron3;
private GameObject 	obj_ss;
private GameObject	obj_arrow;

/// <summary>
/// A 0-based chapter, or 1000 for the prologue and 1001 for the epilogue.
/// </summary>
private int			m_chapter;
/// <summary>
/// The collider box Awake adds, with its center raised 0.15 above the origin.
/// </summary>
private Vector3		BoxCenter = new Vector3(0,0.15f,0);
private Vector3		BoxSize   = new Vector3(2.6f,0.5f,0.5f);

/// <summary>
/// Digit sprites indexed by the digit value 0 to 9.
/// </summary>
private string[]		ch_name={
"Menu_btnStageCh0",
"Menu_btnStageCh1",
"Menu_btnStageCh2",
"Menu_btnStageCh3",
"Menu_btnStageCh4",
"Menu_btnStageCh5",
"Menu_btnStageCh6",
"Menu_btnStageCh7",
"Menu_btnStageCh8",
"Menu_btnStageCh9",
};
/// <summary>
/// Screenshot sprites indexed by m_chapter, so only chapters 0 to 25 have an entry.
/// </summary>
private string[]		ss_name={
"Menu_chss001",
"Menu_chss002",
"Menu_chss003",
"Menu_chss004",
"Menu_chss005",
"Menu_chss006",
"Menu_chss007",
"Menu_chss008",
"Menu_chss009",
"Menu_chss010",
"Menu_chss011",
"Menu_chss012",
"Menu_chss013",
"Menu_chss014",
"Menu_chss015",
"Menu_chss016",
"Menu_chss017",
"Menu_chss018",
"Menu_chss019",
"Menu_chss020",
"Menu_chss021",
"Menu_chss022",
"Menu_chss023",
"Menu_chss024",
"Menu_chss025",
"Menu_chss026",
};

public void 	SetChapter	(int no){
m_chapter=no;
}
public void	SelAnim		(){
	obj_btn.animation.Play("Stage_mato");
}
public void	SelectIn	(){
obj_btnon.SetActive(true);
}
public void	SelectOut	(){
obj_btnon.SetActive(false);
}
/// <summary>
/// Each lit star is an overlay on its star frame. MapSelUI turns it on or off from the saved
/// results.
/// </summary>
public void 	SetStar1	(bool flg){
	obj_staron1.SetActive(flg);
}
public void 	SetStar2	(bool flg){
	obj_staron2.SetActive(flg);
}
public void 	SetStar3	(bool flg){
    obj_staron3.SetActive(flg);
  }

void Awake () {
BoxCollider b;
	b=this.gameObject.AddComponent<BoxCollider>();
	b.center=BoxCenter;
	b.size=BoxSize;

	obj_staron1 = Util.FindChild(this.transform,"star1ON").gameObject;
	obj_staron2 = Util.FindChild(this.transform,"star2ON").gameObject;
	obj_staron3 = Util.FindChild(this.transform,"star3ON").gameObject;

	// Lit stars start hidden until MapSelUI applies saved results.
	obj_staron1.SetActive(false);
	obj_staron2.SetActive(false);
	obj_staron3.SetActive(false);
}

void Start () {
	obj_btn 	= Util.FindChild(this.transform,"btn").gameObject;
	obj_btnon 	= Util.FindChild(this.transform,"btnON").gameObject;
	obj_num 	= Util.FindChild(this.transform,"num_ch").gameObject;
	obj_numb	= Util.FindChild(this.transform,"num_chb").gameObject;
	obj_star1 	= Util.FindChild(this.transform,"star1").gameObject;
	obj_star2 	= Util.FindChild(this.transform,"star2").gameObject;
	obj_star3 	= Util.FindChild(this.transform,"star3").gameObject;
	obj_ss		= Util.FindChild(this.transform,"ss").gameObject;
	obj_arrow	= Util.FindChild(this.transform,"arrow").gameObject;

	// Prologue and epilogue buttons skip the numbering and screenshot branch entirely.
	if( m_chapter>=1000 ){
	SetPrologue(m_chapter);
	tk2dSprite tk;
	tk=Util.FindChild(this.transform,"mato").gameObject.GetComponent<tk2dSprite>();
	tk.SetSprite("Menu_btnStageSelMatoStory");
	}else{
	if( m_chapter==4 || m_chapter==9 || m_chapter==14 || m_chapter==19 
		|| m_chapter==24 || m_chapter==25
	){
	tk2dSprite tk2;
        tk2=Util.FindChild(this.transform,"mato").gameObject.GetComponent<tk2dSprite>();
        tk2.SetSprite("Menu_btnStageSelMatoBS");

	}
	// Chapter 25 hides even the empty star frames.
	if( m_chapter==25 ){
	obj_star1.SetActive(false);
	obj_star2.SetActive(false);
	obj_star3.SetActive(false);
	}
	// The shown number is 1-based. For example, chapter 11 shows 12, drawn as ch_name[1] and
	// ch_name[2].
	SetChapterNum(m_chapter+1);
        tk2dSprite tksp=obj_ss.GetComponent<tk2dSprite>();
        if( tksp!=null ){
			      tksp.SetSprite(ss_name[m_chapter]);
	}

}

}

void Update () {
}
/// <summary>
/// Numbers below 10 use only obj_num. obj_numb is activated here only when there are two digits,
/// with obj_num holding the tens digit and obj_numb the ones.
/// </summary>
void SetChapterNum(int chapter){
	if( chapter<10 ){
		tk2dSprite tksp=obj_num.GetComponent<tk2dSprite>();
		if( tksp!=null ){
			tksp.SetSprite(ch_name[chapter]);
		}
	}else{
        tk2dSprite tksp=obj_num.GetComponent<tk2dSprite>();
        if( tksp!=null ){
			tksp.SetSprite(ch_name[chapter/10]);
		}
		obj_numb.SetActive(true);
		tksp=obj_numb.GetComponent<tk2dSprite>();
        if( tksp!=null ){
			tksp.SetSprite(ch_name[chapter%10]);
		}
	}
}
/// <summary>
/// Regular chapters are left alone. Story buttons show their own label and hide the generic label,
/// number digits, star frames and screenshot.
/// </summary>
void SetPrologue(int chapter){
if( chapter<1000 ){
	return;
}
if(chapter==1000){
	Util.FindChild(this.transform,"chPrologue").gameObject.SetActive(true);
}
if(chapter==1001){
        Util.FindChild(this.transform,"chEpilogue").gameObject.SetActive(true);
}
Util.FindChild(this.transform,"ch").gameObject.SetActive(false);
obj_num.SetActive(false);
obj_numb.SetActive(false);
obj_star1.SetActive(false);
obj_star2.SetActive(false);
obj_star3.SetActive(false);
obj_ss.SetActive(false);
}
}

/*
 * Builds and drives one map's scrolling column of stage buttons. Awake instantiates stagenum
 * inactive copies of btn_prefab, each with StageBtn and BtnUI, and can place a prologue button
 * first (index 1000) and an epilogue button last (index 1001). The owner hands over the scroll
 * parent through SetNull; LinkBtn then parents the buttons to its children "null1", "null2" and so
 * on, and enables scrolling. Update moves that parent vertically by the CommonGesture offset and
 * calls StageSelUI.BtnCancel while it moves. BtnSelect, BtnSelOut and SelAnim map touch indices to
 * array slots, and SetStarUpdate lights the star icons from saved results.
 */
using UnityEngine;

public class MapSelUI : MonoBehaviour {
public  GameObject		btn_prefab;
private GameObject 		mNullBase;
private GameObject 		mNullSet;
public	int			mapno;
public	int			stagenum;
public 	bool			prologue=false;
public 	bool			epilogue=false;

/// <summary>
/// Indexed by stagenum in Start to give the lower scroll limit. The Ad table is used when
/// GameGlobal.AdPurchace is false. Each table has 8 entries, for stagenum 0 to 7.
/// </summary>
private float[] 		ScrollArea = {0.0f,0.0f,0.2f,0.4f,0.6f,0.8f,1.2f,1.5f};
private float[]			ScrollAreaAd = {0.0f,0.2f,0.4f,0.6f,0.8f,1.0f,1.4f,1.7f};
/// <summary>
/// Base local y of the scroll parent, set to 0.15 in Start. The gesture offset is added to it in
/// Update.
/// </summary>
private float			ypos;
/// <summary>
/// Gates Update. LinkBtn and ScrollEnable set it; Awake and ScrollDisable clear it.
/// </summary>
private bool			selectflg = false;
private float                   slidepos=0;

private GameObject[]		btn;
private CommonGesture mGesture;

/// <summary>
/// stagenum becomes num, plus one if there is a prologue and one more if there is an epilogue and
/// GameGlobal.EDMovie is set. For example, num 5 with both gives 7. The btn array keeps its length
/// from Awake.
/// </summary>
public  void    SelectStage(int num){
	stagenum=num;
        if( prologue ){
                stagenum++;
        }
	if( epilogue && GameGlobal.EDMovie ){
		stagenum++;
	}
        if( btn!=null ){
                for( int cnt=0;cnt<btn.Length;cnt++ ){
                        btn[cnt].SetActive(false);
                }
        }
}
public  void    ActiveBtn(){
	if( btn==null ){
		return;
	}

	// Only the first stagenum slots are shown, and the scroll offset is reset to the top.
	for( int cnt=0;cnt<stagenum;cnt++ ){
		btn[cnt].SetActive(true);
	}
	if( mGesture!=null ){
		mGesture.MoveYPos=0;
		mGesture.gameObject.SetActive(true);
	}
}
public  void    LinkBtn(){
	if( btn==null ){
		return;
	}

	// Button cnt goes under the child "null(cnt+1)", at its local origin.
	for( int cnt=0;cnt<stagenum;cnt++ ){
		btn[cnt].transform.parent=GetNullObject(cnt);
		btn[cnt].transform.localPosition=Vector3.zero;
	}
	selectflg=true;
}
public	void	SetNull(GameObject n){
	mNullSet=n;
}
public	void	SetNullBase(GameObject n){
	mNullBase=n;
}
public  void    ScrollDisable(){
	selectflg=false;

	if( mGesture!=null ){
		mGesture.gameObject.SetActive(false);
	}
}
public  void    ScrollEnable(){
	selectflg=true;

	if( mGesture!=null ){
		mGesture.gameObject.SetActive(true);
		mGesture.Clr();
	}
}
/// <summary>
/// 1000 always means slot 0 and 1001 means slot stagenum-1. Other indices are stage numbers shifted
/// by one when a prologue holds slot 0, so idx 2 with a prologue selects btn[3].
/// </summary>
public	void	BtnSelect(int idx){
	if( idx==1000 ){
		btn[0].GetComponent<StageBtn>().SelectIn();
	}else if( idx==1001 ){
		btn[stagenum-1].GetComponent<StageBtn>().SelectIn();
	}else{
		if( prologue ){
		idx++;
		}
		btn[idx].GetComponent<StageBtn>().SelectIn();
	}
}
public	void	BtnSelOut(int idx){
	if( idx==1000 ){
		btn[0].GetComponent<StageBtn>().SelectOut();
	}else if( idx==1001 ){
		btn[stagenum-1].GetComponent<StageBtn>().SelectOut();
        }else{
		if( prologue ){
		idx++;
		}
		btn[idx].GetComponent<StageBtn>().SelectOut();
	}
}
/// <summary>
/// Skips the prologue slot and, when EDMovie is set, the last slot. The save index is
/// (mapno-1)*5+cnt, plus 1 when there is no prologue. So mapno 2 gives stage 6 at cnt 0 without a
/// prologue, and the same 6 at cnt 1 with one.
/// </summary>
public	void 	SetStarUpdate(){
	int start=0;
	int end=stagenum;
        if( prologue ){
		start=1;
	}
	if( epilogue && GameGlobal.EDMovie ){
		end=end-1;
	}
        for( int cnt=start;cnt<end;cnt++ ){
        	int stage=(mapno-1)*5+cnt;
		if( !prologue ){
		stage=stage+1;
		}
		int st=0;

		if( GameGlobal.GetResultStar1(stage) ){
			st=st+1;
		}
		if( GameGlobal.GetResultStar2(stage) ){
			st=st+1;
		}
		if( GameGlobal.GetResultStar3(stage) ){
			st=st+1;
		}

		// All three lit stars are cleared first, so a count that drops also removes icons.
		btn[cnt].GetComponent<StageBtn>().SetStar1(false);
		btn[cnt].GetComponent<StageBtn>().SetStar2(false);
		btn[cnt].GetComponent<StageBtn>().SetStar3(false);

		if( st>=1 ){
		btn[cnt].GetComponent<StageBtn>().SetStar1(true);
		}
		if( st>=2 ){
		btn[cnt].GetComponent<StageBtn>().SetStar2(true);
		}
		if( st>=3 ){
		btn[cnt].GetComponent<StageBtn>().SetStar3(true);
		}
	}
}
public	void	SelAnim(int stgidx){
	if( stgidx==1000 ){
		btn[0].GetComponent<StageBtn>().SelAnim();
	}else if( stgidx==1001 ){
		btn[stagenum-1].GetComponent<StageBtn>().SelAnim();
	}else{
		if( prologue ){
		stgidx++;
		}
		btn[stgidx].GetComponent<StageBtn>().SelAnim();
	}
}
public	bool	IsScroll(){
	if( mGesture!=null ){
		return mGesture.IsMov;
	}
	return false;
}

/// <summary>
/// stagenum counts the prologue and epilogue slots. With stagenum 7 and both flags set, slot 0 is
/// the prologue, slots 1 to 5 are stages 0 to 4, and slot 6 is the epilogue.
/// </summary>
void Awake () {
BtnUI	bui;
int cnt=0;
int stage=0;

	// With stagenum 0, btn stays null, and ActiveBtn, LinkBtn and Update then return at once.
	if( stagenum==0 ){
		return;
	}

	btn=new GameObject[stagenum];

	if( prologue ){
	btn[cnt] = Instantiate(btn_prefab) as GameObject;
	btn[cnt].transform.parent = this.transform;
	btn[cnt].SetActive(false);
	btn[cnt].name="PrologueBtn";
	StageBtn	sb;
	sb=btn[cnt].AddComponent<StageBtn>();

	bui = btn[cnt].AddComponent<BtnUI>();
	bui.BtnIndex = 1000;
	bui.Depth    = 2;
	sb.SetChapter(1000);
	cnt++;
	}
	if( epilogue ){
	// Shortened for the loop so it stops before the last slot, then restored after the epilogue
	// button is built.
	stagenum--;
	}
	while( cnt<stagenum ){
		int tcnt=stage+1;
        btn[cnt] = Instantiate(btn_prefab) as GameObject;
        btn[cnt].transform.parent = this.transform;
	btn[cnt].SetActive(false);
	btn[cnt].name="StageBtn"+tcnt;

	StageBtn	sb;
	sb=btn[cnt].AddComponent<StageBtn>();

	bui = btn[cnt].AddComponent<BtnUI>();
	// For mapno 2 and stage 3, BtnIndex is 23 and the chapter passed to StageBtn is 8.
	bui.BtnIndex = 10*mapno+stage;
	bui.Depth    = 2;
	sb.SetChapter((mapno-1)*5+stage);
	cnt++;
	stage++;
	}
	if( epilogue ){
	btn[cnt] = Instantiate(btn_prefab) as GameObject;
        btn[cnt].transform.parent = this.transform;
	btn[cnt].SetActive(false);
	btn[cnt].name="EpilogueBtn";

	StageBtn	sb;
	sb=btn[cnt].AddComponent<StageBtn>();

	bui = btn[cnt].AddComponent<BtnUI>();
	bui.BtnIndex = 1001;
	bui.Depth    = 2;
	sb.SetChapter(1001);
	stagenum++;
	}
	selectflg=false;
}
void Start () {
	if( stagenum==0 ){
		return;
	}

	slidepos=0;
	ypos=0.15f;

	// The CommonGesture must be on this same object. Its scroll range runs from 0 down to the
	// converted table value for stagenum.
	mGesture=this.gameObject.GetComponent<CommonGesture>();
	mGesture.SetTouchArea(-0.7f,0.7f,-0.5f,1f);
	if( !GameGlobal.AdPurchace ){
	mGesture.SetScrollY(0,UIMgr.UIPosCnvCenterDown(ScrollAreaAd[stagenum]));
	}else{
        mGesture.SetScrollY(0,UIMgr.UIPosCnvCenterDown(ScrollArea[stagenum]));
	}
	mGesture.MoveYPos=0f;
}
void Update () {
	if( btn==null ){
		return;
	}
        if( selectflg==false ){
                return;
        }
	if( mGesture==null ){
		return;
	}
	// Only y changes, and only while IsScroll is set; x and z keep their current values.
	Vector3 pos=mNullSet.transform.localPosition;
	mGesture.DeltaTim=Time.deltaTime;
	if( mGesture.IsScroll ){
		pos.y=ypos+mGesture.MoveYPos;
	}
	// Any gesture movement cancels a pending button press in StageSelUI, so a drag does not pick a
	// stage.
	if( mGesture.IsMov ){
		StageSelUI.BtnCancel();
	}
	mNullSet.transform.localPosition=pos;
}
/// <summary>
/// Sets each button's world y from StageSelUI.GetNullPos, then sets its local x to slidepos and its
/// local y to ypos.
/// </summary>
void SetPosition(){
Vector3 pos1=this.transform.localPosition;
        for( int cnt=0;cnt<stagenum;cnt++ ){
	Vector3 pos=btn[cnt].transform.position;
	pos.y=StageSelUI.GetNullPos(cnt);
	btn[cnt].transform.position=pos;

	pos=btn[cnt].transform.localPosition;
	pos.x=slidepos;
	pos.y=ypos;
	btn[cnt].transform.localPosition=pos;
        }
}
/// <summary>
/// Turns a 0-based slot into the 1-based child name, so slot 0 maps to "null1".
/// </summary>
Transform GetNullObject(int idx){
	idx=idx+1;
	return Util.FindChild(mNullSet.transform,"null"+idx);
}
}

/*
 * Drives the mode selection panel on the title screen. Awake instantiates the panel prefab hidden
 * under this object and finds its two buttons, and Start moves scene colliders onto them as touch
 * targets 11 and 12. The static In and Out go to the single instance: In plays the intro clip and
 * fills each button's two-digit counters, and Update moves from IN to SEL once the clip stops,
 * then polls the title screen's shared BtnUtil. A click records the game mode, starts the outro,
 * opens stage selection and closes options. When the outro stops, the panel is hidden and the
 * state returns to NONE.
 */
using UnityEngine;
			public class LevelSelUI : MonoBehaviour {
			public GameObject lvsel_prefab;
			/// <summary>
			/// Panel states are kept as ints in mState and compared by casting. Update and
			/// LateUpdate act only on IN, SEL and OUT.
			/// </summary>
			private enum EState {
			NONE,
			IN,
			SEL,
			SLIDE,
			OUT,
			}

			/// <summary>
			/// Set in Awake. The static In and Out use it without a null check, so they need Awake
			/// to have run first.
			/// </summary>
			public static LevelSelUI instance = null;
			private GameObject lvselui;
			private GameObject normal_btn;
			private GameObject hard_btn;
			private Camera UICam; // UIカメラ
			private BtnUtil mBtnUtil;
			/// <summary>
			/// Holds an EState value as an int. The value 0 is NONE, so Update does nothing until
			/// _In is called.
			/// </summary>
			private int mState;
			/// <summary>
			/// Digit sprite names indexed by the digit value 0 to 9, shared by SetStarNum and
			/// SetStarNum_Bumbo.
			/// </summary>
			string[] star_sprite={
			"Result_num0",
			"Result_num1",
			"Result_num2",
			"Result_num3",
			"Result_num4",
			"Result_num5",
			"Result_num6",
			"Result_num7",
			"Result_num8",
			"Result_num9",
			};

public static void In() {
instance._In();
}
public static void Out() {
instance._Out();
}
void Awake(){
instance = this.gameObject.GetComponent<LevelSelUI>();

// The panel sits at the local origin of this object and stays inactive until In is called.
lvselui = (GameObject)GameObject.Instantiate(lvsel_prefab);
lvselui.transform.parent = this.transform;
lvselui.transform.localPosition=Vector3.zero;
lvselui.SetActive(false);

normal_btn=Util.FindChild(lvselui.transform,"btn01").gameObject;
hard_btn=Util.FindChild(lvselui.transform,"btn02").gameObject;
}

void Start () {
UICam = CameraMgr.GetCameraGameObject(CameraMgr.eCamID.UI).GetComponent<Camera>(); 

Transform colli;
BtnUI bui;

// Each collider is reparented onto its button so touches land where the button is drawn. BtnIndex
// 11 and 12 are the values BtnTouch switches on.
colli=Util.FindChild(this.transform,"normal_colli");
colli.parent=normal_btn.transform;
colli.localPosition=Vector3.zero;
bui=colli.gameObject.AddComponent<BtnUI>();
bui.BtnIndex=11;
bui.Depth=1;

colli=Util.FindChild(this.transform,"hard_colli");
colli.parent=hard_btn.transform;
colli.localPosition=Vector3.zero;
bui=colli.gameObject.AddComponent<BtnUI>();
bui.BtnIndex=12;
bui.Depth=1;

mState = 0;
}

void Update () {
if( lvselui==null ){
return;
}
switch( mState ){
case (int)EState.IN:
// Touches are ignored until Title_ModeIN has finished playing.
if( lvselui.animation.isPlaying==false ){
mState=(int)EState.SEL;
}
break;
case (int)EState.SEL:
BtnTouch();
break;
case (int)EState.OUT:
// The panel is deactivated only after Title_ModeOUT stops, so the outro stays visible.
if( lvselui.animation.isPlaying==false ){
lvselui.SetActive(false);
mState = (int)EState.NONE;
}
break;
}

}
				
/// <summary>
/// Legacy animation is applied after Update, so the right-edge position conversion is reapplied
/// here on each frame while the IN or OUT clip moves the panel.
/// </summary>
void LateUpdate(){
switch ( mState ){
case (int)EState.IN:
UIMgr.UIPosCnvRight(lvselui.transform);
break;
case (int)EState.OUT:
UIMgr.UIPosCnvRight(lvselui.transform);
break;
}
}
                /// <summary>
                /// While a touch is pressed or held on a button, that button is highlighted.
                /// Otherwise the highlight is cleared on the button where the touch began, so
                /// dragging off a button unlights it.
                /// </summary>
                private void BtnTouch(){
			if( TitleUI.GetBtnUtil().TouchState()==BtnUtil.BTN_IN
				  || TitleUI.GetBtnUtil().TouchState()==BtnUtil.BTN_STC ){
				switch( TitleUI.GetBtnUtil().TouchIndex() ){
				case 11:
				BtnOn(normal_btn);
				break;
				case 12:
				BtnOn(hard_btn);
				break;
				}
			}else{
                                switch( TitleUI.GetBtnUtil().TouchFirst() ){
                                case 11:
                                        BtnOff(normal_btn);
                                        break;
                                case 12:
                                        BtnOff(hard_btn);
                                        break;
                                }
			}

			// The two cases differ only in GameGlobal.GameMode. _Out runs before StageSelUI.In,
			// and OptionUI.Out closes the options panel at the same time.
			if( TitleUI.GetBtnUtil().TouchState()==BtnUtil.BTN_CLICK ){
				switch( TitleUI.GetBtnUtil().TouchIndex() ){
				case 11:
					SoundMgr.ComSEPlay(SoundID.SE_ARROW_SEL);
                                        GameGlobal.GameMode=GameGlobal.NORMAL;
					TitleUI.Disable();
                                        _Out();
                                        StageSelUI.In(GameGlobal.StageSelPage);
                                        OptionUI.Out();
                                        break;
				case 12:
					SoundMgr.ComSEPlay(SoundID.SE_ARROW_SEL);
                                        GameGlobal.GameMode=GameGlobal.HARD;
                                        TitleUI.Disable();
                                        _Out();
                                        StageSelUI.In(GameGlobal.StageSelPage);
                                        OptionUI.Out();
                                        break;
				}
			}
                }

                private void _In(){
		lvselui.SetActive(true);
		// Resetting the clip time to 0 makes a repeated In replay the intro from its start.
		lvselui.animation["Title_ModeIN"].time = 0;
		lvselui.animation.Play("Title_ModeIN");
		SetStarNum(normal_btn,GameGlobal.GetAllStarNormal());
		SetStarNum(hard_btn,GameGlobal.GetAllStarHard());
		// Both buttons get the fixed value 75, which shows tens digit 7 and ones digit 5.
		SetStarNum_Bumbo(normal_btn,75);
		SetStarNum_Bumbo(hard_btn,75);
                mState = (int)EState.IN;
                }
                private void _Out(){
		// Calling Out while the panel is already leaving or hidden does nothing, so Title_ModeOUT
		// is not restarted.
		if( mState==(int)EState.OUT || mState==(int)EState.NONE ){
			return;
		}
		lvselui.animation["Title_ModeOUT"].time = 0;
		lvselui.animation.Play("Title_ModeOUT");
                mState = (int)EState.OUT;
                }
                /// <summary>
                /// A button is highlighted by activating its "btnOn" child, and BtnOff deactivates
                /// the same child.
                /// </summary>
                private void BtnOn(GameObject btn){
                        GameObject onbtn=Util.FindChild(btn.transform,"btnOn").gameObject;

                        onbtn.SetActive(true);
                }
                private void BtnOff(GameObject btn){
                        GameObject onbtn=Util.FindChild(btn.transform,"btnOn").gameObject;

                        onbtn.SetActive(false);
                }
		/// <summary>
		/// The number is split into two digits. For example, star 23 sets num1 to star_sprite[3]
		/// and shows num10 with star_sprite[2]. Star 7 hides num10, sets num1 to [7], and still
		/// sets the hidden tens sprite to [0].
		/// </summary>
		private void SetStarNum(GameObject btn,int star){
			GameObject num1=Util.FindChild(btn.transform,"no1_1").gameObject;
			GameObject num10=Util.FindChild(btn.transform,"no10_1").gameObject;

			if( star<10 ){
				num10.SetActive(false);
			}else{
				num10.SetActive(true);
			}

			num1.GetComponent<tk2dSprite>().SetSprite(star_sprite[star%10]);
			num10.GetComponent<tk2dSprite>().SetSprite(star_sprite[star/10]);
		}
		/// <summary>
		/// Uses the same digit layout as SetStarNum, on the button's second pair of digit children,
		/// "no1_2" and "no10_2".
		/// </summary>
		private void SetStarNum_Bumbo(GameObject btn,int star){
			GameObject num1=Util.FindChild(btn.transform,"no1_2").gameObject;
			GameObject num10=Util.FindChild(btn.transform,"no10_2").gameObject;

			if( star<10 ){
				num10.SetActive(false);
			}else{
				num10.SetActive(true);
			}

			num1.GetComponent<tk2dSprite>().SetSprite(star_sprite[star%10]);
			num10.GetComponent<tk2dSprite>().SetSprite(star_sprite[star/10]);
		}
}

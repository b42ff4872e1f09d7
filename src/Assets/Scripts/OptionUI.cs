/*
 * Controls the options panel, which has music and sound buttons and, when
 * CustomActivity.CheckUIActivityClass is true, a share button. Awake instantiates the prefab
 * hidden, hides both control sets "anim" and "anim2", and picks one as ctl_ui. Start places the
 * panel at the bottom-left, attaches scene colliders to the buttons as indices 4, 5 and 7 (7 only
 * for share), and shows the OFF marks from the saved settings. Static methods forward to the
 * single instance. _In plays OptionIN and Update moves IN to SEL when it stops, while Out hides
 * the panel on the next Update. mIsActEnd reports when either change has finished.
 */
using UnityEngine;
			public class OptionUI : MonoBehaviour {
			/// <summary>
			/// Panel states, kept as ints in mState.
			/// </summary>
			enum EState {
				NONE,
				IN,
				SEL,
				OUT,
			}
			public GameObject opt_prefab;

			public static OptionUI instance = null;
			private GameObject option_ui;
			private GameObject ctl_ui;
			private Camera UICam; // UIカメラ
			private BtnUtil mBtnUtil;

			private GameObject musicbtn;
			private GameObject music_off;
			private GameObject music_on;
			private GameObject soundbtn;
			private GameObject sound_off;
			private GameObject sound_on;
			  private GameObject sharebtn;
			  private GameObject sharebtn_on;
			private bool mIsActEnd;
			private int mState;

			/// <summary>
			/// In and Out do nothing when no instance exists. The other static accessors use
			/// instance directly.
			/// </summary>
			public static void In() {
                                if( OptionUI.instance!=null ){
                                OptionUI.instance._In();
                                }
			}
			public static void Out() {
                                if( OptionUI.instance!=null ){
				OptionUI.instance._Out();
                                }
			}
			/// <summary>
			/// False from a call to _In or _Out until Update finishes that change.
			/// </summary>
			public static bool IsActEnd() {
				return instance.mIsActEnd;
			}
			public static void SelectBtn(int idx){
				instance._SelectBtn(idx);
			}
			public static void SelectOut(int idx){
				instance._SelectOut(idx);
			}
			public static void SetMusicCheck(bool flg){
				instance.SetCheck(instance.music_off,flg);
			}
			public static void SetSoundCheck(bool flg){
				instance.SetCheck(instance.sound_off,flg);
			}
			/// <summary>
			/// True only while the panel is entering or waiting for input.
			/// </summary>
			public static bool IsExistence(){
				bool ret=false;
				if( instance.mState==(int)EState.IN || instance.mState==(int)EState.SEL ){
					ret=true;
				}
				return ret;
			}

void Awake(){
instance = this.gameObject.GetComponent<OptionUI>();

option_ui = (GameObject)GameObject.Instantiate(opt_prefab);
option_ui.SetActive(false);

Util.FindChild(option_ui.transform,"anim").gameObject.SetActive(false);
Util.FindChild(option_ui.transform,"anim2").gameObject.SetActive(false);

// Only the chosen set is shown later by _In. The share button is looked up only when the "anim"
// set is used.
if( CustomActivity.CheckUIActivityClass() ){
ctl_ui=Util.FindChild(option_ui.transform,"anim").gameObject;
}else{
ctl_ui=Util.FindChild(option_ui.transform,"anim2").gameObject;
}
}
void Start () {
UICam = CameraMgr.GetCameraGameObject(CameraMgr.eCamID.UI).GetComponent<Camera>(); 

// Anchors the panel to the left and bottom edges of the UI.
UIMgr.UIPosCnvLeft(option_ui.transform);
UIMgr.UIPosCnvBottom(option_ui.transform);

musicbtn=Util.FindChild(ctl_ui.transform,"btn_music").gameObject;
Transform colli;
BtnUI bui;
colli=Util.FindChild(this.transform,"music_colli");
colli.parent=musicbtn.transform;
colli.localPosition=Vector3.zero;
bui=colli.gameObject.AddComponent<BtnUI>();
bui.BtnIndex=4;
bui.Depth=1;

music_off=Util.FindChild(ctl_ui.transform,"btn_musicOFF").gameObject;
music_on=Util.FindChild(ctl_ui.transform,"btn_musicON").gameObject;

soundbtn=Util.FindChild(ctl_ui.transform,"btn_sound").gameObject;
colli=Util.FindChild(this.transform,"sound_colli");
colli.parent=soundbtn.transform;
colli.localPosition=Vector3.zero;
bui=colli.gameObject.AddComponent<BtnUI>();
bui.BtnIndex=5;
bui.Depth=1;

sound_off=Util.FindChild(ctl_ui.transform,"btn_soundOFF").gameObject;
sound_on=Util.FindChild(ctl_ui.transform,"btn_soundON").gameObject;

if( CustomActivity.CheckUIActivityClass() ){
sharebtn=Util.FindChild(ctl_ui.transform,"btn_share").gameObject;
colli=Util.FindChild(this.transform,"share_colli");
colli.parent=sharebtn.transform;
colli.localPosition=Vector3.zero;
bui=colli.gameObject.AddComponent<BtnUI>();
bui.BtnIndex=7;
bui.Depth=1;
// The share OFF mark is always hidden, and only its ON highlight is toggled.
Util.FindChild(ctl_ui.transform,"btn_shareOFF").gameObject.SetActive(false);
sharebtn_on=Util.FindChild(ctl_ui.transform,"btn_shareON").gameObject;

}

// Shows each OFF mark from the saved music and sound settings.
SetCheck(music_off,GameGlobal.MusicPlay);
SetCheck(sound_off,GameGlobal.SoundPlay);

mState = (int)EState.NONE;
}

void Update () {
if( option_ui==null ){
return;
}

switch( mState ){
case (int)EState.IN:
// Input is accepted once OptionIN has stopped, and mIsActEnd signals that the entry has finished.
if( option_ui.animation.isPlaying==false ){
mIsActEnd=true;
mState=(int)EState.SEL;
}
break;
case (int)EState.OUT:
// OUT has no closing animation: both objects are hidden in the first Update after _Out.
option_ui.SetActive(false);
ctl_ui.SetActive(false);
mIsActEnd=true;
mState = (int)EState.NONE;
break;
}

}
			   /// <summary>
			   /// idx is the BtnIndex set in Start. Highlights are shown by activating the ON
			   /// child, and _SelectOut deactivates it.
			   /// </summary>
			   void _SelectBtn(int idx){
                                switch( idx ){
                                case 4:
                                                music_on.SetActive(true);
                                                break;
                                        case 5:
                                                sound_on.SetActive(true);
                                                break;
					case 7:
							sharebtn_on.SetActive(true);
							break;
                                        }
				}
			   void _SelectOut(int idx){
                                switch( idx ){
                                case 4:
                                        music_on.SetActive(false);
                                        break;
                                case 5:
                                        sound_on.SetActive(false);
                                        break;
					case 7:
							sharebtn_on.SetActive(false);
							break;
                                        }
				}
			   /// <summary>
			   /// The logic is inverted: true hides the OFF mark. For example, GameGlobal.MusicPlay
			   /// true leaves btn_musicOFF inactive.
			   /// </summary>
			   void SetCheck(GameObject chkbox,bool flg){
				if( flg==true ){
					chkbox.SetActive(false);
				}else{
					chkbox.SetActive(true);
				}
			}
                        void _In (){
				mIsActEnd=false;
                                option_ui.SetActive(true);
                                ctl_ui.SetActive(true);
                                option_ui.animation.Play("OptionIN");

			mState = (int)EState.IN;
                        }
                        void _Out (){
                                // Out takes effect only while the panel is entering or shown, so
                                // repeated calls and calls while hidden do nothing.
                                if( mState==(int)EState.IN || mState==(int)EState.SEL ){
					mIsActEnd=false;
                                        mState = (int)EState.OUT;
                                }
                        }
}

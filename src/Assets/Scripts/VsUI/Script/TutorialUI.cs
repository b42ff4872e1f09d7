/*
 * Static front for the tutorial prompt and pointer arrow used by Tutorial. Start instantiates the
 * panel, the layout object and the arrow under a wrapper, all hidden. On picks the sprite and
 * layout anchor for the type and plays the in-animation, and Out plays the out-animation, after
 * which the layout is hidden. Both panel animations and the looping arrow clip are driven by hand
 * each frame: the time is set from SubTime's NO_PAUSE delta and Sample is called. Every entry
 * point goes through the instance set in Awake.
 */
using UnityEngine;

public class TutorialUI : MonoBehaviour 
{
	public static TutorialUI	instance;

	public GameObject			tutorial_prefab;
	public GameObject			tutorial_haichi;
	public GameObject			tutorial_arrow;

	private GameObject			tuto_ui;
	private GameObject			tuto_haichi;
	private GameObject			tuto_arwrap;
	private GameObject			tuto_arui;
	private GameObject			tuto_tex;

	private Camera				UICam;
	
	/// <summary>
	/// Both arrays are indexed by type: 0 JUMP, 1 WJUMP, 2 ATTACK, 3 SKILL. Any other type throws
	/// IndexOutOfRangeException in _On, and the attach entry names the layout child the panel is
	/// placed under.
	/// </summary>
	private	string[]			tex_sprite = new string[]{"Tutorial01","Tutorial02","Tutorial03","Tutorial04"};
	private string[]			attach = new string[]{"right", "right", "center", "center"};
	
	public static int			JUMP = 0;
	public static int			WJUMP = 1;
	public static int			ATTACK = 2;
	public static int			SKILL = 3;

	private int					mType;
	private int					mState;
	
	private float				mAnimTim;
	private float				mArrowAnim;

	public static void On(int type)
	{
		instance._On(type);
	}

	public static void Out()
	{
		instance._Out();
	}
	
	public static void ArrowEnable(Vector3 pos)
	{
		instance._ArrowEnable(pos);
	}
	
	public static void ArrowDisable()
	{
		instance._ArrowDisable();
	}

	void Awake()
	{
		instance = gameObject.GetComponent<TutorialUI>();
	}
	
	// Use this for initialization
	void Start()
	{
		// Without the prefab nothing is built; ArrowAnim's null check then keeps Update inert,
		// while On and Out would reach null fields.
		if ( tutorial_prefab == null ) return;
		
		UICam = CameraMgr.GetCameraGameObject(CameraMgr.eCamID.UI).GetComponent<Camera>();
		
		tuto_ui = Instantiate(tutorial_prefab) as GameObject;
		tuto_ui.SetActive(false);
		tuto_ui.transform.parent = transform;

		tuto_haichi = Instantiate(tutorial_haichi) as GameObject;
		tuto_haichi.SetActive(false);
		tuto_haichi.transform.parent = transform;

		tuto_tex = Util.FindChild(tuto_ui.transform,"tex").gameObject;

		// ArrowEnable moves this wrapper, and the arrow itself stays at zero local offset under
		// it.
		tuto_arwrap = new GameObject();
		tuto_arwrap.name = "tuto_arwrap";
		tuto_arwrap.transform.parent = transform;
		tuto_arwrap.transform.localPosition = Vector3.zero;
		
		tuto_arui = Instantiate(tutorial_arrow) as GameObject;
		tuto_arui.SetActive(false);
		tuto_arui.transform.parent = tuto_arwrap.transform;
		tuto_arui.transform.localPosition = Vector3.zero;

		mState = 0;
	}
	
	// Update is called once per frame
	void Update()
	{
		// State 1 plays the in-animation to its end and then idles in 2. State 5 plays the
		// out-animation and then hides the layout, which also hides the panel parented under it.
		// The arrow loop runs in every state.
		switch ( mState )
		{
		case 1:
			if ( InAnim() ) mState++;
			break;
		case 5:
			if ( OutAnim() ) {
				tuto_haichi.SetActive(false);
				mState = 0;
			}
			break;
		}
		ArrowAnim();
	}
	
	void _On(int type)
	{
		tuto_haichi.SetActive(true);
		tuto_ui.SetActive(true);
		
		mType = type;
		tuto_tex.GetComponent<tk2dSprite>().SetSprite(tex_sprite[type]);
		// Reparenting under the anchor child and zeroing the local position snaps the panel to
		// that anchor; for example, type 2 uses "center".
		tuto_ui.transform.parent = Util.FindChild(tuto_haichi.transform,attach[type]);
		tuto_ui.transform.localPosition = Vector3.zero;
		tuto_ui.animation.Play("TutorialIN");
		mAnimTim = 0;
		mState = 1;
	}
	
	void _Out()
	{
		tuto_ui.animation.Play("TutorialOUT");
		mAnimTim = 0;
		mState = 5;
	}

	bool InAnim()
	{
		bool ret = false;
		mAnimTim += SubTime.deltaTime(SubTime.NO_PAUSE);
		// Clamps to the clip length so the last frame holds, and returns true from the frame the
		// length is reached.
		if ( mAnimTim >= tuto_ui.animation["TutorialIN"].length ) {
			mAnimTim = tuto_ui.animation["TutorialIN"].length;
			ret = true;
		}
		tuto_ui.animation["TutorialIN"].time = mAnimTim;
		tuto_ui.animation.Sample();

		return ret;
	}
	
	bool OutAnim()
	{
		bool ret = false;
		mAnimTim += SubTime.deltaTime(SubTime.NO_PAUSE);
		if ( mAnimTim >= tuto_ui.animation["TutorialOUT"].length ) {
			mAnimTim = tuto_ui.animation["TutorialOUT"].length;
			ret = true;
		}
		tuto_ui.animation["TutorialOUT"].time = mAnimTim;
		tuto_ui.animation.Sample();

		return ret;
	}
	
	private void	_ArrowEnable(Vector3 pos)
	{
		mArrowAnim = 0;
		tuto_arui.SetActive(true);
		tuto_arwrap.transform.localPosition = pos;
	}
	
	private void	_ArrowDisable()
	{
		tuto_arui.SetActive(false);
	}
	
	private void	ArrowAnim()
	{
		if ( tuto_arui == null ) return;
		
		mArrowAnim += SubTime.deltaTime(SubTime.NO_PAUSE);
		// Wraps to 0 at the clip length so the arrow loops; it keeps counting while hidden, and
		// ArrowEnable restarts it from 0.
		if ( mArrowAnim >= tuto_arui.animation["Tutorial_Arrow"].length ) {
			mArrowAnim = 0;
		}
		tuto_arui.animation["Tutorial_Arrow"].time = mArrowAnim;
		tuto_arui.animation.Sample();
	}
}

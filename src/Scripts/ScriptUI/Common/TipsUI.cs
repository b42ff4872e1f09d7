/*
 * Keeps one persistent window that shows a tip text with a looping animation until it is closed.
 * The first instance survives scene loads, and later copies destroy themselves. Callers use the
 * static In(text) and Close(), which only set the text and a state; Update acts on that state next
 * frame. IN starts "WindowLoop", LOOP scrubs that clip by hand with SubTime's no-pause delta, and
 * OUT hides the window.
 */
using UnityEngine;

public class TipsUI : MonoBehaviour {

	public GameObject tips_prefab;

	private GameObject tips_ui;
	private GameObject loading;

	private Camera UICam;

	GameObject text_area;

	private static TipsUI instance = null;

	private float mAnimTim;
	private int mState;

	public static void In(string text) {
		instance._In(text);
	}

	public static void Close() {
		instance._Close();
	}

	/// <summary>
	/// Only the first TipsUI becomes instance; any later one destroys its whole GameObject, so the
	/// static calls reach the first one.
	/// </summary>
	void Awake() {
		if(instance==null) {
			instance = gameObject.GetComponent<TipsUI>();
			DontDestroyOnLoad(gameObject);
		}
		else {
			Destroy(gameObject);
		}
	}

	// Use this for initialization
	void Start () {
		// With no prefab assigned, tips_ui, text_area and loading stay unset and nothing is built.
		if(tips_prefab==null) {
			return;
		}
		tips_ui = Instantiate(tips_prefab) as GameObject;
		tips_ui.SetActive(false);
		tips_ui.transform.parent = transform;
		tips_ui.transform.localPosition = new Vector3(0.0f, 0.0f, -16.5f);
		text_area = Util.FindChild(tips_ui.transform, "text").gameObject;
		loading = Util.FindChild(tips_ui.transform, "loading").gameObject;
		UIMgr.UIPosCnvRight(loading.transform);
		UIMgr.UIPosCnvBottom(loading.transform);
	}
	
	// Update is called once per frame
	void Update () {
		switch(mState) {
		case (int)ETipsState.NONE:
			break;
		case (int)ETipsState.IN:
			tips_ui.animation.Play("WindowLoop");
			mAnimTim = 0.0f;
			mState = (int)ETipsState.LOOP;
			break;
		case (int)ETipsState.LOOP:
			LoopAnim();
			break;
		case (int)ETipsState.OUT:
			tips_ui.SetActive(false);
			mState = (int)ETipsState.NONE;
			break;
		}
	}

	bool InAnim() {
		bool ret=false;
		// Advances the clip time with SubTime's NO_PAUSE delta, clamps it at the clip length and
		// samples that pose; returns true once the end is reached.
		mAnimTim += SubTime.deltaTime(SubTime.NO_PAUSE);
		if(mAnimTim >= tips_ui.animation["WindowIN"].length) {
			mAnimTim = tips_ui.animation["WindowIN"].length;
			ret = true;
		}
		tips_ui.animation["WindowIN"].time = mAnimTim;
		tips_ui.animation.Sample();
		return ret;
	}

	bool OutAnim() {
		bool ret=false;
		mAnimTim += SubTime.deltaTime(SubTime.NO_PAUSE);
		if(mAnimTim >= tips_ui.animation["WindowOUT"].length) {
			mAnimTim = tips_ui.animation["WindowOUT"].length;
			ret = true;
		}
		tips_ui.animation["WindowOUT"].time = mAnimTim;
		tips_ui.animation.Sample();
		return ret;
	}

	/// <summary>
	/// Drives the clip time manually: once it passes the length it wraps to exactly 0, so a 2 s
	/// clip reaching 2.01 restarts at 0 rather than 0.01.
	/// </summary>
	void LoopAnim() {
		mAnimTim += SubTime.deltaTime(SubTime.NO_PAUSE);
		if(mAnimTim >= tips_ui.animation["WindowLoop"].length) {
			mAnimTim = 0.0f;
		}
		tips_ui.animation["WindowLoop"].time = mAnimTim;
		tips_ui.animation.Sample();
	}

	/// <summary>
	/// Shows the window and sets the text with its full length; the animation starts on the next
	/// Update through the IN state.
	/// </summary>
	private void _In(string text) {
		tips_ui.SetActive(true);
		UIMgr.SetText(text_area, text, text.Length);
		mState = (int)ETipsState.IN;
	}

	/// <summary>
	/// Only marks the state; Update hides the window on its next pass without playing an out clip.
	/// </summary>
	private void _Close() {
		mState = (int)ETipsState.OUT;
	}

	enum ETipsState {
		NONE,
		IN,
		LOOP,
		OUT,
	};
}

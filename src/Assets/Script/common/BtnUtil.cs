/*
 * Turns mouse-button-0 input into button states. It raycasts through a UI camera onto layer 10 and
 * accepts only BtnUI objects whose Depth matches the one given at construction. Update must be
 * called once per frame: it follows a press through down, hold and drag to release, and the caller
 * then reads TouchState, TouchIndex and TouchFirst. A click shows as state 5 for exactly one
 * Update, and the index is kept only if the release lands on the pressed button. A normalised
 * screen rectangle can restrict presses for a chosen range of button indices.
 */
using UnityEngine;

public class BtnUtil {
	/// <summary>
	/// The other states, 0 NONE, 1 DOWN and 3 ANYDRAG, appear only as literals in Update.
	/// </summary>
	public const int BTN_IN    = 2;	// ON
	public const int BTN_STC   = 4;	// ON2
	public const int BTN_CLICK = 5;	// TOUCH

	private Camera UICam;
	
	private int mTouchIdx;
	private int mFirstTouch;
	private bool enabled;
	private int mTouchState;
	private int mDepth;
	
	public Vector2 ScreenRate = new Vector2(1.0f,1.0f);
	public Rect TouchArea {
		get ;
		set ;
	}
	
	private int m_TouchAreaStIdx;
	private int m_TouchAreaEdIdx;
	
	public BtnUtil( Camera cam , int depth ){
		UICam = cam;
		enabled = true;
		mTouchIdx = -1;
		mFirstTouch = -1;
		mTouchState = 0;	// NONE
		mDepth = depth;

		// The default area spans -1..1 on both axes, which is the whole screen when ScreenRate is
		// 1. The -9999 range leaves every index above -9999 unrestricted until TouchAreaIndex is
		// called.
		SetTouchArea(-1.0f, 1.0f, -1.0f, 1.0f);
		
		m_TouchAreaStIdx = -9999;
		m_TouchAreaEdIdx = -9999;
	}
	
	//---------------------------------------
	// カメラを変更する
	//---------------------------------------
	public void SetUICamera( Camera cam ){
		UICam = cam;
	}
	//---------------------------------------
	// タッチエリアを指定
	//---------------------------------------
	public void SetTouchArea( float left , float right , float top , float bottom ){
		TouchArea = new Rect(left, top, right - left, bottom - top);
	}

	public void TouchAreaIndex( int st , int ed ){
		m_TouchAreaStIdx = st;
		m_TouchAreaEdIdx = ed;
	}
	//---------------------------------------
	// コリジョンのチェック
	//---------------------------------------
	public void Update(){
		// Clears the previous frame's click, so state 5 lasts only one Update.
		if( mTouchState == 5 ){	// TOUCH
			mTouchState = 0;	// NONE
		}
		if( Input.GetMouseButtonDown(0) ){
			Ray ray = this.UICam.ScreenPointToRay( Input.mousePosition );
			RaycastHit hit;

			int layer_mask = 1 << 10;
			if( Physics.Raycast( ray , out hit , Mathf.Infinity , layer_mask ) ){
				BtnUI tBtn = hit.transform.GetComponent<BtnUI>();
				if(( tBtn != null )&&( tBtn.Depth == mDepth )){
					// A press outside the touch area leaves the state and the index as they were.
					if( IsTouchArea( GetScreenNorm(Input.mousePosition) , tBtn.BtnIndex ) == false ){
						return;
					}
					mFirstTouch = mTouchIdx = tBtn.BtnIndex;
					mTouchState = 1;	// DOWN
				}else{
					mTouchIdx = -1;
				}
			}else{
				mTouchIdx = -1;
			}
		}else if( ( mTouchIdx >= 0 )&&( Input.GetMouseButton(0) ) ){
			Ray ray = this.UICam.ScreenPointToRay( Input.mousePosition );
			RaycastHit hit;			
			int layer_mask = 1 << 10;
			if( Physics.Raycast( ray , out hit , Mathf.Infinity , layer_mask ) ){
				BtnUI tBtn = hit.transform.GetComponent<BtnUI>();
				if(( tBtn != null )&&( tBtn.Depth == mDepth )){
					if( mTouchIdx == tBtn.BtnIndex ){
						// Coming back onto the pressed button after dragging off gives 4 instead
						// of 2 for that frame.
						if( mTouchState == 3 ){	// ANYDRAG
							mTouchState = 4;	// ON2
						}else{
							mTouchState = 2;	// ON
						}
					}else{
						mTouchState = 3;	// ANYDRAG
					}
				}else{
					mTouchState = 3;	// ANYDRAG
				}
			}else{
				mTouchState = 3;	// ANYDRAG
			}
		}
		// When down and up fall on the same frame, this runs in the same Update as the press. The
		// index is cleared first and restored only if the release is over the same button from
		// state DOWN, ON or ON2. So state 5 with index -1 means the click was abandoned.
		if(( mTouchIdx >= 0 )&&( Input.GetMouseButtonUp(0) )){
			int tmpTouchIdx = mTouchIdx;
			mTouchIdx = -1;
			Ray ray = this.UICam.ScreenPointToRay( Input.mousePosition );
			RaycastHit hit;
			int layer_mask = 1 << 10;
			if( Physics.Raycast( ray , out hit , Mathf.Infinity , layer_mask ) ){
				BtnUI tBtn = hit.transform.GetComponent<BtnUI>();
				if(( tBtn != null )&&( tmpTouchIdx == tBtn.BtnIndex )&&( tBtn.Depth == mDepth )){
					if(( mTouchState == 1 )||( mTouchState == 2 )||( mTouchState == 4 )){	// DOWN / ON / ON2
						mTouchIdx = tBtn.BtnIndex;
					}
				}
			}
			mTouchState = 5;	// TOUCH
		}
	}
	public int TouchState(){
		return mTouchState;
	}
	public int TouchIndex(){
		return mTouchIdx;
	}
	/// <summary>
	/// Neither a release nor Cancel clears this, so it still names the last accepted press
	/// afterwards.
	/// </summary>
	public int TouchFirst(){
		return mFirstTouch;
	}
	//---------------------------------------
	// 入力中キャンセル
	//---------------------------------------
	public void Cancel(){
		mTouchIdx = -1;
		mTouchState = 0;	// NONE
	}
	
	private Vector2 GetScreenNorm( Vector3 inputpos )
	{
		Vector2 result;
		Vector2 resultV = new Vector2( 0.0f , 0.0f );
		// Maps pixels to the range -1..1 from the screen centre, with y pointing up, then scales
		// by ScreenRate. For example, on a 1136×640 screen, (852, 480) gives (0.5, 0.5).
		resultV.x = inputpos.x - Screen.width/2;
		resultV.y = inputpos.y - Screen.height/2;
		Vector2 convRate = new Vector2( Screen.width/2 , Screen.height/2);
		result = new Vector2( resultV.x/convRate.x , resultV.y/convRate.y );
		result.x *= ScreenRate.x;
		result.y *= ScreenRate.y;
		return result;
	}
	
	private bool IsTouchArea( Vector2 pos , int index )
	{
		bool ret = false;
		// Indices outside [st, ed] skip the area test.
		if( m_TouchAreaStIdx > index ){
			return true;
		}
		if( m_TouchAreaEdIdx < index ){
			return true;
		}
		// y is flipped so that the top of the screen is negative, matching SetTouchArea's
		// top/bottom order. For example, SetTouchArea(-1, 1, -1, 0) accepts only the upper half of
		// the screen.
		pos.y = -pos.y;
		if(( TouchArea.xMin <= pos.x )
		 &&( TouchArea.xMax >= pos.x )
		 &&( TouchArea.yMin <= pos.y )
		 &&( TouchArea.yMax >= pos.y ) )
		{
			ret = true;
		}
		return ret;
	}
}

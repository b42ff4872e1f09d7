/*
 * Flashes this object's material on damage. On fades the alpha up at 4 per second and then down at
 * 2 per second, and calls TimeCtl.SetTimeScale(0.3, DMGLV). The scale is popped once one second
 * has been counted during the fade-down. Update does nothing while GameGlobal.PauseFlg is set.
 */
using UnityEngine;

public class DamageFlash : MonoBehaviour {

	public static DamageFlash instance;
	private Material m_mat;
	private int	mState;
	private float mTim;
	private float mAlpha;
	
	//最初のオブジェのスケール
	private Vector3 mDefScale = new Vector3( 0.365f ,1.0f , 0.2f );
	
	//基準の解像度
	private Vector2 mBaseScreen = new Vector2( 1136.0f , 640.0f );
	
	public static void On()
	{
		instance.mState = 1;
		instance.mAlpha = 0.0f;
		instance.mTim = 0.0f;
		
		TimeCtl.SetTimeScale( 0.3f , TimeCtl.DMGLV );
	}
	
	private void Awake()
	{
		// Each Awake replaces instance. Reading renderer.material gives this renderer its own
		// material copy, so the alpha changes affect only this object.
		instance = this.gameObject.GetComponent<DamageFlash>();
		MeshRenderer tRenderer = this.gameObject.GetComponent<MeshRenderer>();
		m_mat = tRenderer.material;
		Color col = m_mat.color;
		col.a = 0.0f;
		m_mat.color = col;
	}
	
	// Use this for initialization
	void Start () {
		// Only the z scale follows the UI camera's orthographicSize. For example, a size of 3.2
		// gives z = 0.2 × 3.2 = 0.64, while x stays 0.365 and y stays 1.
		Vector3 calcScale = new Vector3( mDefScale.x , mDefScale.y , mDefScale.z );
		float distanceBase = mDefScale.x;
		float distanceBound = mDefScale.z;
		
		//UIカメラの倍率から、大きさを算出
		Camera cam = CameraMgr.GetCameraGameObject( CameraMgr.eCamID.UI ).GetComponent<Camera>();
		if( cam != null ){
			//Camera.orthographicSizeは、縦方向の倍率。
			distanceBound *= cam.orthographicSize;
		}
		
		calcScale.x = distanceBase;
		calcScale.z = distanceBound;
		this.transform.localScale = calcScale;
	}
	
	// Update is called once per frame
	void Update () {
		if( GameGlobal.PauseFlg ){
			return;
		}
		switch( mState ){
		case 0:
			break;
		case 1:
			// Starting from 0, alpha reaches 1 after about 0.25 s of SubTime's DEFAULT delta.
			mAlpha += 4.0f * SubTime.deltaTime( SubTime.DEFAULT );
			if( mAlpha >= 1.0f )
			{
				mAlpha = 1.0f;
				mState++;
			}
			Color col = m_mat.color;
			col.a = mAlpha;
			m_mat.color = col;
			
			break;
		case 2:
			mAlpha -= 2.0f * SubTime.deltaTime( SubTime.DEFAULT );
			if( mAlpha <= 0.0f ){
				mAlpha = 0.0f;
			}
			Color col2 = m_mat.color;
			col2.a = mAlpha;

			m_mat.color = col2;			
			
			// mTim advances only here, so the time-scale change lasts for the fade-in time plus
			// one counted second.
			if( TimCount() == true )
			{
				TimeCtl.PopTimeScale( TimeCtl.DMGLV );
				mState = 0;
			}
			break;
		}
	}
	
	private bool TimCount()
	{
		bool end_flg = false;
		mTim += SubTime.deltaTime( SubTime.DEFAULT );
		if( mTim >= 1.0f ){
			end_flg = true;
		}
		return end_flg;
	}
}

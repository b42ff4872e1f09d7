/*
 * A feather shot spawned by Suzaku. Start gives it a 1-unit trigger tagged "pldmg" on layer 13.
 * State 0 steers toward the player and shows a lock-on marker after 0.4 s. Damage (player shot,
 * skill or boss death) or Dead hides it, removes the marker and sets state 1, which destroys the
 * object 0.3 s later.
 */
using UnityEngine;

public class SuzakuHane : MonoBehaviour {
	
	private bool				m_HitFlg;
	private Suzaku				m_Suzaku;
	private GameObject			mMarker;
	private float				m_mktim ;
	private float				m_BaseSpd;
	private float				m_pldiff;
	
	private int		mState;								//状態管理　
	private float	mTim;								//タイマー処理

	void Update () {
		Vector3 rot = transform.localEulerAngles;
		
		SkillCheck();									//必殺技確認
		
		//親のボスが死んだならこいつも消去
		if( m_Suzaku != null && m_Suzaku.IsDead() ) {
			Damage();
			m_Suzaku = null;
		}
		
		
		switch(mState) {
		case 0:
			// Aims 1 unit above the player's position each frame, then moves forward m_BaseSpd
			// units/s while sinking 0.5 units/s. At speed 7 that is 7 units forward per second.
			if( m_HitFlg == false && gameObject.layer == 13 )
			{
				Vector3 PlayerPos = PlayerMgr.GetPlayer().transform.position;
				PlayerPos.y = PlayerPos.y + 1;
				transform.LookAt(PlayerPos);
				transform.Translate(0,-0.5f * Time.deltaTime ,m_BaseSpd * Time.deltaTime );
			}
			else
			{
				// Reached once the layer is not 13 while unhit; Dead runs only if a collider is
				// still attached.
				Collider collider = gameObject.GetComponent<Collider>();
				if( collider != null )
				{
					Dead();
				}
			}
			//ビルボード
			if( mMarker != null ) {
				CameraMgr.BillBoard( mMarker.transform );
			}
			//ロックオンマーカー生成タイミング
			m_mktim += Time.deltaTime;
			// m_mktim was zeroed in SetMarkerObject, so the marker appears 0.4 s after being
			// attached.
			if( m_mktim >= 0.4f &&  mMarker != null ) {
				mMarker.SetActive( true );
			}
			break;
		
		case 1:
			mTim  += Time.deltaTime;
			if( mTim >= 0.3f ) {	
				UnityEngine.Object.Destroy( gameObject );
			}
			break;
		}
	}
	
	public void SuzakuClass( Suzaku c ) {
		m_Suzaku = c;
	}
	
	/// <summary>
	/// Attaches the marker at this feather's center at double scale on layer 0, hidden until the
	/// timer in Update shows it.
	/// </summary>
	public void SetMarkerObject( GameObject m ) {
		m_mktim 	= 0f;
		mMarker 	= m;
		mMarker.transform.parent = transform;
		mMarker.transform.localPosition = Vector3.zero;
		mMarker.transform.localScale = new Vector3(2.0f,2.0f,2.0f);
		mMarker.layer = 0;
		mMarker.SetActive( false );
	}
	
	public void SetBaseSpd( float spd ) {
		m_BaseSpd = spd;
	}
	
	void Start () {
		m_HitFlg	= false;
		Vector3 obj = transform.position;			//マスターオブジェクトの座標を得る
		Vector3 ply = PlayerMgr.GetPlayer().transform.position;			//プレーヤーの座標を得る
		
		SphereCollider col;							//当たり判定を付ける
		col = gameObject.AddComponent<SphereCollider>();
		
		if( col != null ) {
			col.radius = 1.0f;
			col.isTrigger = true;
		}
		gameObject.tag = "pldmg";
		gameObject.layer = 13;
		mState = 0;
	}
	
	void SkillCheck() {
		// m_HitFlg stops a skill that stays active from damaging the same feather every frame.
		if( PlayerMgr.IsSkillDmg() && !m_HitFlg ) {
			Damage();
		}
	}
	
	void OnTriggerEnter( Collider collider ) {
		
		if( collider.gameObject.tag.CompareTo( "ya" ) == 0 ) {			//退魔針にダメージをくらった
			Sonic ya;
			ya = collider.gameObject.GetComponent<Sonic>();
			if( ya != null ) {
				// Only a shot whose target is this feather counts; its target is cleared before
				// the feather is damaged.
				if( ya.GetTraget() == gameObject ) {
					collider.gameObject.GetComponent<Sonic>().SetTarget(null);
					Damage();
				}
			}
		}
	}
	
	/// <summary>
	/// Sets m_HitFlg and state 1, so later skill checks are skipped and the object is destroyed 0.3
	/// s later.
	/// </summary>
	public void Damage() {
		
		EffectMgr.PlayOneShot( EffectMgr.COMMON, EffectMgr.HITMARK_EFF, gameObject, 0.2f );
		
		BossSound.SEPlay( SoundID.SUZAKU_HANEDOWN );				//へちゃん
		Ya.TargetDelete( gameObject );								//ロックオンがある場合は先にノーターゲット状態にする
		gameObject.tag = "Untagged";
		Collider col;												//当たり判定除去
		col = gameObject.GetComponent<Collider>();
		if( col != null ) {
			col.isTrigger = false;									//判定無効化
			col.enabled = false;
		}

		gameObject.renderer.enabled = false;
		//マーカーも消去
		UnityEngine.Object.Destroy( mMarker );
		mMarker = null;
		
		m_HitFlg = true;
		mTim = 0f;
		mState = 1;
	}
	
	/// <summary>
	/// Like Damage, but with the death effect and the particle emitter stopped; the burn sound
	/// plays only while the player is alive.
	/// </summary>
	void Dead() {
		Collider col = gameObject.GetComponent<Collider>();			//当たり判定除去

		EffectMgr.PlayOneShot( EffectMgr.COMMON, EffectMgr.DEAD_EFF, gameObject, 0.3f );
		if( !PlayerMgr.IsDead() ) {										//プレーヤーがやられてるならダメージＳＥはなし
			BossSound.SEPlay( SoundID.SUZAKU_FIREDMG );					//炎で焼かれるＳＥｗ
		}
		gameObject.tag = "Untagged";
		if( col != null ) {
			col.isTrigger = false;									//判定無効化
			col.enabled = false;
		}
		gameObject.GetComponentInChildren<ParticleEmitter>().emit = false;	//炎をとめる

		gameObject.renderer.enabled = false;
		
		//マーカーも消去
		UnityEngine.Object.Destroy( mMarker );
		mMarker = null;
		
		m_HitFlg = true;
		mTim = 0f;
		mState = 1;
	}
}

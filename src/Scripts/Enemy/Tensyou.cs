/*
 * An enemy that waits as a paper model until the player comes within 15 units, then closes on the
 * point in front of the player. On reaching it, it swaps to the animated model, arms its hand
 * collider, swings, backs away, and is destroyed with its optional parent object. Its set object
 * is checked for TypeID 30. For any other type, it starts moving at once toward TensyoNextNode,
 * and PlayerMov never reports arrival. Player shots reduce HP through OnTriggerEnter. Death hides
 * the model and waits on DeadTimerCount before the same destroy step.
 */
using UnityEngine;

/*天照*/
public class Tensyou : MonsterBase,ISetSystemBridge {
	
	/// <summary>
	/// PlayerNearHit ignores any state from EATK on, so this order decides when contact can still
	/// start an attack.
	/// </summary>
	private enum ETensyouState{
		EAREACHK,				//エリア入ったかチェック
		EMOV,					//突進する
		EATK,					//攻撃
		ERUNAWAY,				//逃げてくる
		DEAD,					//死亡
		DESTROY
	}
	
	private GameObject		paper_mdl;			//本体モデル
	private GameObject		mAtkColli;			//攻撃判定
	private GameObject		m_Parentobj;		//親のボスオブジェクト
	
	//フィールド
	private int		mState;						//状態管理

	private float	diff_y;						//高さ違いを調整するための
	private float	mTim;
	private bool	mOnmyoujiVer;					//陰陽師バージョンのフラグ
	private GameObject node;					//陰陽師バージョンだった時に飛んでく先
	private Vector3 mOnmyoujiOldPos;			//ノードの召喚前のVector
	/// <summary>
	/// Distance handed to IsPlayerNear while waiting in EAREACHK.
	/// </summary>
	float	pl_area = 15f;						//プレイヤーとの距離
	float	speed = 5f;							//突進する際のスピード

	public int WorkInt1 { get { return 0; } set {} }
	public int WorkInt2 { get { return 0; } set {} }
	public int WorkInt3 { get { return 0; } set {} }
	public int WorkInt4 { get { return 0; } set {} }
	public int WorkInt5 { get { return 0; } set {} }
	public int WorkInt6 { get { return 0; } set {} }
	
	public float WorkFloat1 { get { return 0f; } set {} }
	public float WorkFloat2 { get { return 0f; } set {} }
	public float WorkFloat3 { get { return 0f; } set {} }
	public float WorkFloat4 { get { return 0f; } set {} }
	public float WorkFloat5 { get { return 0f; } set {} }
	public float WorkFloat6 { get { return 0f; } set {} }
	
	public string WorkString1 { get { return string.Empty; } set {} }
	public string WorkString2 { get { return string.Empty; } set {} }
	public string WorkString3 { get { return string.Empty; } set {} }
	
	public void SetParentObj( GameObject obj ) {
		m_Parentobj = obj;
	}
	
	void Start () {
		Debug.Log("tensyou start");
		base.Start();
		if(GameGlobal.GameMode == GameGlobal.NORMAL)
		{
			m_Param = new MonsterParam(EnemyGlobal.N_TEN_HP);
		}
		else
		{
			m_Param = new MonsterParam(EnemyGlobal.TEN_HP);
		}
		
		//モデルの取得
		GameObject obj;
		obj = AsbUtil.GetAsbGameObject(gameObject, 0);

		paper_mdl = GameObject.Instantiate( obj ) as GameObject;
		paper_mdl.transform.parent = gameObject.transform;
		paper_mdl.transform.localPosition = Vector3.zero;
		paper_mdl.transform.localScale = Vector3.one;
		
		obj = AsbUtil.GetAsbGameObject( gameObject, 1 );
		mdl = GameObject.Instantiate( obj ) as GameObject;
		mdl.transform.parent = gameObject.transform;
		mdl.transform.localPosition = Vector3.zero;
		mdl.transform.localScale = new Vector3(0.7f,0.7f,0.7f);
		// The animated model stays hidden and still until the attack swaps it in for the paper
		// model.
		mdl.animation.playAutomatically = false;
		mdl.SetActive( false );

		//セットシステム依存
		movobj = SetSystemMgr.GetSetObject(gameObject).gameObject;
		
		//プレーヤーの移動速度依存
		speed = PlayerMgr.GetParam().walkSpeed;
		// Squaring the player's walk speed: walkSpeed 3 gives 9, and PlayerMov moves at 9 * 0.5 =
		// 4.5 units/s.
		speed *= speed;
		
		//攻撃判定の初期化
		mAtkColli = Util.FindChild(transform,"AtkColli").gameObject;
		mAtkColli.collider.enabled = false;
		mAtkColli.collider.isTrigger = false;	//判定無効化
		mAtkColli.SetActive( false );
		// Parented to the "Bip001 R Hand" bone so the attack collider follows the swing; it stays
		// disabled until DamageOn.
		mAtkColli.transform.parent = Util.FindChild(mdl.transform,"Bip001 R Hand");
		mAtkColli.transform.localPosition = Vector3.zero;
		
		
		gameObject.layer=0;
		mState = (int)ETensyouState.EAREACHK;
		
		// TypeID 30 waits for the player; any other type skips straight to EMOV and records the
		// node's current position.
		if(SetSystemMgr.GetSetObject(this.gameObject).TypeID == 30)
		{
			mOnmyoujiVer = false;
		}
		else
		{
			//陰陽師バージョンだった時の最終到達地点を取得
			node = BossControl.GetNode("TensyoNextNode");
			mOnmyoujiVer = true;
			mState = (int)ETensyouState.EMOV;
			mOnmyoujiOldPos = node.transform.position;
		}
		
		Debug.Log("tensyou end");
	}

	void Update () {
		//ダメージ処理関連
		DamageExe();												//ダメージ処理
		DamageCollisionExe();										//ダメージ判定の待ち時間付き演算
		
		//必殺技の処理
		SkillCheck();
		
		switch( mState ) {
		case (int)ETensyouState.EAREACHK:							//プレーヤーが近くに来たかな？
			if( IsPlayerNear( pl_area ) ) {
				mState = (int)ETensyouState.EMOV;
			}
			break;
			
		case (int)ETensyouState.EMOV:								//突進
			if(mOnmyoujiVer)
			{
			}
			else
			{
				Heisou(speed);
			}
			
			// On arrival, the paper model is swapped for the animated one and the layer set to 8.
			// DamageOn arms the hand collider with its timing values before the attack motion
			// plays.
			if( PlayerMov() ) {
				EffectObj em;
				em = EffectMgr.PlayOneShot( EffectMgr.COMMON, EffectMgr.DOSUN_EFF, gameObject, 0.3f );
				Vector3 pos = em.transform.localPosition;
				pos.y += 1f;
				em.transform.localPosition = pos;
			
				SoundMgr.SEPlay( SoundID.SE_TENSHOU_IN );
				//当たり判定生成
				paper_mdl.SetActive( false );
				mdl.SetActive( true );
				gameObject.layer = 8;
				
				SoundMgr.SEPlay( SoundID.SE_SWING_ATK, 0.2f );
				DamageOn( mAtkColli, 0.8f, 1.2f );
				PlayMotion( "attack" );
				mState = (int)ETensyouState.EATK;
			}
			break;
			
		case (int)ETensyouState.EATK:								//攻撃
			if(mOnmyoujiVer)
			{
			}
			else
			{
				Heisou(speed);
			}
			
			PlayerTiling( diff_y );
			
			// After the attack animation ends, the enemy goes idle and starts retreating.
			if( IsAnimationEnd(0.3f) ) {
				ChangeMotion( "idle" );
				mState = (int)ETensyouState.ERUNAWAY;
			}
			break;
			
		case (int)ETensyouState.ERUNAWAY:							//逃げ
			RunAway();
			break;
			
		case (int)ETensyouState.DEAD:								//さよなら
			if(mOnmyoujiVer)
			{
			}
			else
			{
				Heisou(speed);
			}
			
			if( DeadTimerCount() ) {	
				mState = (int)ETensyouState.DESTROY;
			}
			break;
			
		case (int)ETensyouState.DESTROY:
			// The moving object is reactivated, and this enemy and its optional parent are
			// destroyed in the same frame.
			movobj.SetActive( true );
			UnityEngine.Object.Destroy( gameObject );
			if( m_Parentobj != null ) {
				UnityEngine.Object.Destroy( m_Parentobj );
			}
			break;
		}
	}
	
	/// <summary>
	/// Normal type aims at the player's front position, 0.2 up and 1 back in z, and steps forward.
	/// It restores the old x angle so it never pitches, and caps the reported y angle (0-360) at
	/// 130. Arrival: front z 10, own z 8.5 gives |10 - 1 - 8.5| = 0.5 &lt;= 1, so true.
	/// </summary>
	bool PlayerMov() {
		bool rt = false;
		Vector3 movrot = movobj.transform.localEulerAngles;
		Vector3 velo;
		
		if(mOnmyoujiVer)
		{
			velo = BossControl.GetNode("TensyoNextNode").transform.position;
			velo.y += 0.2f;
			movobj.transform.LookAt( velo );
			movobj.transform.Translate( 0, 0, speed * 0.5f * Time.deltaTime );
		}
		else
		{
			velo = PlayerMgr.GetPlayer().FrontPosition();
			velo.y += 0.2f;
			velo.z -= 1f;
			movobj.transform.LookAt( velo );
			movobj.transform.Translate( 0, 0, speed * 0.5f * Time.deltaTime );
		}
		
		if(mOnmyoujiVer)
		{
			Vector3 rot = movobj.transform.localEulerAngles;
			rot.x = movrot.x;
			movobj.transform.localEulerAngles = rot;
		}
		else
		{
			Vector3 rot = movobj.transform.localEulerAngles;
			rot.x = movrot.x;
			if( rot.y >= 130f ) {
				rot.y = 130f;
			}
			movobj.transform.localEulerAngles = rot;
		}
		
		Vector3 dpos = movobj.transform.position;
		if( Mathf.Abs(PlayerMgr.GetPlayer().FrontPosition().z - 1f - dpos.z) <= 1 && !mOnmyoujiVer )
		{
			rt = true;
		}
		return rt;
	}
	
	/// <summary>
	/// Faces a point 50 units behind the player's front and moves up 3 units/s and backward 2
	/// units/s. Once the player's front z is at least 6 past its own z, it goes to DESTROY.
	/// </summary>
	void RunAway() {
		Vector3 velo = PlayerMgr.GetPlayer().FrontPosition();
		velo.y += 0.2f;
		velo.z -= 50;
		movobj.transform.LookAt( velo );
		movobj.transform.Translate( 0, 3f * Time.deltaTime, -2f * Time.deltaTime );
		
		Vector3 pos = movobj.transform.position;
		float dis = PlayerMgr.GetPlayer().FrontPosition().z - pos.z;
		if( dis >= 6 ) {
			mState = (int)ETensyouState.DESTROY;
		}
	}
	
	/*オブジェクトの当たり判定*/
	void OnTriggerEnter( Collider collider ) {

		if( collider.gameObject.tag.CompareTo( "ya" ) == 0 ) {			//退魔針にダメージをくらった
			Sonic ya;
			ya = collider.gameObject.GetComponent<Sonic>();
			if( ya != null ) {
				if( ya.GetTraget() == gameObject ) {
					// The shot is untargeted first. If HP is already gone nothing else happens,
					// and the shot is deleted only when this hit does not kill.
					ya.SetTarget( null );
					if( m_Param.IsDead() ) return;
					Damage(PlayerMgr.AtkDamage(), true);
					if( !m_Param.IsDead() ) {
						ya.Delete();
					}
				}
			}
		}
		
		/*プレーヤーに当たった時の判定*/
		if( collider.gameObject.tag.CompareTo( "Player" ) == 0 ) {
			// Touching the player starts the attack at once through PlayerNearHit instead of
			// waiting for PlayerMov.
			PlayerNearHit( collider );
		}
	}
	
	/*ダメージ関数*/
	protected override void Damage( int dmg , bool hit=true) {
		if( hit ) {
			EffectMgr.PlayOneShot( EffectMgr.COMMON, EffectMgr.HITMARK_EFF, gameObject, 0.2f );		//ヒット
		}
		DamageStart();										//色変更
		SoundMgr.SEPlay( SoundID.SE_ENEMYHIT );				//ヒット音
		Animation anime;
		// Stops any Animation on the root object on every hit, before HP is reduced.
		anime = gameObject.GetComponent<Animation>();
		if( anime != null ) {
			anime.Stop();
		}
		m_Param.CalcHp( dmg );
		// Death clears lock-ons, moves to layer 12 and hides the model; the coin drop follows the
		// game mode.
		if( m_Param.IsDead() ) {
			//やられた
			DeadEffect();		//特殊なやられ演出エフェクト
			
			if(GameGlobal.GameMode == GameGlobal.NORMAL)
			{
				DropKoban( EnemyGlobal.N_TEN_KOBAN );											//と金ドロップ
			}
			else
			{
				DropKoban( EnemyGlobal.TEN_KOBAN );											//と金ドロップ
			}
			
			SoundMgr.VoicePlay( SoundID.VO_BOSS_DEAD );		//おねがい
			gameObject.layer = 12;
			Ya.TargetDelete( gameObject );						//ロックオンがある場合は先にノーターゲット状態にする
			mdl.SetActive( false );								//モデル表示は消す
			mState = (int)ETensyouState.DEAD;					//さよなら
			
		}
	}
	
	/*プレイヤーが目の前まで来た場合の当たり判定*/
	void PlayerNearHit( Collider col ) {
		// Repeats the arrival swap from PlayerMov, including the model's 0.7 scale, but only
		// before the attack has begun.
		if( mState >= (int)ETensyouState.EATK ) return;				//既に攻撃モードに入っていたら処理しない
		
		SoundMgr.SEPlay( SoundID.SE_TENSHOU_IN );
		EffectObj em;
		em = EffectMgr.PlayOneShot( EffectMgr.COMMON, EffectMgr.DOSUN_EFF, gameObject, 0.5f );
		Vector3 pos = em.transform.localPosition;
		pos.y += 1f;
		em.transform.localPosition = pos;
		
		paper_mdl.SetActive( false );
		mdl.SetActive( true );
		mdl.transform.localScale = new Vector3(0.7f,0.7f,0.7f);
		gameObject.layer = 8;										//プレイヤーにめりこませないように
		SoundMgr.SEPlay( SoundID.SE_SWING_ATK, 0.2f );
		DamageOn( mAtkColli, 0.8f, 1.2f );
		ChangeMotion( "attack" );
		mState = (int)ETensyouState.EATK;
	}
}

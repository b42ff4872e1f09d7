/*
 * Moves the player forward, jumps on an upward swipe and takes hits. A swipe jumps from the ground
 * or double-jumps in the air, but only after the double-jump tutorial. While m_Run is set, z grows
 * by walkSpeed squared per second. Height follows a simple gravity step until it returns to the
 * ground height taken in Awake.
 */
using UnityEngine;

/// プレイヤー本体 (走る、スワイプでジャンプ・２段ジャンプ)
public class Player : MonoBehaviour {

	const float JUMP_SPEED = 8.0f;			///< ジャンプの初速
	const float GRAVITY    = 20.0f;			///< 重力

	public bool FinishFlg = false;			///< ステージ終了 (もう撃たない・跳ばない)
	public bool m_StageDmg = false;			///< このステージで被弾した
	public bool m_Run = false;				///< 走っている
	private int m_JumpCnt = 0;				///< 0:地面 1:ジャンプ中 2:２段ジャンプ中
	private float m_SpeedY = 0.0f;
	private float m_GroundY;				///< 地面の高さ

	public bool IsStageDmg(){
		return m_StageDmg;
	}

	public bool IsGround(){
		return m_JumpCnt == 0;
	}

	public Vector3 FrontPosition(){
		return transform.position + new Vector3(0.0f, 1.0f, 1.0f);
	}

	public Vector3 BackPosition(){
		return transform.position + new Vector3(0.0f, 1.0f, -1.0f);
	}

	public void Jump(){
		if( m_JumpCnt == 0 ){
			JumpStart("Jump");
		}
	}

	public void WJump(){
		if( m_JumpCnt == 1 ){
			JumpStart("wJump");
		}
	}

	void JumpStart(string motion){
		m_JumpCnt++;
		// Both jumps set the rise speed to 8, e.g. a jump from the ground peaks 8²/(2·20) = 1.6
		// units up after 0.4 s.
		m_SpeedY = JUMP_SPEED;
		animation.CrossFade(motion, 0.1f);
	}

	void Awake(){
		m_GroundY = transform.position.y;
	}

	/// 敵の攻撃 (pldmg) に当たった
	void OnTriggerEnter(Collider col){
		if( col.gameObject.tag.CompareTo("pldmg") == 0 ){
			PlayerMgr.Damage(1);
			// Setting layer 0 stops the object from being aimed at; the tag still stays pldmg.
			col.gameObject.layer = 0;		// 当たった物は狙えなくなる (朱雀の羽はこれで燃え尽きる)
		}
	}

	void Update(){
		// チュートリアルが２段ジャンプまで済んだら自分で跳ぶ
		if( SwipeMgr.GetSwipeDirection() > 0 && !FinishFlg && GameGlobal.EndTutorial(GameGlobal.Tutorial_WJump) ){
			// Jump only acts on the ground and WJump only at count 1, so a third swipe in the air
			// does nothing.
			if( m_JumpCnt == 0 ){
				Jump();
			}
			else{
				WJump();
			}
		}

		Vector3 pos = transform.position;
		if( m_Run && PlayerMgr.instance != null ){		// 次のステージの読み込み中は止まる
			// 毎秒 walkSpeed の２乗 (敵が並走する速さと同じ)
			float spd = PlayerMgr.GetParam().walkSpeed;
			// e.g. a walkSpeed of 3 moves the player 9 units per second.
			pos.z += spd * spd * Time.deltaTime;
		}
		if( m_JumpCnt > 0 ){
			m_SpeedY -= GRAVITY * Time.deltaTime;
			pos.y += m_SpeedY * Time.deltaTime;
			// Landing snaps to the ground height and resets the count, so Jump is allowed again.
			if( pos.y <= m_GroundY ){
				pos.y = m_GroundY;
				m_SpeedY = 0.0f;
				m_JumpCnt = 0;
			}
		}
		transform.position = pos;
	}
}

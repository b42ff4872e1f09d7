/*
 * Drives a boss fight on a rotating rig. The BossControl that wakes last becomes the static
 * instance that the static calls read. After BossStart, LateUpdate counts down the attack-hit
 * window, turns BossRot while the player runs, and pins the player to PlayerNode's position and
 * rotation, keeping only the player's own height. Calls other than BossStart and IsStart use the
 * instance without a null check.
 */
using UnityEngine;

/// <summary>
/// ボス戦の制御 (ボスチャプターのリグ)
/// </summary>
public class BossControl : MonoBehaviour {
	private static BossControl instance = null;

	private bool m_Start = false;		///< ボス戦開始

	private bool m_Dead = false;		///< ボスが倒れた (回転台を止める)
	private GameObject m_Rot;			///< 回転台 (プレイヤーはボスの周りを回る)
	private GameObject m_PlayerNode;	///< 回転台の上のプレイヤーの位置
	private GameObject m_DmgNode;		///< ボスの攻撃の当たる所
	private float m_Speed;				///< 回転の速さ (度/秒)
	private float m_DmgStart = -1.0f;	///< 攻撃が当たり始めるまでの時間
	private float m_DmgEnd = -1.0f;		///< 攻撃が当たり終わるまでの時間

/// <summary>
/// ボス戦開始 (ボスチャプター以外では何もしない)
/// </summary>
	public static void BossStart() {
		if( instance == null ) {
			return;
		}
		instance.m_Start = true;
	}

	public static bool IsStart() {
		return instance != null && instance.m_Start;
	}

/// <summary>
/// ボスが倒れた
/// </summary>
	public static void Dead() {
		instance.m_Dead = true;
	}

/// <summary>
/// リグのノードを名前で得る
/// </summary>
	public static GameObject GetNode( string name ) {
		return Util.FindChild( instance.transform, name ).gameObject;
	}

/// <summary>
/// プレイヤーのいる所
/// </summary>
	public static GameObject GetNode() {
		return instance.m_PlayerNode;
	}

	public static GameObject GetObject() {
		return instance.m_Rot;
	}

	public static float GetSpeed() {
		return instance.m_Speed;
	}

/// <summary>
/// start秒後からend秒後まで、プレイヤーのいる所に攻撃が当たる
/// </summary>
	public static void DamageOn( float start, float end ) {
		instance.m_DmgStart = start;
		instance.m_DmgEnd = end;
	}

	void Awake() {
		instance = this.gameObject.GetComponent<BossControl>();
		m_Rot = Util.FindChild( transform, "BossRot" ).gameObject;
		m_PlayerNode = Util.FindChild( transform, "PlayerNode" ).gameObject;
		m_DmgNode = Util.FindChild( transform, "DamageNode" ).gameObject;
	}

	void Start() {
		float spd = PlayerMgr.GetParam().walkSpeed;
		// Turn rate is derived from walk speed. With walkSpeed 5 and PlayerNode at local z 10, the
		// rate is 5*5/10 = 2.5 rad/s, about 143 degrees per second.
		m_Speed = spd * spd / m_PlayerNode.transform.localPosition.z * Mathf.Rad2Deg;
	}

	void LateUpdate() {
		Player player = PlayerMgr.GetPlayer();
		if( !m_Start || player == null ) {
			return;
		}
		// 攻撃の当たる時間
		if( m_DmgStart >= 0.0f ) {
			m_DmgStart -= Time.deltaTime;
			if( m_DmgStart < 0.0f ) {
				m_DmgNode.SetActive( true );
			}
		}
		if( m_DmgEnd >= 0.0f ) {
			m_DmgEnd -= Time.deltaTime;
			if( m_DmgEnd < 0.0f ) {
				m_DmgNode.SetActive( false );
			}
		}
		// プレイヤーが走る間は回転台を回してプレイヤーを乗せる
		if( !m_Dead && player.m_Run ) {
			Vector3 rot = m_Rot.transform.localEulerAngles;
			rot.y -= m_Speed * Time.deltaTime;
			m_Rot.transform.localEulerAngles = rot;
		}
		// This still runs after Dead, so the player stays pinned to the node once the rig stops
		// turning.
		Vector3 pos = m_PlayerNode.transform.position;
		pos.y = player.transform.position.y;
		player.transform.position = pos;
		player.transform.rotation = m_PlayerNode.transform.rotation;
	}
}

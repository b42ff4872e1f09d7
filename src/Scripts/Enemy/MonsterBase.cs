/*
 * Supplies helpers that a subclass must call from its own update: DamageExe times the red flash,
 * DamageCollisionExe switches an attack collider, MarkerExe reveals markers, and DeadTimerCount
 * waits out death. The subclass must set m_Param, mdl and movobj before use. It must also run this
 * Start so that both Diffuse materials exist. Damage goes through m_Param. The movement helpers
 * move movobj relative to the player's front position.
 */
using UnityEngine;

/// 敵の基本クラス (体力、ダメージ、必殺技、モーション、並走、死亡、コイン、マーカー)
public class MonsterBase : MonoBehaviour
{
	const float DMG_TIM			= 0.1f;		///< ダメージで赤くなる時間
	const float DEAD_TIM		= 1.0f;		///< やられてから消えるまでの時間
	const float MOTION_FADE		= 0.1f;		///< モーションの補間時間
	const float MARKER_RADIUS	= 0.5f;		///< マーカーの当たり判定

	protected MonsterParam	m_Param;				///< 体力
	protected GameObject	mdl;					///< モデル
	protected GameObject	movobj;					///< 動かすオブジェクト (置かれたSetObject)
	protected string		mPreAnim = "";			///< 再生中のモーション
	protected Material		m_NormalMat;			///< 通常のマテリアル

	Material	m_DmgMat;							///< ダメージ中のマテリアル
	GameObject	m_DmgMatObj = null;					///< 色を変えるオブジェクト (無ければモデル)
	float		m_DmgTim = 0.0f;
	float		m_DeadTim = 0.0f;

	GameObject	m_AtkColli = null;					///< 攻撃判定
	float		m_AtkStart;
	float		m_AtkEnd;
	float		m_AtkTim;

	int									m_MarkerNum = 0;	///< マーカー
	string[]							m_MarkerNode;
	float								m_MarkerWait;		///< 表示までの時間
	MonsterColli.MC_TriggerParam		m_MarkerTrg;
	Vector3								m_MarkerScale = Vector3.one;
	GameObject[]						m_Marker = null;
	float								m_MarkerTim;

	protected void Start()
	{
		// Both materials are owned here and destroyed in OnDestroy. ChangeMat assigns them as
		// sharedMaterial on every renderer under the target, replacing whatever materials the
		// model had.
		m_NormalMat = new Material(Shader.Find("Diffuse"));
		m_DmgMat = new Material(Shader.Find("Diffuse"));
		m_DmgMat.color = Color.red;
	}

	void OnDestroy()
	{
		Destroy(m_NormalMat);
		Destroy(m_DmgMat);
	}

	//--- ダメージ ---
	protected virtual void Damage(int dmg, bool hit = true)
	{
		if( hit ){
			EffectMgr.PlayOneShot(EffectMgr.COMMON, EffectMgr.HITMARK_EFF, gameObject, 0.2f);
		}
		DamageStart();
		// CalcHp adds dmg as given, so a hit must pass a negative value to lower HP.
		m_Param.CalcHp(dmg);
	}

	/// 必殺技のダメージ (画面内にいたら１回)
	protected void SkillCheck()
	{
		if( !PlayerMgr.IsSkillDmg() || m_Param.IsDead() ){
			return;
		}
		Camera cam = CameraMgr.GetCameraGameObject(CameraMgr.eCamID.Main).GetComponent<Camera>();
		Vector3 pos = cam.WorldToViewportPoint(mdl.transform.position);
		// The skill hits only when the model is inside the viewport and 0 to 50 units in front of
		// the camera. No hit mark is shown for skill damage.
		if( pos.x > 0 && pos.x < 1 && pos.y > 0 && pos.y < 1 && pos.z > 0 && pos.z < 50 ){
			Damage(PlayerMgr.SkillDamage(), false);
		}
	}

	/// ダメージで赤くする
	protected void DamageStart()
	{
		m_DmgTim = DMG_TIM;
		ChangeMat(m_DmgMat);
	}

	protected void DamageExe()
	{
		if( m_DmgTim > 0.0f ){
			m_DmgTim -= Time.deltaTime;
			// The flash ends by setting m_NormalMat, not the model's original materials.
			if( m_DmgTim <= 0.0f ){
				ChangeMat(m_NormalMat);
			}
		}
	}

	protected void SetDmgMatObj(GameObject obj)
	{
		m_DmgMatObj = obj;
	}

	protected void ChangeMat(Material mat)
	{
		GameObject obj = (m_DmgMatObj != null) ? m_DmgMatObj : mdl;
		foreach( Renderer r in obj.GetComponentsInChildren<Renderer>(true) ){
			r.sharedMaterial = mat;
		}
	}

	/// 攻撃判定を start 秒後から end 秒後まで出す
	protected void DamageOn(GameObject colli, float start, float end)
	{
		m_AtkColli = colli;
		m_AtkStart = start;
		m_AtkEnd = end;
		m_AtkTim = 0.0f;
	}

	protected void DamageCollisionExe()
	{
		if( m_AtkColli == null ){
			return;
		}
		m_AtkTim += Time.deltaTime;
		// The collider is on while start <= elapsed < end. With DamageOn(c, 0.2, 0.5) it is off
		// for 0.2 s, on until 0.5 s, then left off and released.
		bool on = (m_AtkTim >= m_AtkStart && m_AtkTim < m_AtkEnd);
		m_AtkColli.SetActive(on);
		m_AtkColli.collider.enabled = on;
		m_AtkColli.collider.isTrigger = on;
		if( m_AtkTim >= m_AtkEnd ){
			m_AtkColli = null;
		}
	}

	protected bool IsHPHalf()
	{
		return m_Param.IsHalf();
	}

	//--- モーション ---
	protected void ChangeMotion(string anim)
	{
		ChangeMotion(anim, MOTION_FADE);
	}

	protected void ChangeMotion(string anim, float fade)
	{
		mdl.animation.CrossFade(anim, fade);
		mPreAnim = anim;
	}

	protected void PlayMotion(string anim)
	{
		mdl.animation.Play(anim);
		mPreAnim = anim;
	}

	/// モーションが終わった (最後のフレームは取れないので margin 秒前で終わりとする)
	protected bool IsAnimationEnd(float margin = 0.0f)
	{
		AnimationState st = mdl.animation[mPreAnim];
		// An animation counts as ended when it has stopped or is within margin of its length: a 2
		// s clip with margin 0.1 ends at 1.9 s.
		return !mdl.animation.IsPlaying(mPreAnim) || st.time >= st.length - margin;
	}

	//--- 移動 ---
	/// プレイヤーと並走する
	protected void Heisou(float spd)
	{
		Vector3 pos = movobj.transform.position;
		pos.z += spd * Time.deltaTime;
		movobj.transform.position = pos;
	}

	/// プレイヤーの高さに合わせる
	protected void PlayerTiling(float dy)
	{
		Vector3 pos = movobj.transform.position;
		pos.y = PlayerMgr.GetPlayer().FrontPosition().y - dy;
		movobj.transform.position = pos;
	}

	/// プレイヤーが前 area 以内に来た
	protected bool IsPlayerNear(float area)
	{
		// Distance is measured along z only, and a positive value means the monster is ahead.
		// IsPlayerNear needs 0 < dis < area; IsPlayerFar is true once the player is area or more
		// past it.
		float dis = movobj.transform.position.z - PlayerMgr.GetPlayer().FrontPosition().z;
		return dis > 0.0f && dis < area;
	}

	/// プレイヤーが通り過ぎて area より離れた
	protected bool IsPlayerFar(float area)
	{
		float dis = movobj.transform.position.z - PlayerMgr.GetPlayer().FrontPosition().z;
		return dis <= -area;
	}

	protected bool AtkTime(ref float tim)
	{
		// Counts the caller's timer down in place; the caller must reset tim to use it again.
		tim -= Time.deltaTime;
		return tim <= 0.0f;
	}

	//--- 死亡 ---
	protected void DeadEffect()
	{
		EffectMgr.PlayOneShot(EffectMgr.COMMON, EffectMgr.DEAD_EFF, transform.position, Quaternion.identity);
		m_DeadTim = DEAD_TIM;
	}

	/// やられてから消えるまでの時間が過ぎた
	protected bool DeadTimerCount()
	{
		// DeadEffect must run first to arm the timer; otherwise m_DeadTim starts at 0 and this
		// finishes at once. When the timer runs out, the object is reported dead to SetSystemMgr.
		m_DeadTim -= Time.deltaTime;
		if( m_DeadTim > 0.0f ){
			return false;
		}
		SetSystemMgr.SetDead(gameObject, true);
		return true;
	}

	/// 小判 (１枚10)
	protected void DropKoban(int num)
	{
		// Coin count and value per coin go to DropItem: DropKoban(3) drops 3 coins worth 10 each,
		// and DropZeni(3) drops 3 coins worth 1 each.
		Drop("koban_auto_L", num, 10);
	}

	/// 銭 (１枚1)
	protected void DropZeni(int num)
	{
		Drop("koban_auto", num, 1);
	}

	void Drop(string coin, int num, int zeni)
	{
		GameObject obj = new GameObject("drop");
		obj.transform.parent = transform;
		obj.transform.localPosition = Vector3.zero;
		DropItem drop = obj.AddComponent<DropItem>();
		// The coin model is loaded synchronously and cached by AsbLoadMgr, so later drops of the
		// same coin reuse it.
		drop.SetMdlObject(AsbLoadMgr.DirectLoad(coin, AsbLoadMgr.ConvertURL("SetSystem/Object/" + coin + ".asb", false)));
		drop.SetCoinNum(num);
		drop.SetZeni(zeni);
	}

	//--- マーカー (攻撃中に出る弱点、全部撃つと攻撃を止められる) ---
	/// num 個のマーカーをモデルの node に付ける、wait 秒後に出る
	protected void MarkerInit(int num, string[] node, float wait, MonsterColli.MC_TriggerParam trg)
	{
		// Existing markers are destroyed and m_Marker is cleared, so MarkerStart must follow to
		// create the new markers.
		MarkerDelete();
		m_MarkerNum = num;
		m_MarkerNode = node;
		m_MarkerWait = wait;
		m_MarkerTrg = trg;
		m_MarkerScale = Vector3.one;
		m_Marker = null;
	}

	protected void SetMarkerScale(Vector3 scale)
	{
		m_MarkerScale = scale;
	}

	/// マーカーを作る (wait 秒後に見える)
	protected void MarkerStart()
	{
		MarkerDelete();
		// node must hold at least m_MarkerNum names. Each marker is a hidden trigger sphere on its
		// node, scaled by m_MarkerScale.
		m_Marker = new GameObject[m_MarkerNum];
		for( int i = 0; i < m_MarkerNum; i++ ){
			int idx = i;
			GameObject m = new GameObject("marker" + i);
			m.transform.parent = Util.FindChild(mdl.transform, m_MarkerNode[i]);
			m.transform.localPosition = Vector3.zero;
			m.transform.localScale = m_MarkerScale;
			m.tag = "Enemy";
			m.layer = 8;
			SphereCollider col = m.AddComponent<SphereCollider>();
			col.radius = MARKER_RADIUS;
			col.isTrigger = true;
			// idx is copied on each pass so that each callback reports its own marker index, the
			// same index GetMarker and MarkerDestroy take.
			m.AddComponent<MonsterColli>().SetTrg(c => m_MarkerTrg(c, idx));
			m.SetActive(false);
			m_Marker[i] = m;
		}
		m_MarkerTim = 0.0f;
	}

	protected void MarkerExe()
	{
		if( m_Marker == null ){
			return;
		}
		m_MarkerTim += Time.deltaTime;
		foreach( GameObject m in m_Marker ){
			if( m != null ){
				// Destroyed slots are null and skipped. Visible markers are turned toward the
				// camera every frame.
				m.SetActive(m_MarkerTim >= m_MarkerWait);
				CameraMgr.BillBoard(m.transform);
			}
		}
	}

	/// マーカーを全部壊した
	protected bool IsMarkerBreak()
	{
		// Returns false before MarkerStart. Returns true only once MarkerDestroy has set every
		// slot to null.
		if( m_Marker == null ){
			return false;
		}
		foreach( GameObject m in m_Marker ){
			if( m != null ){
				return false;
			}
		}
		return true;
	}

	protected GameObject GetMarker(int no)
	{
		return m_Marker[no];
	}

	protected void MarkerDestroy(int no)
	{
		// The marker is removed from Ya's targets before it is destroyed. Its slot is then set to
		// null so MarkerExe, IsMarkerBreak and MarkerDelete skip it.
		Ya.TargetDelete(m_Marker[no]);
		Destroy(m_Marker[no]);
		m_Marker[no] = null;
	}

	/// マーカーを全部消す
	protected void MarkerDelete()
	{
		if( m_Marker == null ){
			return;
		}
		for( int i = 0; i < m_Marker.Length; i++ ){
			if( m_Marker[i] != null ){
				MarkerDestroy(i);
			}
		}
	}
}

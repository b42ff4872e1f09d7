/*
 * Keeps the scene's player state behind static methods: Awake stores the component in instance and
 * resets HP, play time and the stage coin count, and other scripts then reach that state through
 * the static calls. Each frame, Update turns a skill request into a one-frame damage flag and
 * fills the skill gauge in PlayerParam. It also counts down the guard and Kaburaya timers and,
 * while running, adds to PlayTimer and ends the stage once every set object lies behind the
 * player. Damage leads to game over when HP reaches zero.
 */
using UnityEngine;

/// プレイヤー管理 (シーンに１つ、静的APIで操作)
public class PlayerMgr : MonoBehaviour {

	/// <summary>
	/// Set by Awake; GetPlayer, IsAllMatoBreak, StageClr and IsKaburaya return early without it,
	/// and the other methods that touch the instance need it set.
	/// </summary>
	public static PlayerMgr instance = null;

	public static float PlayTimer {get; private set;}		///< ステージのプレイ時間(秒)

	/// <summary>
	/// Static, so it outlives the scene; Start reads it to show or hide the child named hime, and
	/// nothing here sets it back to false.
	/// </summary>
	private static bool m_HimeDraw = false;					///< 姫を表示する

	private Player m_Player;
	private PlayerParam m_Param = new PlayerParam();
	private int m_MatoBreakNum;
	private int m_HP;										///< 体力
	private bool m_Muteki = false;							///< 無敵
	private bool m_Dead = false;
	private bool m_SkillReq = false;						///< 必殺技の発動
	private bool m_SkillDmg = false;						///< 必殺技のダメージ中 (１フレーム)
	private float m_GuardTim = 0.0f;						///< ガードの残り時間
	private float m_KaburayaTim = 0.0f;						///< 鏑矢の減速の残り時間
	/// <summary>
	/// -1 means no footstep loop; RunStart stores the handle from SoundMgr.SELoop, and AshiotoStop
	/// hands it to SEStop and clears it.
	/// </summary>
	private int m_Ashioto = -1;								///< 足音のSE制御番号

	public static Player GetPlayer(){
		if( instance == null ){
			return null;
		}
		return instance.m_Player;
	}

	public static PlayerParam GetParam(){
		return instance.m_Param;
	}

	public static bool IsAllMatoBreak(){
		if( instance == null ){
			return false;
		}
		// 置かれた的 (TypeID 33、大きい的 34) を全部割った
		int num = SetSystemMgr.GetSetObjectNum(SetObject.SetType.ESET_OBJECT, 33) + SetSystemMgr.GetSetObjectNum(SetObject.SetType.ESET_OBJECT, 34);
		// With 5 objects of ID 33 and 2 of ID 34 placed, this turns true on the seventh MatoBreak.
		return instance.m_MatoBreakNum >= num;
	}

	public static void MatoBreak(){
		instance.m_MatoBreakNum++;
	}

	public static void HimeDraw(){
		m_HimeDraw = true;
	}

	//--- 走る ---
	public static void RunStart(){
		instance.m_Player.m_Run = true;
		Ya.HasshaOK();
		instance.m_Ashioto = SoundMgr.SELoop(SoundID.SE_ASHIOTO);
	}

	public static void RunStop(){
		instance.m_Player.m_Run = false;
		AshiotoStop();
	}

	public static void AshiotoStop(){
		SoundMgr.SEStop(instance.m_Ashioto);
		instance.m_Ashioto = -1;
	}

	public static void StageClr(){
		if( instance == null ){		// Sequence はステージ以外 (タイトル) からも呼ぶ
			return;
		}
		instance.m_Player.FinishFlg = true;
	}

	public static void InputDisable(){
		instance.m_Player.FinishFlg = true;
	}

	public static void Jump(){
		instance.m_Player.Jump();
	}

	public static void WJump(){
		instance.m_Player.WJump();
	}

	//--- 攻撃 ---
	public static int AtkDamage(){
		// Skill_AtkUp 3 gives -(10 + 6) = -16.
		return -(10 + 2 * GameGlobal.Skill_AtkUp);
	}

	/// 弓の攻撃をした
	public static bool YumiAttack(){
		return Ya.instance.ChkTarget();
	}

	//--- 必殺技 (双鷹突撃: 画面内の全てに１回ダメージ) ---
	public static void Skill_SouyouTotsugeki(){
		instance.m_SkillReq = true;
	}

	public static void Skill1Clr(){
		instance.m_Param.SkillTim1 = 0.0f;
	}

	public static bool IsSkillDmg(){
		return instance.m_SkillDmg;
	}

	public static int SkillDamage(){
		return -(20 + 10 * GameGlobal.Skill_Taka);
	}

	//--- ガード (跳馬のレベルの時間) ---
	public static void Skill_Guard(){
		instance.m_GuardTim = GameGlobal.GuardTimList[GameGlobal.Skill_Uma];
	}

	public static bool IsGuard(){
		return instance.m_GuardTim > 0.0f;
	}

	//--- 鏑矢 (矢追加のレベルの時間、時間を遅くする) ---
	public static void Skill_Kaburaya(){
		instance.m_KaburayaTim = GameGlobal.KaburayaTimList[GameGlobal.Skill_Ya];
		// The time scale changes only when the list entry for the level is positive; Update pops
		// it once the timer runs out.
		if( IsKaburaya() ){
			TimeCtl.SetTimeScale(GameGlobal.KaburayaTimeScale, TimeCtl.KABURAYALV);
		}
	}

	public static bool IsKaburaya(){
		return instance != null && instance.m_KaburayaTim > 0.0f;		// 次のステージの読み込み中は無い
	}

	//--- ダメージ ---
	public static void Damage(int dmg){
		PlayerMgr mgr = instance;
		if( mgr.m_Dead || mgr.m_Muteki || IsGuard() || GameGlobal.DamageNone ){
			return;
		}
		mgr.m_HP -= dmg;
		mgr.m_Player.m_StageDmg = true;
		DamageFlash.On();
		// m_Dead then blocks every later call, so the game-over steps run once.
		if( mgr.m_HP <= 0 ){
			// ゲームオーバー
			mgr.m_Dead = true;
			RunStop();
			InputDisable();
			mgr.animation.CrossFade("Die", 0.1f);
			Sequence.GameOver();
		}
	}

	public static void Muteki(){
		instance.m_Muteki = true;
	}

	public static bool IsDead(){
		return instance.m_Dead;
	}

	void Awake(){
		instance = this;
		m_Player = GetComponent<Player>();
		m_HP = GameGlobal.HPMax;
		PlayTimer = 0.0f;
		GameGlobal.StageKoban = 0;
	}

	void Start(){
		Util.FindChild(transform, "hime").gameObject.SetActive(m_HimeDraw);
	}

	void Update(){
		float dt = SubTime.deltaTime(SubTime.DEFAULT);

		// A request made during a frame becomes the damage flag on the next Update and lasts that
		// one frame; several requests in one frame give one flag.
		m_SkillDmg = m_SkillReq;
		m_SkillReq = false;
		m_Param.SkillTimUpdate(dt);

		if( m_GuardTim > 0.0f ){
			m_GuardTim -= dt;
		}
		if( IsKaburaya() ){
			m_KaburayaTim -= SubTime.deltaTime(SubTime.KABURAYA);
			if( !IsKaburaya() ){
				TimeCtl.PopTimeScale(TimeCtl.KABURAYALV);
			}
		}
		if( m_Player.m_Run && !m_Player.FinishFlg ){
			PlayTimer += Time.deltaTime;
			// コースの終わりでリザルト (ボス戦はボスを倒して終わる)
			if( !GameGlobal.IsBossStage() && GameGlobal.Chapter < 26 && IsCourseEnd() ){
				StageClr();
				Sequence.Result();
			}
		}
	}

	/// コースの終わり: セットで置かれた物を全部過ぎた
	bool IsCourseEnd(){
		SetObject[] objs = SetSystemMgr.GetGameObject().GetComponentsInChildren<SetObject>(true);
		foreach( SetObject obj in objs ){
			if( obj.transform.position.z > transform.position.z ){
				return false;
			}
		}
		// An empty set gives false, so a course with no set objects does not end at once; inactive
		// children count too.
		return objs.Length > 0;
	}
}

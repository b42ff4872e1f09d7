/*
 * Holds the player's run speed and the skill gauge, which PlayerMgr.Update fills each frame unless
 * a tutorial has paused it.
 */
using UnityEngine;

/// プレイヤーのパラメータ
public class PlayerParam {

	public float walkSpeed = 2.828427f;		///< 走る速さ (２乗が毎秒の距離: 8)
	public float SkillTim1 = 0.0f;			///< 必殺技１のゲージ (1で満タン)
	private bool m_Tutorial = false;		///< チュートリアル中はゲージが溜まらない

	public void SkillTimMax1(){
		SkillTim1 = 1.0f;
	}

	public void TutorialStart(){
		m_Tutorial = GameGlobal.Tutorial;
	}

	public void TutorialEnd(){
		m_Tutorial = false;
		GameGlobal.TutorialClear();
	}

	/// ゲージを溜める (使用可能頻度のレベルで速くなる)
	public void SkillTimUpdate(float dt){
		if( !m_Tutorial ){
			// With a CoolTimList rate of 0.1, an empty gauge is full after 10 seconds.
			SkillTim1 = Mathf.Min(SkillTim1 + GameGlobal.CoolTimList[GameGlobal.Skill_CoolTime] * dt, 1.0f);
		}
	}
}

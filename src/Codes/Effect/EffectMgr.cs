/*
 * Creates effect objects by group and ID. Every overload goes through Make, which builds a new
 * GameObject with an EffectObj and an EllipsoidParticleEmitter and starts it with a delay. The
 * parent-based calls attach the effect at the parent's origin with no local rotation. The world
 * overload leaves it unparented at the given position and rotation. Here, group and ID only go
 * into the object's name.
 */
using UnityEngine;

/// エフェクト再生 (グループとIDで指定、再生時間が終わると消える)
public static class EffectMgr
{
	// グループ
	public const int COMMON				= 0;	///< 共通
	public const int PRIVATE			= 1;	///< ステージ・ボス専用

	// 共通エフェクト
	public const int HITMARK_EFF		= 0;	///< ヒット
	public const int HAZURE_EFF			= 1;	///< 外れ
	public const int ROCK_EFF			= 2;	///< ロックオン
	public const int HASSYA_EFF			= 3;	///< 発射
	public const int COINGET_EFF		= 4;	///< コイン取得
	public const int DEAD_EFF			= 5;	///< 撃破
	public const int DOSUN_EFF			= 6;	///< 着地
	public const int SIBUKI_EFF			= 7;	///< 水しぶき

	// 専用エフェクト
	public const int GENBU_ATK_EFF		= 0;
	public const int SEIRYU_TAME_EFF	= 1;
	public const int SEIRYU_BREATH_EFF	= 2;
	public const int SEIRYU_MIZU_EFF	= 3;
	public const int JASHIN_SMORK		= 4;
	public const int JASHIN_TAME		= 5;
	public const int JASHIN_BOMB		= 6;

	/// parentに付けて再生
	public static EffectObj PlayOneShot(int group, int id, GameObject parent)
	{
		return PlayDelay(group, id, parent, 0.0f);
	}

	/// parentに付けて再生 (size:大きさ)
	public static EffectObj PlayOneShot(int group, int id, GameObject parent, float size)
	{
		EffectObj eff = PlayDelay(group, id, parent, 0.0f);
		// The size is applied after Make has already called Play.
		eff.SizeScale(size);
		return eff;
	}

	/// ワールド座標で再生
	public static EffectObj PlayOneShot(int group, int id, Vector3 pos, Quaternion rot)
	{
		EffectObj eff = Make(group, id, 0.0f);
		eff.transform.position = pos;
		eff.transform.rotation = rot;
		return eff;
	}

	public static EffectObj PlayOneShotDelay(int group, int id, GameObject parent, float delay)
	{
		return PlayDelay(group, id, parent, delay);
	}

	/// delay秒後にparentに付けて再生
	public static EffectObj PlayDelay(int group, int id, GameObject parent, float delay)
	{
		EffectObj eff = Make(group, id, delay);
		eff.transform.parent = parent.transform;
		eff.transform.localPosition = Vector3.zero;
		eff.transform.localRotation = Quaternion.identity;
		return eff;
	}

	static EffectObj Make(int group, int id, float delay)
	{
		GameObject obj = new GameObject("Effect" + group + "_" + id);
		EffectObj eff = obj.AddComponent<EffectObj>();
		eff.m_Emit = (ParticleEmitter)obj.AddComponent("EllipsoidParticleEmitter");
		eff.Play(delay);
		return eff;
	}
}

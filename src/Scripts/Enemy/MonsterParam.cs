/*
 * Holds HP and the Ikari flags. IkariStart sets m_Ikari only after IkariEnable, and nothing here
 * clears either flag.
 */
using UnityEngine;

/// 敵のパラメータ (体力と怒り)
public class MonsterParam
{
	int		m_Hp;						///< 体力
	int		m_HpMax;					///< 最初の体力
	bool	m_IkariEnable = false;		///< 怒りになれる
	bool	m_Ikari = false;			///< 怒り中

	public MonsterParam(int hp)
	{
		m_Hp = hp;
		m_HpMax = hp;
	}

	/// 体力を増減する (ダメージはマイナス)
	public void CalcHp(int dmg)
	{
		m_Hp += dmg;
	}

	public bool IsDead()
	{
		return m_Hp <= 0;
	}

	/// 体力が半分以下
	public bool IsHalf()
	{
		// Doubling HP avoids integer division: HP 5 of max 10 gives 10 <= 10, which counts as
		// half.
		return m_Hp * 2 <= m_HpMax;
	}

	public void IkariEnable()
	{
		m_IkariEnable = true;
	}

	/// 怒りに入る (何度呼んでもよい)
	public void IkariStart()
	{
		if( m_IkariEnable ){
			m_Ikari = true;
		}
	}
}

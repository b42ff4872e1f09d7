/*
 * Spawns m_CoinNum copies of the m_Mdl model in a row one unit above this object, marks each for
 * pickup by the player with m_Zeni value, then removes this component; SetMdlObject must run
 * before Start.
 */
using UnityEngine;

/// コインを落とす (動き出したらコインを出して、プレイヤーへ飛ばす)
public class DropItem : MonoBehaviour
{
	GameObject	m_Mdl		= null;		///< コインのモデル
	int			m_CoinNum	= 1;		///< コインの数
	int			m_Zeni		= 1;		///< コイン１枚の小判

	public void SetMdlObject(GameObject mdl)
	{
		m_Mdl = mdl;
	}

	public void SetCoinNum(int num)
	{
		m_CoinNum = num;
	}

	public void SetZeni(int zeni)
	{
		m_Zeni = zeni;
	}

	void Start()
	{
		for (int i = 0; i < m_CoinNum; i++) {
			// With 3 coins the x offsets are -0.5, 0 and 0.5.
			Vector3 pos = transform.position + new Vector3((i - (m_CoinNum - 1) * 0.5f) * 0.5f, 1.0f, 0.0f);
			GameObject coin = Object.Instantiate(m_Mdl, pos, Quaternion.identity) as GameObject;
			coin.SetActive(true);
			PickupCoin pc = coin.GetComponent<PickupCoin>();
			pc.playerget = true;
			pc.SetGetKoban(m_Zeni);
		}
		Destroy(this);
	}
}

using UnityEngine;

/// プレイヤー本体
public class Player : MonoBehaviour {

	private bool m_StageDmg = false;		///< このステージで被弾した

	public bool IsStageDmg(){
		return m_StageDmg;
	}
}

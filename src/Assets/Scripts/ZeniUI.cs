/*
 * Draws a number as one sprite per digit, ones first. SetZeniObject collects the digit sprites and
 * draws at once. SetZeni sets a target that Update counts toward. Draw hides leading zeros.
 */
using UnityEngine;

/// 数字(小判の枚数など)を桁ごとのスプライトで表示する
public class ZeniUI : MonoBehaviour {
	private int			m_Keta = 1;			///< 桁数
	private string[]	m_SpriteName;		///< 0～9のスプライト名
	private tk2dSprite[]	m_Num;			///< 桁のスプライト (1の位から)
	private long		m_Zeni;				///< 表示中の値
	private long		m_Target;			///< 目標の値 (SetZeni はここまで数えていく)
	private bool		m_Draw = true;

	public void SetKeta( int keta ) { m_Keta = keta; }

	public void SetSpriteNameTbl( string[] tbl ) { m_SpriteName = tbl; }

	/// 桁のスプライトを子から集めて表示する
	/// format : 子の名前 (1の位から string.Format(format, start + i))
	public void SetZeniObject( GameObject root , long zeni , string format , int start = 0 ) {
		m_Num = new tk2dSprite[m_Keta];
		for ( int i = 0 ; i < m_Keta ; i++ ) {
			m_Num[i] = Util.FindChild( root.transform , string.Format( format , start + i ) ).GetComponent<tk2dSprite>();
		}
		SetZeniFource( zeni );
	}

	/// 数えながら変える
	public void SetZeni( long zeni ) { m_Target = zeni; }

	/// すぐに変える
	public void SetZeniFource( long zeni ) {
		m_Target = m_Zeni = zeni;
		Draw();
	}

	public void SetDraw( bool flg ) {
		m_Draw = flg;
		Draw();
	}

	void Update () {
		if ( m_Zeni == m_Target ) return;
		// A quarter of the gap each frame, at least 1, e.g. 0 to 100 goes 25, 43, 57, 67 and so
		// on.
		long step = ( m_Target - m_Zeni ) / 4;
		if ( step == 0 ) step = ( m_Target > m_Zeni ) ? 1 : -1;
		m_Zeni += step;
		Draw();
	}

	// 上の桁の0は出さない
	private void Draw() {
		if ( m_Num == null ) return;
		long zeni = m_Zeni;
		for ( int i = 0 ; i < m_Keta ; i++ ) {
			// Leading zeros are hidden, e.g. 305 on 4 digits shows 5, 0 and 3 and hides the
			// fourth; the ones digit always shows.
			m_Num[i].gameObject.SetActive( m_Draw && ( i == 0 || zeni > 0 ) );
			m_Num[i].SetSprite( m_SpriteName[zeni % 10] );
			zeni /= 10;
		}
	}
}

/*
 * Drag-to-scroll with inertia and elastic limits for a 2D position, plus a list offset derived
 * from it. Each frame a caller runs InputCheck: MoveFlick follows the pointer while it is held
 * inside the hit rect, coasts on the last velocity after release, and pulls pos back inside
 * min..max once stopped. CheckMoveFlick then turns pos.y into listOfsY. Update resets drag state
 * on release and keeps IsFlicking true while the drag reaches further than posToOfsY, and for 0.1
 * seconds after that.
 */
using UnityEngine;

public class CommonFlick : MonoBehaviour {
	
	private float m_Adj	= 1.0f;
	private bool m_Down = false;
	private Vector3 m_SrcPos = Vector3.zero;
	private Vector3 m_InputPos;
	private Vector2 m_Min = Vector2.zero;
	private Vector2 m_Max = Vector2.zero;
	private Vector2 m_Pos = Vector2.zero;
	private Vector2 m_DPos = Vector2.zero;
	private Vector2 m_DDPos = new Vector2(0.02f, 0.02f);
	private Rect m_HitRect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);	
	//---------------------------------------
	//リストする時の設定
	private float m_PosToOfsY = 0.0f;	//リスト用
	private int m_ListOfsY = 0;			//現在ページのリスト表示位置
	private int m_ListOfsYMax = 0;		//リスト全ページ
	//---------------------------------------
	private bool m_MoveOK = false;
	/// <summary>
	/// Largest distance from the press point during the current drag, in MoveFlick's units; it is
	/// reset on press and on release.
	/// </summary>
	private float m_TotalMove = 0.0f;
	//---------------------------------------
	//フリック中かを計る用汚染道具(調査はしてないので他に流用してたりは解らねー)
	private float m_FlickingTimer = 0.0f;

	//----------------------
	//Min値をOfsYに反映させるかをしてるかどうか(でも真ん中に来たらあんまり意味ないね)
	private bool m_CalcOfsPosMin = true;

	//----------------
	public bool calcOfsPosMin{ get{ return m_CalcOfsPosMin;} set{m_CalcOfsPosMin = value;}}
	public Vector2 min		{ get{ return m_Min; }			set{ m_Min = value; }}
	public Vector2 max		{ get{ return m_Max; }			set{ m_Max = value; }}
	public Vector2 pos		{ get{ return m_Pos; }			set{ m_Pos = value; }}
	public Vector2 dPos		{ get{ return m_DPos; }			set{ m_DPos = value; }}
	public Vector2 dDPos	{ get{ return m_DDPos; }		set{ m_DDPos = value; }}
	public float posToOfsY	{ get{ return m_PosToOfsY; }	set{ m_PosToOfsY = value; }}
	public int listOfsY		{ get{ return m_ListOfsY; }		set{ m_ListOfsY = value; }}
	public int listOfsYMax	{ get{ return m_ListOfsYMax; }	set{ m_ListOfsYMax = value; }}
	public float totalMove	{ get{ return m_TotalMove; } }
	//--------------------
	public bool isRectOK{
		get{
			// Measures the pointer in screen heights with the origin at the top left, so y runs
			// 0..1 and x runs 0..aspect ratio.
			Vector3 tPos = Input.mousePosition;
			tPos.x /= Screen.height;
			tPos.y = 1.0f - tPos.y / Screen.height;
			tPos.z /= Screen.height;
			if( m_HitRect.xMin <= tPos.x && tPos.x <= m_HitRect.xMax &&
				m_HitRect.yMin <= tPos.y && tPos.y <= m_HitRect.yMax )
			{
				return true;
			}
			return false;
		}
	}

	//-------------
	private float CheckLimit( float n, float Min, float Max ){
		// Full movement inside the range and half outside it, which makes the drag stretch past
		// min or max.
		if( n < Min || Max < n ){ return 0.5f; } return 1.0f;
	}

	private bool IsLimitOver( float n, float Min, float Max ){
		if( n < Min || Max < n ){ return true; } return false;
	}

	/// <summary>
	/// Shrinks the magnitude by SpeedD but keeps the sign and stops at zero; for example -0.05 with
	/// 0.02 becomes -0.03.
	/// </summary>
	private float Slowdown( float Speed, float SpeedD ){
		float t_val = 1.0f;
		if( Speed < 0.0f ) t_val = -1.0f;
		Speed = Mathf.Abs( Speed );
		SpeedD = Mathf.Abs( SpeedD );
		Speed -= SpeedD * m_Adj;
		if( Speed <= 0.0f ){ return 0.0f; }
		return Speed * t_val;
	}

	/// <summary>
	/// Steps a value lying outside Min..Max back by DD toward the bound it crossed, and snaps to
	/// that bound once reached.
	/// </summary>
	private float CheckPos( float n, float DD, float Min, float Max ){
		if( n < Min ){
			n += DD * m_Adj;
			if( Min <= n ){ return Min; }
		}
		if( Max < n ){
			n -= DD * m_Adj;
			if( n <= Max ){
				return Max;
			}
		}
		return n;
	}


	//-------------

	public void InputCheck()
	{
		MoveFlick();
		CheckMoveFlick();
	}

	void Update()
	{
		//---------------------------------------
		//目的 → リストの画像が流石に量がとんでもないことになるので途中から
		//	 モノを表示しないようにする為、リストの画像の表示回数を計測すると
		//	 非常に重くなってしまったので、負荷をかけない方法で、どうにか動き
		//	 を止めれないかと考えた結果出来たバグ用アイテム（バグ防止用ともいう）
		//よーするになんかだめー

		if( Input.GetMouseButtonUp(0) )
		{
			m_MoveOK = false;
			m_TotalMove = 0.0f;
			m_FlickingTimer = 0.0f;
		}

		if( m_PosToOfsY < m_TotalMove )
		{
			m_FlickingTimer = 0.1f;
		}
		else
		{
			m_FlickingTimer -= Time.deltaTime;
		}
	}

	private void MoveFlick()
	{
		if( Input.GetMouseButtonDown(0) )
		{
			m_MoveOK = true;
			m_SrcPos = Input.mousePosition;
			// Divides by half the screen height and negates y, so one full screen height spans 2
			// units.
			m_SrcPos.x /= (Screen.height * 0.5f);
			m_SrcPos.y /= -(Screen.height * 0.5f);
			m_SrcPos.z /= (Screen.height * 0.5f);
			m_TotalMove = 0.0f;
		}
		bool bFlag = false;
		if( m_MoveOK && Input.GetMouseButton(0) )
		{
			if( isRectOK )
			{
				bFlag = true;
			}
		}

		m_Adj = 1.0f;
		if( bFlag == true )
		{
			Vector3 tPos = Input.mousePosition;
			tPos.x /= (Screen.height * 0.5f);
			tPos.y /= -(Screen.height * 0.5f);
			tPos.z /= (Screen.height * 0.5f);

			if( m_Down ){
				// Velocity is the previous pointer position minus the current one.
				m_DPos.x = (m_InputPos.x - tPos.x) / m_Adj;
				m_DPos.y = (m_InputPos.y - tPos.y) / m_Adj;
				m_Pos.x += m_DPos.x * CheckLimit( m_Pos.x, m_Min.x, m_Max.x );
				m_Pos.y += m_DPos.y * CheckLimit( m_Pos.y, m_Min.y, m_Max.y );
			}
			m_InputPos = tPos;
			m_Down = true;
			m_TotalMove = m_TotalMove > Vector3.Distance(m_SrcPos, tPos) ? m_TotalMove : Vector3.Distance(m_SrcPos, tPos);
			return;
		}
		// After release, an axis already out of range loses its velocity; otherwise pos coasts
		// while the velocity shrinks by dDPos each frame.
		m_Down = false;
		if( IsLimitOver( m_Pos.x, m_Min.x, m_Max.x ) ){ m_DPos.x = 0.0f; }
		if( IsLimitOver( m_Pos.y, m_Min.y, m_Max.y ) ){ m_DPos.y = 0.0f; }
		if( m_DPos.x != 0.0f || m_DPos.y != 0.0f ){
			m_Pos.x += m_DPos.x * CheckLimit( m_Pos.x, m_Min.x, m_Max.x ) * m_Adj;
			m_Pos.y += m_DPos.y * CheckLimit( m_Pos.y, m_Min.y, m_Max.y ) * m_Adj;
			m_DPos.x = Slowdown( m_DPos.x, m_DDPos.x );
			m_DPos.y = Slowdown( m_DPos.y, m_DDPos.y );
			return;
		}
		// Once stopped, pos returns to range at three times dDPos per frame. With 0.02, pos -0.1
		// and min 0 it goes to -0.04 and then snaps to 0.
		m_Pos.x = CheckPos( m_Pos.x, m_DDPos.x * 3.0f, m_Min.x, m_Max.x );
		m_Pos.y = CheckPos( m_Pos.y, m_DDPos.y * 3.0f, m_Min.y, m_Max.y );
	}

	public void CheckMoveFlick()
	{
		// A zero step size skips this block, which avoids dividing by zero.
		if(m_PosToOfsY != 0.0f)
		{
			if(m_CalcOfsPosMin)
			{
				// Example: pos.y 1.25, min.y 0.25 and step 0.3 give 3.33, which truncates to 3 and
				// is then clamped to 0..listOfsYMax.
				m_ListOfsY = (int)((m_Pos.y - m_Min.y) / m_PosToOfsY);
			}
			else
			{
				m_ListOfsY = (int)(m_Pos.y / m_PosToOfsY);
			}

			m_ListOfsY = m_ListOfsYMax < m_ListOfsY ? m_ListOfsYMax : m_ListOfsY;
			m_ListOfsY = 0.0f 		  > m_ListOfsY ? 0 			   : m_ListOfsY;
		}
	}

	public void SetRect( float Left, float Top, float Right, float Bottom )
	{
		m_HitRect = new Rect(Left, Top, Right - Left, Bottom - Top );	
	}
	//--------------

	public bool IsFlicking()
	{
		return 0.0f < m_FlickingTimer;
	}

	/// <summary>
	/// True while velocity remains or pos still lies outside min..max.
	/// </summary>
	public bool isMove(){
		return m_DPos != Vector2.zero ||
			IsLimitOver( m_Pos.x, m_Min.x, m_Max.x ) ||
			IsLimitOver( m_Pos.y, m_Min.y, m_Max.y );
	}
	
}

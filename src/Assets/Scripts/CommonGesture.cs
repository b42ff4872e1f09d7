/*
 * Tracks a drag in normalized screen units for one of two modes chosen by the caller: SetSwipeX
 * sets up horizontal paging and SetScrollY sets up vertical scrolling. Each frame Update runs the
 * mode's routine. A press inside TouchArea starts tracking, holding moves MoveXPos and MoveYPos by
 * the pointer delta, and release turns the recent deltas into a velocity. That velocity decays and
 * is pulled back inside the limits by Bound. In swipe mode the release also picks PageIndex and
 * glides MoveXPos to that page; decay only runs while DeltaTim is set above zero.
 */
using UnityEngine;

public class CommonGesture : MonoBehaviour
{
	/// <summary>
	/// Mode values for mType. Update's switch uses the literals 0, 1 and 2, so it matches only
	/// while these fields keep those values.
	/// </summary>
	public static int SCROLL	= 1;
	public static int PINCH		= 2;
	public static int SWIPE		= 0;
	//現画面のサイズ
	public Vector2 ScreenRate 	= new Vector2(1.0f,1.0f);
	//中心点ベクトル値
	public bool IsMov			{get; private set;}		//ドラッグ移動ありか
	public bool IsScroll		{get; private set;}		//ドラッグ継続中か
	//ページめくり
	public int PageIndex		{get; private set;}		//ページ番号
	public int PageMax			{get; private set;}		//ページ最大数
	//各アクセス項目
	public float MoveXPos		{get; set;}				//X移動ベクトル
	public float MoveYPos		{get; set;}				//Y移動ベクトル
	public float SwipeIntr		{get; set;}				//ページめくりのインターバル
	public Rect TouchArea		{get; set;}				//タッチ許可領域
	public float xMin			{get; set;}				//X移動限界値左
	public float yMin			{get; set;}				//Y移動限界値左
	public float xMax			{get; set;}				//X移動限界値右
	public float yMax			{get; set;}				//Y移動限界値右
	public bool XScroll			{get; set;}				//XScroll動作
	public bool YScroll			{get; set;}				//YScroll動作
	public float DeltaTim		{get; set;}				//前回からの時間
	//-------------
	private int mType;									//現在動作
	private bool m_TouchFlg;							//タッチ情報
	private Vector2 m_ScreenPosNorm;					//画面左下からの正規化された座標
	private Vector2 m_FirstTouch;						//タッチした位置
	private Vector2 m_DiffPos;							//移動情報
	private Vector2 m_OldTouch;							//前回タッチ情報
	/// <summary>
	/// The last m_DecMovNum drag deltas, newest at index 0; on release they are averaged into the
	/// coasting velocity.
	/// </summary>
	private Vector2[] m_DecMov;							//移動情報記録
	private float m_YMovDetection = 0.1f;				//縦移動検知
	private float m_XMovDetection = 0.1f;				//横移動検知
	private int m_DecMovNum = 5;						//移動情報記録数
	private float m_ScrollDecVal = 0.1f;				//スクロール減少値
	private float m_TouchDecTim;						//タッチ情報記録時間 
	private bool m_TouchFree;							//タッチ楽にして動いてる
	private bool m_PageMov;								//ページ移動中
	private Vector2 m_SwipeNextPos;						//スワイプ移動先
	private bool m_Enable;								//管理
	//-------------
	
	public void SetTouchArea(float left,float right , float top ,float bottom)
	{
		TouchArea = new Rect(left,top,right - left,bottom - top);
	}
	
	public void SetSwipeX(float min ,float max , float intr , int pageidx , int pagemax)
	{
		mType = SWIPE;
		XScroll = true;
		YScroll = false;
		xMin = min;
		xMax = max;
		// The interval is stored negated, so page n sits at -intr * n and moving forward a page
		// lowers MoveXPos; intr 2 puts page 3 at -6.
		SwipeIntr = -intr;
		PageIndex = pageidx;
		PageMax = pagemax;
		m_PageMov = false;
		m_TouchFree = false;
		IsScroll = false;
		IsMov = false;
		m_TouchFlg = false;
		DecMovClr();
		MoveXPos = SwipeIntr * PageIndex;
	}
	
	public void SetScrollY(float min ,float max)
	{
		mType = SCROLL;
		YScroll = true;
		XScroll = false;
		yMin = min;
		yMax = max;
		MoveXPos = 0;
		MoveYPos = 0;
		m_TouchFree = false;
		IsScroll = false;
		IsMov = false;
		m_TouchFlg = false;
		DecMovClr();
	}

	public void SetSwipePage(int pageidx)
	{
		PageIndex = pageidx;
		MoveXPos = SwipeIntr * PageIndex;
	}

	public void Clr()
	{
		m_PageMov = false;
		m_TouchFree = false;
		IsScroll = false;
		IsMov = false;
		m_TouchFlg = false;
		DecMovClr();
	}

	public void SetEnable( bool flg )
	{
		m_Enable = flg;
	}
	
	private void Start ()
	{
		// Enables the component here, which overrides any SetEnable(false) made before Start runs.
		m_Enable = true;
	}

	private void Update ()
	{
		if( !m_Enable ){ return; }
		
		// mType defaults to 0, so SwipeExe runs until either setup method is called.
		switch( mType ){
		case 0:		//SWIPE
			SwipeExe();
			break;
		case 1:		//SCROLL
			ScrollExe();
			break;
		case 2:		//PINCH
			break;
		}
	}
	
	private void SwipeExe()
	{
		if (Input.GetMouseButtonDown(0))
		{
			Vector2 norm = GetScreenNorm(Input.mousePosition);
			if(IsTouchArea(norm))
			{
				DecMovClr();
				m_TouchFree = false;
				m_FirstTouch = norm;
				m_PageMov = false;
				m_OldTouch = norm;
				m_TouchDecTim = 0;
				IsScroll = true;
				IsMov = false;
				m_TouchFlg = true;
			}
		}
		
		if( Input.GetMouseButton(0) && m_TouchFlg )
		{
			MovDetection();
			
			Vector2 norm = GetScreenNorm(Input.mousePosition);
			m_DiffPos = norm - m_OldTouch;
			
			// At or past a limit, the drag moves at half speed.
			if( MoveXPos <= xMin || MoveXPos >= xMax )
			{
				m_DiffPos.x /= 2;
			}
			if( MoveYPos <= yMin || MoveYPos >= yMax )
			{
				m_DiffPos.y /= 2;
			}
			
			MoveXPos += m_DiffPos.x;
			MoveYPos += m_DiffPos.y;
			
			// Clamps the drag to half a page past each limit. Since SwipeIntr is negative, this
			// range is xMin - intr/2 to xMax + intr/2, so intr 2 allows one unit of overshoot.
			if( MoveXPos < xMin + SwipeIntr/2)
			{
				MoveXPos = xMin + SwipeIntr/2;
			}
			if( MoveXPos > xMax - SwipeIntr/2)
			{
				MoveXPos = xMax - SwipeIntr/2;
			}
			
			m_OldTouch = norm;
			
			DecMovPos(m_DiffPos);
		}
		
		if( Input.GetMouseButtonUp(0) && m_TouchFlg )
		{
			m_TouchFlg = false;
			m_TouchFree = true;
			IsMov = false;
			m_DiffPos = AllDecMov();
			
			// Outside the limits no page is chosen and m_PageMov stays false, so only Bound's
			// pull-back applies.
			if( MoveXPos <= xMin || MoveXPos >= xMax )
			{
			}
			else if( m_DiffPos.x <= -0.1f )//前ページに
			{
				PageIndex++;
				if( PageIndex >= PageMax )
				{
					PageIndex = PageMax - 1;
				}
				m_PageMov = true;
			}
			else if( m_DiffPos.x >= 0.1f )//後ページへ
			{
				PageIndex--;
				if( PageIndex < 0 )
				{
					PageIndex = 0;
				}
				m_PageMov = true;
			}
			else{
				m_PageMov = true;
				// Slow releases are decided by position. With intr 2 on page 1 the midpoint toward
				// page 2 is -3. At -2.5, a finger ending right of its start goes back to page 0.
				// Past -3, a finger ending left of or at its start moves forward to page 2.
				if( IsSwipeRight(MoveXPos) ) //後ページへ
				{
					if( m_FirstTouch.x <= m_OldTouch.x )
					{
						PageIndex--;
						if( PageIndex < 0 )
						{
							PageIndex = 0;
						}
					}
				}
				else//前ページに
				{
					if( m_FirstTouch.x >= m_OldTouch.x )
					{
						PageIndex++;
						if( PageIndex >= PageMax )
						{
							PageIndex = PageMax - 1;
						}
					}
				}
			}

			// The velocity is cleared for a page move, so only the glide below moves MoveXPos.
			if( m_PageMov )
			{
				m_DiffPos.x = 0;
				m_DiffPos.y = 0;
			}
			m_SwipeNextPos.x	= PageIndex * SwipeIntr;
		}
		
		ScrollDecValue();
		
		if(m_TouchFree)
		{
			if(m_PageMov)
			{
				// Glides 0.5 units per frame toward the target page, regardless of frame time,
				// then snaps on reaching or passing it and ends the gesture.
				float sign = 1.0f;
				if(m_SwipeNextPos.x < MoveXPos)					{ sign = -1.0f; }
				
				float baseSpeed = 0.5f * sign;
				MoveXPos += baseSpeed;
				
				if(sign > 0.0f)
				{
					if(m_SwipeNextPos.x <= MoveXPos )
					{
						MoveXPos = m_SwipeNextPos.x;
						m_TouchFree = false;
						m_PageMov = false;
						IsScroll = false;
					}
				}
				else if(sign < 0.0f)
				{	
					if(m_SwipeNextPos.x >= MoveXPos)
					{
						MoveXPos = m_SwipeNextPos.x;
						m_TouchFree = false;
						m_PageMov = false;
						IsScroll = false;
					}	
				}
			}
			else
			{
			}
			
			MoveXPos += m_DiffPos.x;
			float  wPos = MoveXPos;
			// Bound returns true only on the frame it snaps to a limit, and that ends IsScroll.
			if(Bound(ref wPos,ref m_DiffPos.x , xMin, xMax , ScreenRate.x))
			{
				IsScroll = false;
			}
			MoveXPos = wPos;
			
			MoveYPos += m_DiffPos.y;
			wPos = MoveYPos;
			Bound(ref wPos,ref m_DiffPos.y , yMin, yMax , ScreenRate.y);
			MoveYPos = wPos;
		}
	}
	
	private void ScrollExe()
	{
		if (Input.GetMouseButtonDown(0))
		{
			Vector2 norm = GetScreenNorm(Input.mousePosition);
			if(IsTouchArea(norm))
			{
				DecMovClr();
				m_TouchFree = false;
				m_FirstTouch = norm;
				m_OldTouch = norm;
				m_TouchDecTim = 0;
				IsScroll = true;
				IsMov = false;
				m_TouchFlg = true;
			}
		}
		
		if( Input.GetMouseButton(0) && m_TouchFlg )
		{
			MovDetection();
			
			Vector2 norm = GetScreenNorm(Input.mousePosition);
			m_DiffPos = norm - m_OldTouch;
			
			if( MoveXPos <= xMin || MoveXPos >= xMax )
			{
				m_DiffPos.x /= 2;
			}
			if( MoveYPos <= yMin || MoveYPos >= yMax )
			{
				m_DiffPos.y /= 2;
			}
			
			MoveXPos += m_DiffPos.x;
			MoveYPos += m_DiffPos.y;
			m_OldTouch = norm;
			
			DecMovPos(m_DiffPos);
		}
		
		if( Input.GetMouseButtonUp(0) && m_TouchFlg )
		{
			m_TouchFlg = false;
			m_TouchFree = true;
			IsMov = false;
			m_DiffPos = AllDecMov();
		}
		
		ScrollDecValue();
		
		if(m_TouchFree)
		{
			MoveXPos += m_DiffPos.x;
			float  wPos = MoveXPos;
			Bound(ref wPos,ref m_DiffPos.x , xMin, xMax , ScreenRate.x);
			MoveXPos = wPos;
			
			MoveYPos += m_DiffPos.y;
			wPos = MoveYPos;
			Bound(ref wPos,ref m_DiffPos.y , yMin, yMax , ScreenRate.y);
			MoveYPos = wPos;
		}
	}
	
	
	private void DecMovClr()
	{
		m_DecMov = new Vector2[m_DecMovNum];
		for(int i = 0 ; i < m_DecMovNum ; i++)
		{
			m_DecMov[i] = Vector2.zero;
		}
	}
	
	private void DecMovPos(Vector2 mov)
	{
		// Shifts older entries toward the end, drops the oldest and stores the newest at index 0.
		for(int i = m_DecMovNum - 1 ; i >= 1 ; i--)
		{
			m_DecMov[i] = m_DecMov[i-1];
		}
		
		m_DecMov[0] = mov;
	}
	
	
	/// <summary>
	/// Adds each entry once, and again when its scrolling-axis component is at most a tenth of the
	/// screen size in pixels. The newest entry is added a third time under the same test, and the
	/// sum is divided by 5. Five x deltas of 0.05 give (10 × 0.05 + 0.05) / 5 = 0.11, enough to
	/// turn a page.
	/// </summary>
	private Vector2 AllDecMov()
	{
		Vector2 all = Vector2.zero;
		
		for(int i = 0 ; i < m_DecMovNum ; i++)
		{
			if( XScroll )
			{
				if( Screen.width/10f >= m_DecMov[i].x )
				{
					all += m_DecMov[i];
				}
			}
			else if( YScroll )
			{
				if( Screen.height/10f >= m_DecMov[i].y )
				{
					all += m_DecMov[i];
				}
			}
			
			all += m_DecMov[i];
		}
		
		if( XScroll )
		{
			if( Screen.width/10f >= m_DecMov[0].x )
			{
				all += m_DecMov[0];
			}
		}
		else if( YScroll )
		{
			if( Screen.height/10f >= m_DecMov[0].y )
			{
				all += m_DecMov[0];
			}
		}
		
		all /= m_DecMovNum;
		
		return all;
	}
	
	private Vector2 GetScreenNorm( Vector3 inputpos)
	{
		Vector2 backpos;
		Vector2 screen = new Vector2(0,0);
		
		// Maps pixels to -1..1 from the screen centre, then scales by ScreenRate; Screen.width/2
		// is integer division.
		screen.x = inputpos.x - (Screen.width/2);
		screen.y = inputpos.y - (Screen.height/2);
		
		Vector2 screennorm = new Vector2( (Screen.width/2) , (Screen.height/2) );
		
		backpos = new Vector2(screen.x / screennorm.x, screen.y / screennorm.y);
		
		backpos.x *= ScreenRate.x;
		backpos.y *= ScreenRate.y;	
		
		return backpos;
	}
	
	private bool IsTouchArea(Vector2 pos)
	{
		// TouchArea is tested with y pointing down, so y is flipped first.
		pos.y = -pos.y;
		
		bool bcheck = false;	
		
		if ( TouchArea.xMin <= pos.x && TouchArea.xMax >= pos.x)
		{
			if ( TouchArea.yMin <= pos.y && TouchArea.yMax >= pos.y)
			{
				bcheck = true;
			}
		}
		
		return bcheck;              
	}
	
	/// <summary>
	/// Outside min..max, the velocity halves each frame and is zeroed once within 0.01 of zero.
	/// Then pos closes a third of its gap each frame and snaps within screenrate/100. For example,
	/// min 0, pos -0.3 and rate 1 give -0.2, then -0.133, and so on.
	/// </summary>
	private bool Bound(ref float pos , ref float decval , float min , float max , float screenrate)
	{
		bool backF = false;
		
		if(pos < min )
		{	
			if(decval != 0)
			{
				decval -= decval / 2;
			}
			
			if( decval > 0 )
			{
				if( decval <= 0.01f)
				{
					decval = 0.0f;
				}
			}
			else if( decval < 0 )
			{
				if(decval >= -0.01f)
				{
					decval = 0.0f;
				}
			}
			
			
			if( decval == 0)
			{
				if( pos != min )
				{
					pos += (min - pos) / 3;
					if( pos >= min - (screenrate/100))
					{
						pos = min;
						backF = true;
					}
				}
			}
		}
		else if( pos > max)
		{
			if(decval != 0)
			{
				decval -= decval / 2;
			}
			if( decval > 0 )
			{
				if( decval <= 0.01f)
				{
					decval = 0.0f;
				}
			}
			else if( decval < 0 )
			{
				if(decval >= -0.01f)
				{
					decval = 0.0f;
				}
			}
			
			if( decval == 0)
			{
				if( pos != max )
				{
					pos += (max - pos) / 3;
					if( pos <= max + (screenrate/100))
					{
						pos = max;
						backF = true;
					}
				}
			}
		}
		
		return backF;
	}
	
	private void ScrollDecValue()
	{
		// Moves each velocity component toward zero by m_ScrollDecVal * DeltaTim without crossing
		// zero; with DeltaTim at 0 nothing decays.
		if( m_DiffPos.x > 0)
		{
			m_DiffPos.x -= m_ScrollDecVal * DeltaTim;
			if(m_DiffPos.x < 0)
			{
				m_DiffPos.x = 0;
			}
		}
		else if( m_DiffPos.x < 0)
		{
			m_DiffPos.x += m_ScrollDecVal * DeltaTim;
			if(m_DiffPos.x > 0)
			{
				m_DiffPos.x = 0;
			}
		}	
		
		if( m_DiffPos.y > 0)
		{
			m_DiffPos.y -= m_ScrollDecVal * DeltaTim;
			if(m_DiffPos.y < 0)
			{
				m_DiffPos.y = 0;
			}
		}
		else if( m_DiffPos.y < 0)
		{
			m_DiffPos.y += m_ScrollDecVal * DeltaTim;
			if(m_DiffPos.y > 0)
			{
				m_DiffPos.y = 0;
			}
		}
	}
	
	private void MovDetection()
	{
		// IsMov becomes true once the pointer is 0.1 units from the press on an enabled axis, and
		// stays true until the next press or release.
		if( Input.GetMouseButton(0))
		{
			Vector2 norm = GetScreenNorm(Input.mousePosition);
			norm = m_FirstTouch - norm;
			
			if(norm.x < 0)
			{
				norm.x = -norm.x;
			}
			if(norm.y < 0)
			{
				norm.y = -norm.y;
			}
			
			if(XScroll)
			{
				if(norm.x >= m_XMovDetection)
				{
					IsMov = true;
				}
			}
			
			if(YScroll)
			{
				if(norm.y >= m_YMovDetection)
				{
					IsMov = true;
				}
			}
		}
		
	}
	
	private bool IsSwipeRight(float x)
	{
		bool bright = false;
		
		// The midpoint between the current page and the next, for example -3 for SwipeIntr -2 on
		// page 1.
		float halfpos = SwipeIntr * PageIndex;
		halfpos += SwipeIntr * 0.5f;
		
		if(halfpos <= x)
		{
			bright = true;
		}
		
		return bright;
	}
}

using UnityEngine;

/// <summary>
/// 動画時系列スクリプト
/// </summary>
public class MovieScript : MonoBehaviour
{
		/// <summary>
		/// Entry types. Update matches them as the literals 0, 1 and 2, so changing a value here
		/// means changing that switch too.
		/// </summary>
		public static readonly int TIM = 0;
		public static readonly int STR = 1;
		public static readonly int POS = 2;
		/// <summary>
		/// END has no case in Update, so the script stops on it. Every table must end with one, or
		/// the index runs past the array.
		/// </summary>
		public static readonly int END = 10;

		/// <summary>
		/// One script step. For TIM and STR entries, m_tim is a point on the timeline, not a delay:
		/// steps at 1.0 and 3.0 fire two seconds apart.
		/// </summary>
		public class Data
		{
				public int m_type;		//タイプ
				public float m_tim;		//時間
				public int m_index;		//テーブルインデックス
				public string m_str;	//文字列
				public Vector3 m_pos;	//座標
		
				/// <summary>
				/// 指定時間待ち
				/// </summary>
				/// <param name="t">T.</param>
				/// <param name="tim">Tim.</param>
				public Data (int t, float tim)
				{
						m_type = t;
						m_tim = tim;
				}
		
				/// <summary>
				/// 文字列
				/// </summary>
				/// <param name="t">T.</param>
				/// <param name="s">文字列</param>
				public Data (int t, string s, float timline)
				{
						m_type = t;
						m_str = s;
						m_tim = timline;
				}
		
				/// <summary>
				/// 座標指定
				/// </summary>
				/// <param name="t">T.</param>
				/// <param name="x">X.</param>
				/// <param name="y">The y coordinate.</param>
				public Data (int t, float x, float y)
				{
						// m_tim stays 0 here. A POS entry is applied on the frame it becomes
						// current.
						m_type = t;
			
						Vector3 v = new Vector3 (x, y, 0.0f);
						m_pos = v;
				}

				/// <summary>
				/// 標準コンストラクタ
				/// </summary>
				/// <param name="t">T.</param>
				public Data (int t)
				{
						m_type = t;
				}

		}
		
		private Data[] m_DataTbl;	//スクリプトデータテーブル
		private int m_DataIdx;	//テーブルインデックス
		private int mState;		//ある決められた処理を受け持つのではなく、全体のプロセス
		private float mTimeLine;	//演出スクリプトのためのタイムライン
		private MovieText mMText;	//文字ボックス

		/// <summary>
		/// スクリプトデータ
		/// </summary>
		/// <param name="d">D.</param>
		public void SetScript (Data[] d)
		{
				// The index is not reset here, so play continues from the current entry.
				m_DataTbl = d;
		}
		
		void Awake ()
		{
				m_DataTbl = null;
				m_DataIdx = 0;
				// STR and POS entries need a MovieText on the same GameObject.
				mMText = GetComponent<MovieText> ();
		}

		// Use this for initialization
		void Start ()
		{
				mState = 0;
				mTimeLine = 0.0f;
				m_DataIdx = 0;
		}
	
		// Update is called once per frame
		void Update ()
		{
				if (m_DataTbl == null) {
						return;
				}

				// The timeline counts only while a table is set and is never reset, so entry times
				// are measured from the first frame with a table.
				mTimeLine += Time.deltaTime;

				// At most one entry completes per frame, so several entries that are due advance
				// one per frame.
				switch (m_DataTbl [m_DataIdx].m_type) {
				case 0:
						if (Timer (m_DataTbl [m_DataIdx])) {
								NextState ();
						}
						break;
				case 1:
						if (StringExe (m_DataTbl [m_DataIdx])) {
								NextState ();
						}
						break;
				case 2:
						if (SetPosition (m_DataTbl [m_DataIdx])) {
								NextState ();
						}
						break;
				}
		}
		
		/// <summary>
		/// セッティング時間分待つ
		/// </summary>
		/// <param name="dat">Dat.</param>
		private bool Timer (Data dat)
		{
				bool ret = false;
		
				switch (mState) {
				case 0:
						if (dat.m_tim <= mTimeLine) {
								ret = true;
						}
						break;
				case 1:
						break;
				}
		
				return ret;
		}
		
		/// <summary>
		/// 文字列
		/// </summary>
		/// <param name="dat">Dat.</param>
		private bool StringExe (Data dat)
		{
				bool ret = false;
		
				switch (mState) {
				case 0:
						if (dat.m_tim <= mTimeLine) {
								mMText.SetText (dat.m_str);
								ret = true;
						}
						break;
				}
		
				return ret;
		}

		/// <summary>
		/// 文字ボックスの位置指定
		/// </summary>
		/// <returns><c>true</c>, if position was set, <c>false</c> otherwise.</returns>
		/// <param name="dat">Dat.</param>
		private bool SetPosition (Data dat)
		{
				bool ret = true;
		
				mMText.SetPosition (dat.m_pos.x, dat.m_pos.y);

				return ret;
		}

		/// <summary>
		/// 次のデータに進める
		/// </summary>
		private void NextState ()
		{
				mState = 0;
				m_DataIdx++;
		}

}

/*
 * Rotates Android banner ads between a native AdMob banner and a MelletiaAd component drawn in
 * OnGUI, through one persistent MelletiaBannerView. Start copies the static settings from
 * MelletiaBannerViewIni and creates both banners. Each Update then asks MelletiaAd for an ad type,
 * shows it through Disp, and counts down that type's time_sec before moving to the next one.
 * MelletiaAd must sit on the same GameObject: Awake fetches it and later steps use it without a
 * null check. Static methods let other scripts read tap and visibility state, toggle the banner
 * and override the resolution through the single instance.
 */
using UnityEngine;

#region MelletiaBannerViewIni
// このクラスに静的(static)な編集項目が定義されています
// 必要に応じて変更してください
public class MelletiaBannerViewIni
{
    // ２つのスクリプトはこのフォルダ内に保存してください
    // MELLETIA_CoreCode_Unity3D.cs
    // AndroidAdMob.cs

    // 以下数値を編集してください
    public static int m_IniMelletiaAppliID = 14;

    /// <summary>
    /// Start reads these settings once, so changing them after Start does not affect a banner that
    /// is already running.
    /// </summary>
    public static MelletiaBannerView.ePosType m_IniPosType = MelletiaBannerView.ePosType.BottomCenter;

    /// <summary>
    /// Stays 0 unless set here, and is passed to MelletiaAd.Create as the banner height.
    /// </summary>
    public static int m_IniBannerHeightSize;

    public static bool m_IniBannerHeightiAdAdjust = true;

    // AdMobのアカウントを挿入してください
    public static string m_IniAdMobPublisherID_IOS = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
    /// <summary>
    /// Start reads only this Android ID, and it goes to both AdMob.Create and MelletiaAd.Create.
    /// </summary>
    public static string m_IniAdMobPublisherID_ANDROID = "ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY";

    // MelletiaBannerView.eSizeType.iAd_Portrait から MelletiaBannerView.eSizeType.AdMob_728x90 から数値を設定してください
    public static MelletiaBannerView.eSizeType m_IniSizeType_iAd;
    /// <summary>
    /// Only the four AdMob_ values map to a native size in Start_AdMob; any other value leaves size
    /// 0, the same as 320x50.
    /// </summary>
    public static MelletiaBannerView.eSizeType m_IniSizeType_AdMob = MelletiaBannerView.eSizeType.AdMob_320x50;
    public static MelletiaBannerView.eSizeType m_IniSizeType_MelletiaAd = MelletiaBannerView.eSizeType.MelletiaAd_320x50;

    /// <summary>
    /// Passed unchanged as the last argument of MelletiaAd.Create.
    /// </summary>
    public static bool m_IniMelletiaAdParentGate;
}
#endregion

#region MelletiaBannerView
// バナー枠管理スクリプト

public class MelletiaBannerView : MonoBehaviour {

	// 編集ここから

	// バナー位置
	public enum ePosType {
        TopLeft, TopCenter, TopRight,
		BottomLeft, BottomCenter, BottomRight,
    }

	// iAd と AdMob のサイズ
	public enum eSizeType {
        iAd_Portrait, iAd_Landscape, 
		AdMob_320x50,AdMob_300x250, AdMob_468x60, AdMob_728x90,
		MelletiaAd_320x50,MelletiaAd_728x90,
    }

	// バナータイプ・状態
	enum eState
	{
		/// <summary>
		/// None means no ad has been chosen yet; Update then calls NextAd, which restarts from
		/// GetAdTypeFirst.
		/// </summary>
		iAd,AdMob,Melletia,
		None
	}

	// iOS の AdMob ステータス
	enum eAdmobIosState
	{
		/// <summary>
		/// Load means the AdMob banner has neither received an ad nor failed yet; Update shows the
		/// MelletiaAd banner meanwhile.
		/// </summary>
		Failed,Success,Load,
	}

	// 編集ここまで

	private static MelletiaBannerView s_Instance = null;

	// MelletiaBannerViewIni.csの値を反映しました
	private string m_AdMobPublisherID;	
	private bool m_admob_create = false;
	private int m_BannerHeightSize;
   private DeviceOrientation m_MelletiaDeviceOrientation;

	private MelletiaAd m_MelletiaAd;			// Prop広告
	eState m_State = eState.None;		// バナー状態
	ePosType m_PosType = ePosType.BottomCenter;
	eSizeType m_SizeType_AdMob = eSizeType.AdMob_320x50;
	/// <summary>
	/// GetAdTypeNext advances this by ref; setVisible does not reset it.
	/// </summary>
	private int m_ad_idx;		// 広告インデックス
	/// <summary>
	/// Seconds left for the current ad, set from time_sec in NextAd; once it is below zero Update
	/// moves on.
	/// </summary>
	private float m_ad_timer;	// 広告時間

	// バナー表示・非表示
	private bool m_visible = true;
    #region Unity
    void Awake()
    {
        // The first instance survives scene loads and later duplicates are destroyed, but Destroy
        // takes effect only at the end of the frame, so a duplicate still runs the component
        // lookup below.
        if (null == s_Instance)
        {
            s_Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (this != s_Instance)
        {
            Destroy(gameObject);
        }

		m_MelletiaAd = gameObject.GetComponent("MelletiaAd") as MelletiaAd;
        // Seeds MelletiaAd's resolution from the real screen; SetResolution can replace these
        // values later.
        m_MelletiaAd.screen_width = Screen.width;
        m_MelletiaAd.screen_height = Screen.height;
    }
	
	// 初期化
	void Start()
	{
		m_AdMobPublisherID = MelletiaBannerViewIni.m_IniAdMobPublisherID_ANDROID;
		m_SizeType_AdMob = MelletiaBannerViewIni.m_IniSizeType_AdMob;
		m_PosType = MelletiaBannerViewIni.m_IniPosType;
		m_BannerHeightSize = MelletiaBannerViewIni.m_IniBannerHeightSize;
        MelletiaAd.SetMelletiaUID(MelletiaBannerViewIni.m_IniMelletiaAppliID);

		Start_iAd();
		Start_AdMob();
		Start_MelletiaAd();
		// m_State is still None here, so this hides both freshly created banners until the first
		// Update picks an ad.
		Disp(m_State);
	}

	void OnDestroy()
	{
		if(this != s_Instance){ return; }	// 重複して消されたものは表示中のバナーに触らない
		AndroidAdMob.InVisible();
		m_MelletiaAd.Hide();

	}

	void Update()
	{
		// バナー不可表示は処理しない
		if(m_visible == false){ return; }

		// 最初の広告
		if(m_State == eState.None)
		{
			NextAd();
		}

		switch (m_State)
		{
			// iOS iAd
		case eState.iAd:
			// 失敗したら時間をリセット
			if (Update_iAd() == false)
			{
				// The timer is zeroed and then reduced by deltaTime below, so unless a banner is
				// being pressed it is negative at the end check and NextAd runs in this same
				// frame.
				m_ad_timer = 0;
			}
			break;
			// ANDROID AdMob
		case eState.AdMob:
			// A received ad hides MelletiaAd. A failure hides AdMob (inside Update_AdMob) and
			// zeroes the timer. While AdMob is still loading, MelletiaAd is shown in its place.
			eAdmobIosState sts = Update_AdMob();
			// 失敗したら時間をリセット
			if(sts == eAdmobIosState.Failed)
			{
				m_ad_timer = 0;
			}
			// 成功したらPropeは消す
			if(sts == eAdmobIosState.Success)
			{
				m_MelletiaAd.Hide();
			}
			// Propeを表示する
			if(sts == eAdmobIosState.Load)
			{
				m_MelletiaAd.Show();
			}
			break;
		case eState.Melletia:
			break;

		}

		// バナータップ中は広告時間更新しない
		if(IsBannerClick() == false)
		{
			// 広告時間
			m_ad_timer -= Time.deltaTime;
		}

		// 縦横判定処理
       if(m_MelletiaDeviceOrientation != Input.deviceOrientation)
       {
           // Recalculates the MelletiaAd rectangle only when the orientation changes, not on every
           // frame.
           m_MelletiaDeviceOrientation = Input.deviceOrientation;
		   bool orientationUD = false;
           // PROPE側計算
		   if (orientationUD == false)
           {
              m_MelletiaAd.CalcRect(-1);
           }
         
       }

        // バナー実行 
		// 広告表示できない時は次へ
        if(m_MelletiaAd.Exec() == false)
        {
			// Example: with time_sec 30, NextAd runs after about 30 s of frames in which no banner
			// is pressed; if Exec returns false, NextAd runs at once whatever the timer says.
			NextAd();
        }
		// 指定秒数以上時は次へ
		else if(m_ad_timer < 0)
		{
			NextAd();
		}
	}

	void OnGUI()
	{
		// A lower GUI.depth draws over OnGUI output from scripts with a higher depth, which keeps
		// this banner above the game's own GUI.
		GUI.depth = -1000;

		// PROPE側表示処理
		m_MelletiaAd.Draw();

	}
    #endregion
    #region iAd
	void Start_iAd()
	{
	}
	bool Update_iAd()
	{
		return false;
	}


    #endregion

    #region AdMob

	void Start_AdMob()
	{
		// Keeps the native banner from being created twice; DeleteAdMob_IOS clears this flag.
		if (m_admob_create == true) { return; } 
		
		// Example: AdMob_468x60 gives size 2, and BottomCenter gives pos AndroidAdMob.BOTTOM |
		// AndroidAdMob.CENTER, with the flags combined by bitwise OR.
		int size = 0;
		switch (m_SizeType_AdMob)
		{
		case eSizeType.AdMob_320x50: size = 0;break;
		case eSizeType.AdMob_300x250: size = 1;break;
		case eSizeType.AdMob_468x60: size = 2;break;
		case eSizeType.AdMob_728x90: size = 3;break;
		}
		// PosType
		// 0-5
		int pos = 0;
		switch (m_PosType)
		{
		case ePosType.TopLeft:pos = AndroidAdMob.TOP | AndroidAdMob.LEFT;break;
		case ePosType.TopCenter: pos = AndroidAdMob.TOP | AndroidAdMob.CENTER; break;
		case ePosType.TopRight: pos = AndroidAdMob.TOP | AndroidAdMob.RIGHT; break;
		case ePosType.BottomLeft:pos = AndroidAdMob.BOTTOM | AndroidAdMob.LEFT;break;
		case ePosType.BottomCenter: pos = AndroidAdMob.BOTTOM | AndroidAdMob.CENTER; break;
		case ePosType.BottomRight: pos = AndroidAdMob.BOTTOM | AndroidAdMob.RIGHT; break;
		}

		AndroidAdMob.Create(pos,size,m_AdMobPublisherID);
		AndroidAdMob.Visible();
		m_admob_create = true;
		
	}

	eAdmobIosState Update_AdMob()
	{
		// 受信・初回表示処理
		if(AndroidAdMob.Recieve() == 1)
		{
			return eAdmobIosState.Success;
		}

		// 読み込み失敗
		if (AndroidAdMob.Failed() != 0)
		{
			AndroidAdMob.InVisible();
			return eAdmobIosState.Failed;
		}

        // ロード中
		return eAdmobIosState.Load;

	}
    #endregion

    #region Melletia

    void Start_MelletiaAd()
    {
		// The position is passed as its enum index, from TopLeft 0 to BottomRight 5 in declared
		// order.
		m_MelletiaAd.Create(m_AdMobPublisherID,(int)m_PosType,m_BannerHeightSize, MelletiaBannerViewIni.m_IniMelletiaAdParentGate);
    }
    #endregion

    #region other

    // 次の広告へ遷移
		void NextAd()
		{
			// 最初
			MelletiaAdConf.AdType setting_adtype = null;
            // After state None the sequence restarts with GetAdTypeFirst; later calls let
            // GetAdTypeNext advance m_ad_idx.
            if (m_State == eState.None)
			{                 
				setting_adtype = m_MelletiaAd.GetAdTypeFirst();
			}
			else
			{
                setting_adtype = m_MelletiaAd.GetAdTypeNext(ref m_ad_idx);
			}

			// 取得済みタイプ
			if(setting_adtype != null)
			{                
				// A null type leaves state and timer as they were, so a negative timer makes
				// Update call NextAd again on the next frame. An ad_type other than these three
				// keeps the old state but still re-runs Disp and resets the timer.
				if(setting_adtype.ad_type == MelletiaAdConf.eAdType.ADMOB)
				{
					m_State = eState.AdMob;
				}
				else if (setting_adtype.ad_type == MelletiaAdConf.eAdType.IAD)
				{
					m_State = eState.iAd;
				}
				else if (setting_adtype.ad_type == MelletiaAdConf.eAdType.MELLETIA)
				{
					m_State = eState.Melletia;
				}
			
				Disp(m_State);

                // 広告切り替え時間を設定
                m_ad_timer = setting_adtype.time_sec;
			}
	}

    // バナー表示処理
    private void Disp(eState a_state)
    {
        // 非表示
        if (a_state == eState.None)
        {
            // eState.iAd has no branch here, so choosing it leaves both banners as they were.
            AndroidAdMob.InVisible();
            m_MelletiaAd.Hide();
        }

        // AdMob
        if (a_state == eState.AdMob)
        {
            AndroidAdMob.Visible();
            m_MelletiaAd.Hide();
        }

        // Melletia
        if (a_state == eState.Melletia)
        {
            AndroidAdMob.InVisible();
            m_MelletiaAd.Show();

        }

    }

	void DeleteAdMob_IOS()
	{
		if(m_admob_create == false)
		{
			return;
		}
		m_admob_create = false;
	}



	// 解像度計算(IOS用
	private float GetRetinaScale()
	{
		// Any resolution not listed below keeps the default scale 2.
		float ret = 2;
		int width = (int)m_MelletiaAd.screen_width;
		int height = (int)m_MelletiaAd.screen_height;
		// The swap makes width the shorter side, so the check ignores orientation; for example,
		// 1024x768 becomes 768x1024 and gives 1.
		if (width > height)
		{
			int tmp = width;
			width = height;
			height = tmp;
		}

		if (width == 320 && height == 480)
		{
			ret = 1;
		}
		if (width == 640 && height == 960)
		{
			ret = 2;
		}
		if (width == 640 && height == 1136)
		{
			ret = 2;
		}
		if (width == 768 && height == 1024)
		{
			ret = 1;
		}

		return ret;

	}



	// 外部ツールバナーをタップしているか
	// 外部スクリプトから呼び出し
	public static bool IsBannerClick()
    {
		// Other scripts can call this statically, and Update uses it to pause the ad timer while a
		// banner is pressed.
		if (s_Instance == null)
		{
			return false;
		}

         if (s_Instance.m_MelletiaAd != null)
           return s_Instance.m_MelletiaAd.IsBannerClick();

		return false;
    }

	// 戻りで広告飛べるようにする
	public static void BannerJump(bool a_jump)
	{
		if (s_Instance == null)
		{
			return;
		}

		if (s_Instance.m_MelletiaAd != null)
			s_Instance.m_MelletiaAd.BannerJump(a_jump);
	}


	private void iAdVisible(bool a_sw)
	{
	}


	private void setVisible(bool a_sw)
	{
		// Turning visibility off hides both banners, and Update then returns early. Turning it on
		// resets state to None, so the next Update starts again from GetAdTypeFirst.
		m_visible = a_sw;
		if (a_sw == false)
		{
            AndroidAdMob.InVisible();
            m_MelletiaAd.Hide();
		}
		else
		{
			m_State = eState.None;
		}
	}

	static public void SetVisible(bool a_sw)
	{
		if (s_Instance == null)
		{
			return;
		}

		s_Instance.setVisible(a_sw);
	}

	static public bool IsVisible()
	{
		if (s_Instance == null)
		{
			return false;
		}

		return s_Instance.m_visible;
	}

	// 解像度指定
	static public void SetResolution(float w,float h)
	{
		if (s_Instance == null)
		{
			return;
		}
		if (s_Instance.m_MelletiaAd == null)
		{
			return;
		}

		// Replaces the size seeded from Screen in Awake; GetRetinaScale reads these values.
		s_Instance.m_MelletiaAd.screen_width = w;
		s_Instance.m_MelletiaAd.screen_height = h;
	}

    #endregion
}
#endregion

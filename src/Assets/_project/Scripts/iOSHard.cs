/*
 * Maps SystemInfo.deviceModel to a device type constant. Initialize searches ModelTbl and uses the
 * same index in TypeTbl, so both tables must stay the same length and order. Any model not listed
 * gives DEVICE_UNKNOWN, and so does a missing Initialize call.
 */
using UnityEngine;

/// iOS端末の型番判定
public static class iOSHard {
	public const int DEVICE_UNKNOWN			= 0;
	public const int DEVICE_IPHONE3GS		= 1;
	public const int DEVICE_IPHONE4			= 2;
	public const int DEVICE_IPHONE4S		= 3;
	public const int DEVICE_IPHONE5			= 4;
	public const int DEVICE_TOUCHLATE2009	= 5;
	public const int DEVICE_TOUCH4			= 6;
	public const int DEVICE_TOUCH5			= 7;
	public const int DEVICE_IPAD			= 8;
	public const int DEVICE_IPAD2			= 9;
	public const int DEVICE_IPADMINI		= 10;
	public const int DEVICE_IPAD3			= 11;
	public const int DEVICE_IPAD4			= 12;

	///< 機種名(SystemInfo.deviceModel)と型番
	private static readonly string[] ModelTbl = {
		"iPhone2,1", "iPhone3,1", "iPhone3,2", "iPhone3,3", "iPhone4,1", "iPhone5,1", "iPhone5,2",
		"iPod3,1", "iPod4,1", "iPod5,1",
		"iPad1,1", "iPad2,1", "iPad2,2", "iPad2,3", "iPad2,4", "iPad2,5", "iPad2,6", "iPad2,7",
		"iPad3,1", "iPad3,2", "iPad3,3", "iPad3,4", "iPad3,5", "iPad3,6",
	};
	/// <summary>
	/// Parallel to ModelTbl: 24 entries each, e.g. index 1 is iPhone3,1 and gives DEVICE_IPHONE4.
	/// </summary>
	private static readonly int[] TypeTbl = {
		DEVICE_IPHONE3GS, DEVICE_IPHONE4, DEVICE_IPHONE4, DEVICE_IPHONE4, DEVICE_IPHONE4S, DEVICE_IPHONE5, DEVICE_IPHONE5,
		DEVICE_TOUCHLATE2009, DEVICE_TOUCH4, DEVICE_TOUCH5,
		DEVICE_IPAD, DEVICE_IPAD2, DEVICE_IPAD2, DEVICE_IPAD2, DEVICE_IPAD2, DEVICE_IPADMINI, DEVICE_IPADMINI, DEVICE_IPADMINI,
		DEVICE_IPAD3, DEVICE_IPAD3, DEVICE_IPAD3, DEVICE_IPAD4, DEVICE_IPAD4, DEVICE_IPAD4,
	};

	private static int m_HardType = DEVICE_UNKNOWN;

	public static void Initialize(){
		m_HardType = DEVICE_UNKNOWN;
		// IndexOf returns -1 when the model is not listed, so m_HardType stays unknown.
		int idx = System.Array.IndexOf( ModelTbl, SystemInfo.deviceModel );
		if( idx >= 0 ){
			m_HardType = TypeTbl[idx];
		}
	}

	public static int GetHardWareType(){
		return m_HardType;
	}
}

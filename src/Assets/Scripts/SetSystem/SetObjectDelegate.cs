// SetObjectのBridgeコネクション
public delegate void SetWorkIntDelegate(int value);
/// <summary>
/// Float and string counterparts of SetWorkIntDelegate, each taking the new work value.
/// </summary>
public delegate void SetWorkFloatDelegate(float value);
public delegate void SetWorkStringDelegate(string value);
public delegate void CloseDelegate();
public delegate void EventIntDelegate(int w);

// 非同期読み込みの完了通知
public delegate void SetSystemLoadFileCB();
// 非同期読み込み (ワーカースレッドで呼ぶ)
public delegate bool SetSystemLoadFileCallDelegate(SetLoad.LoadBuff buff);

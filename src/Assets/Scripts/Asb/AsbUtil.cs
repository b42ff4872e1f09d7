/*
 * Returns the prefab or effect GameObject for a placed object's resource number, asking
 * SetSystemMgr for the asset name and the bundle file.
 */
using UnityEngine;

/// 置かれたオブジェクトのアセットバンドル (SetObjectの資源NOのプレハブ)
public static class AsbUtil
{
	public static GameObject GetAsbGameObject(GameObject obj, int no)
	{
		return AsbLoadMgr.GetGameObject(SetSystemMgr.GetAssetName(obj, no), SetSystemMgr.GetAsbFile(obj, no));
	}

	public static GameObject GetAsbEffObject(GameObject obj, int no)
	{
		return AsbLoadMgr.GetGameObject(SetSystemMgr.GetEffAssetName(obj, no), SetSystemMgr.GetEffAsbFile(obj, no));
	}
}

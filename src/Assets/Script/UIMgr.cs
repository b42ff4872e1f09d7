/*
 * Converts between screen pixels, a base layout and the current UI camera space, and sets tk2d
 * text. Awake records the base game screen size, spawns the fade and flash prefabs and caches the
 * GUI camera. Start derives the current half-extents from the resolution aspect ratio and the
 * GUI_Camera orthographic size, plus base-to-current rates, then disables the component. Every
 * conversion reads these statics, so a call made before this Start sees zeros.
 */
using UnityEngine;

public class UIMgr : MonoBehaviour {

	//=====================================
	// 描画位置計算
	private static float UIScreenWidth;
	private static float UIScreenHeight;
	
	// スクリーンサイズ
	
	/// <summary>
	/// ベーススクリーン横
	/// </summary>
	private static float UIBaseX;
	
	/// <summary>
	/// ベーススクリーン縦
	/// </summary>
	private static float UIBaseY;
	
	/// <summary>
	/// 横
	/// </summary>
	private static float UIBaseScreenX;
	
	/// <summary>
	/// ベーススクリーン縦画面比
	/// </summary>
	private static float UIBaseScreenY;

	
	/// <summary>
	/// ベーススクリーン横画面比
	/// </summary>
	private static float UIRateX;
	
	/// <summary>
	/// 現在スクリーン縦画面比
	/// </summary>
	private static float UIRateY;
	
	/// <summary>
	/// Cached in Awake from the object named GUI_Camera; stays null when that object or its Camera
	/// is absent.
	/// </summary>
	private static Camera mUICam;
	
	//=====================================
	
	//=====================================
	//画面サイズ
	public static float UIWidth(){
		return UIScreenWidth;	
	}
	
	public static float UIHeight(){
		return UIScreenHeight;	
	}
	
	public static float GetUIRateX(){
		return UIRateX;
	}
	
	public static float GetUIRateY(){
		return UIRateY;
	}
	//=====================================
	
	//=====================================
	//タッチポイントの変換
	public static Vector3 ScreenToUIPos( Vector3 spos)
	{
		// The pixel offset from the screen centre is divided by half the resolution, giving -1..1,
		// then scaled by the current half-extent. Example: width 1920 and x 1440 give 480/960 =
		// 0.5, times UIScreenWidth; z stays 0.
		Vector3	touchpos = new Vector3();
		//中央を基準にする
		touchpos.x = spos.x - GameGlobal.ResolutionWidth / 2f;
		//解像度比にする
		touchpos.x = touchpos.x / (GameGlobal.ResolutionWidth / 2f);
		//外部ビュー倍率
		touchpos.x *= UIScreenWidth;
		
		//中央を基準にする
		touchpos.y = spos.y - GameGlobal.ResolutionHeight / 2f;
		//解像度比にする
		touchpos.y = touchpos.y / (GameGlobal.ResolutionHeight / 2f);
		//外部ビュー倍率
		touchpos.y *= UIScreenHeight;
		return touchpos;
	}
	//=====================================
	
	//=====================================
	//座標変換
	public static void UIPosCnv(Transform trn){
		// Rescales x from the base half-width to the current one. Example: base 1.778 and current
		// 1.333 turn x 1.0 into 0.5625 × 1.333 = 0.75.
		Vector3 pos = trn.localPosition;
		
		float px = pos.x / UIBaseScreenX;
		pos.x = px*UIScreenWidth;
		
		trn.localPosition = pos;
	}
	//右
	public static void UIPosCnvRight(Transform trn){
		Vector3 pos = trn.localPosition;
		
		// Keeps the gap to the right edge. Example: base 1.778 and x 1.5 leave a gap of 0.278, so
		// a current half-width of 1.333 gives 1.055.
		pos.x = UIScreenWidth -  (UIBaseScreenX-pos.x);
		
		trn.localPosition = pos;
	}
	
	//右(オフセット位置）
	public static void UIPosCnvRight(Transform trn,float offset){
		Vector3 pos = trn.localPosition;
		
		pos.x = UIScreenWidth -  (UIBaseScreenX-offset);
		
		trn.localPosition = pos;
	}
	
	public static float UIPosCnvRight(float pos){
		
		pos = UIScreenWidth -  (UIBaseScreenX-pos);
		return pos;
	}	
	
	//左
	public static void UIPosCnvLeft(Transform trn){
		Vector3 pos = trn.localPosition;
	
		// Simplifies to x + UIBaseScreenX - UIScreenWidth, which keeps the gap to the left edge.
		pos.x = -UIScreenWidth -  (-UIBaseScreenX-pos.x);
		
		trn.localPosition = pos;
	}
	
	//上
	public static void UIPosCnvUp(Transform trn){
		// UIBaseScreenY is 1 and, unlike UIScreenHeight, is not scaled by the orthographic size;
		// with size 5 a y of 0.9 becomes 4.9.
		Vector3 pos = trn.localPosition;
		
		//上基準
		pos.y = UIScreenHeight -  (UIBaseScreenY-pos.y);
		
		trn.localPosition = pos;
	}
	
	//下
	public static void UIPosCnvBottom(Transform trn){
		Vector3 pos = trn.localPosition;
		
		//下基準
		pos.y = -UIScreenHeight -  (-UIBaseScreenY-pos.y);
		
		trn.localPosition = pos;
	}
	
	//上（中央基準)
	public static void UIPosCnvCenterUp(Transform trn){
		Vector3 pos = trn.localPosition;
		
		// Measures pos down from one unit below the top: half-height 1 returns -pos, and
		// half-height 5 returns 4 - pos.
		pos.y = UIScreenHeight -1 -pos.y;
		
		trn.localPosition = pos;
	}
	
	//下（中央基準)
	public static void UIPosCnvCenterDown(Transform trn){
		Vector3 pos = trn.localPosition;
		
		// Bottom mirror: with half-height 5 a pos of 0.5 gives -3.5.
		pos.y = -(UIScreenHeight-1) + pos.y;

		trn.localPosition = pos;
	}
	
	//右（中央基準)
	public static void UIPosCnvCenterRight(Transform trn){
		Vector3 pos = trn.localPosition;
		
		pos.x = UIScreenWidth-1 -pos.x;
		
		trn.localPosition = pos;
	}
	

	//上（中央基準)
	public static float UIPosCnvCenterUp(float pos){
		float ret;
		
		ret = UIScreenHeight -1 -pos;
		
		return ret;
	}
	
	//下（中央基準)
	public static float UIPosCnvCenterDown(float pos){
		float ret;
		ret = -(UIScreenHeight-1) + pos;
		
		return ret;
	}
	
	//右（中央基準)
	public static float UIPosCnvCenterRight(float pos){
		float ret;
		
		ret = UIScreenWidth-1 -pos;
		
		return ret;
	}	
	
	//左（中央基準)
	public static float UIPosCnvCenterLeft(float pos){
		float ret;

		ret = -(UIScreenWidth-1) +pos;
		
		return ret;
	}
	//=====================================
	
	public static void SetText(GameObject tmesh,string text){
		// On half resolution the small font is swapped in before the text is set; the scale is
		// reset to 1 on every call.
		if(GameGlobal.ResolutionHalf()){
				tmesh.GetComponent<tk2dTextMesh> ().font = GameGlobal.YabusameFontSm;	
		} 

		tmesh.GetComponent<tk2dTextMesh> ().text = text;
		tmesh.GetComponent<tk2dTextMesh> ().scale = new Vector3 (1f, 1f, 1f);

	}
	

	public static void SetText(GameObject tmesh,string text,int charmax){
		if(GameGlobal.ResolutionHalf()){
				tmesh.GetComponent<tk2dTextMesh> ().font = GameGlobal.YabusameFontSm;	
		}
		// The upgrade rows pass the string's own length, so the limit matches the text.
		tmesh.GetComponent<tk2dTextMesh> ().maxChars = charmax;
		tmesh.GetComponent<tk2dTextMesh> ().text = text;
		tmesh.GetComponent<tk2dTextMesh> ().scale = new Vector3 (1f, 1f, 1f);
		
	}	
	
	void Awake()
	{
		UIBaseX = GameGlobal.GameScreenWidth;
		UIBaseY = GameGlobal.GameScreenHeight;	

		Instantiate(Resources.Load("Prefab/UI/FadeIn",typeof(GameObject)));
		Instantiate(Resources.Load("Prefab/UI/FadeOut",typeof(GameObject)));
		Instantiate(Resources.Load("Prefab/UI/DamageFlash",typeof(GameObject)));
		
		mUICam = null;	
		GameObject uicamobj = GameObject.Find("GUI_Camera");	
		if(uicamobj != null){
			mUICam = uicamobj.GetComponent<Camera>();	
		}
	}
	// Use this for initialization
	void Start () {
			//==========================================
			//横の解像度をゲームの解像度とアスペクト比に応じて値を調整
			//縦は1.0f固定
			
			//縦幅は画面の1とする
			UIScreenHeight = 1.0f;
			//下記は描画できるスクリーン上のサイズ
			UIScreenWidth = GameGlobal.ResolutionWidth/GameGlobal.ResolutionHeight;

			//============================
			//汎用スクリーンサイズ演算		
			UIBaseScreenY  = 1.0f;
			// Base half-width is the base aspect ratio, e.g. 1280×720 gives 1.778.
			UIBaseScreenX  = UIBaseX/UIBaseY;
			//============================
			
			GameObject camobj = GameObject.Find("GUI_Camera");
			if(camobj != null){
				Camera cam = camobj.GetComponent<Camera>();
				if(cam != null){
					// Without GUI_Camera, both current half-extents stay in aspect units.
					UIScreenHeight *= cam.orthographicSize;
					UIScreenWidth *= cam.orthographicSize;
				}
			}
			
			// Pixel ratios of the current resolution to the base screen, e.g. 1920/1280 = 1.5.
			UIRateX = GameGlobal.ResolutionWidth/UIBaseX;
			UIRateY = GameGlobal.ResolutionHeight/UIBaseY;
			
			// Update stops after setup; the static values persist.
			this.enabled = false;		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

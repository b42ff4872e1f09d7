/*
 * Keeps every on-screen string as a two-element array, Japanese first and English second. GetLang
 * picks one element using GameGlobal.Laungage, so every array must keep both entries in that
 * order. Some entries are templates or contain line breaks that the callers display as they are.
 */
namespace YbUtil
{
}

/// <summary>
/// 表示テキスト
/// 各キーは言語別の文字列 (GameGlobal.JP / GameGlobal.EN の順)
/// </summary>
public static class YbText
{
	/// <summary>
	/// Laungage is used as the array index, so it must be 0 or 1; any other value throws
	/// IndexOutOfRangeException.
	/// </summary>
	public static string GetLang( string[] key ){
		return key[GameGlobal.Laungage];
	}

	//通信
	public static readonly string[] neterror = {
		"通信できませんでした。\n通信環境をご確認ください。",
		"Could not connect.\nPlease check your network connection." };

	//ストア
	public static readonly string[] PItemPrice_FREE = { "無料", "FREE" };
	public static readonly string[] StoreClosed = {
		"ストアは現在ご利用いただけません。",
		"The store is not available now." };
	public static readonly string[] StoreFailed = {
		"購入できませんでした。",
		"The purchase failed." };
	/// <summary>
	/// The {0} is a string.Format slot for the coin count; GetLang returns the template unfilled,
	/// so the caller must format it.
	/// </summary>
	public static readonly string[] reword_coin = {
		"小判を{0}枚獲得しました！",
		"You got {0} koban!" };
	public static readonly string[] reword_getwait = {
		"小判を受け取っています…",
		"Receiving your koban..." };

	//レビュー
	public static readonly string[] Review = {
		"いつも遊んでいただきありがとうございます！\nレビューを書いていただけたら\n小判3000枚をプレゼント！",
		"Thank you for playing!\nWrite a review and\nget 3000 koban!" };
	/// <summary>
	/// The coin amount is written into both texts, so it must be changed here as well as wherever
	/// the reward is granted.
	/// </summary>
	public static readonly string[] ReviewThankyou = {
		"レビューありがとうございました！\n小判3000枚をプレゼント！",
		"Thank you for your review!\nHere are 3000 koban!" };

	//強化
	public static readonly string[] SkillDescription_AtkSpeed = {
		"弓の連射速度が上がる",
		"Shoot arrows faster." };
	public static readonly string[] SkillDescription_AtkUp = {
		"矢の攻撃力が上がる",
		"Arrows hit harder." };
	public static readonly string[] SkillDescription_CoolTime = {
		"技が早く使えるようになる",
		"The skill charges faster." };
	public static readonly string[] SkillDescription_Taka = {
		"二羽の鷹が敵をまとめて攻撃する",
		"Two hawks attack every enemy on screen." };
	/// <summary>
	/// The \n line breaks are placed separately for each language, so a longer translation may need
	/// new breaks.
	/// </summary>
	public static readonly string[] SkillDescription_Uma = {
		"馬が光に守られ、攻撃を防ぐ時間が延びる",
		"Your horse is shielded from attacks\nfor longer." };
	public static readonly string[] SkillDescription_Kaburaya = {
		"鏑矢で敵の動きを遅くする時間が延びる",
		"The whistling arrow slows enemies\nfor longer." };

	//ロード中のTIPS
	public static readonly string[] Tips1 = {
		"上にスワイプでジャンプ。\n空中でもう一度スワイプすると二段ジャンプ！",
		"Swipe up to jump.\nSwipe again in the air for a double jump!" };
	public static readonly string[] Tips2 = {
		"画面をタッチすると狙った的や敵に矢を放つ。",
		"Touch the screen to shoot an arrow\nat the target or enemy." };
	public static readonly string[] Tips3 = {
		"的を全部打ち抜くと星がもらえる。",
		"Break every target to earn a star." };
	public static readonly string[] Tips4 = {
		"一度もダメージを受けずにクリアすると星がもらえる。",
		"Clear a chapter without damage\nto earn a star." };
	public static readonly string[] Tips5 = {
		"ボスは制限時間内に倒すと星がもらえる。",
		"Beat a boss within the time limit\nto earn a star." };
	public static readonly string[] Tips6 = {
		"的の中心に当てると小判が多くもらえる。",
		"Hit the centre of a target\nfor more koban." };
	public static readonly string[] Tips7 = {
		"集めた小判で弓や技を強化しよう。",
		"Spend your koban to upgrade\nyour bow and skills." };
	public static readonly string[] Tips8 = {
		"技ボタンで鷹を放つと画面中の敵に攻撃できる。",
		"Send your hawks with the skill button\nto hit every enemy on screen." };
	public static readonly string[] Tips9 = {
		"鏑矢の音は敵の動きを遅くする。",
		"The sound of the whistling arrow\nslows enemies down." };
	public static readonly string[] Tips10 = {
		"トゲはジャンプでかわそう。",
		"Jump over the spikes." };
	public static readonly string[] Tips11 = {
		"ボスの攻撃はジャンプでかわせる。",
		"Jump to dodge the boss's attacks." };
	public static readonly string[] Tips12 = {
		"新しい星を取るとクリアの小判が増える。",
		"New stars raise the koban\nfor clearing a chapter." };
	public static readonly string[] Tips13 = {
		"ハードモードでは敵の配置が変わる。",
		"In hard mode the enemies are placed differently." };
}

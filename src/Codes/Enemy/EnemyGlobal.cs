using UnityEngine;

/// <summary>
/// Static HP and coin (KOBAN) table. Each enemy has an N_ entry and an unprefixed entry, tagged per
/// variant by the trailing comments. Being static readonly rather than const, values are read at
/// run time and not copied into callers at compile time.
/// </summary>
public class EnemyGlobal : MonoBehaviour
{
	// ３面以下３ボス以下の敵達の体力、コイン
	public static readonly int N_NOBU_HP 		= 10;	//	のぶ	小学生宗近
	/// <summary>
	/// In every pair below, the N_ and unprefixed KOBAN values are the same and only HP differs.
	/// Keep the pairs in step when changing one.
	/// </summary>
	public static readonly int N_NOBU_KOBAN 	= 1;
	public static readonly int NOBU_HP  		= 10;	//	のぶ	武宗近
	public static readonly int NOBU_KOBAN  		= 1;
								
	public static readonly int N_NOBUW_HP		= 20;	//	のぶ　遠方	小学生宗近
	public static readonly int N_NOBUW_KOBAN	= 3;
	public static readonly int NOBUW_HP 		= 50;	//	のぶ　遠方	武宗近
	public static readonly int NOBUW_KOBAN 		= 3;
	
	public static readonly int N_NOBUR_HP		= 30;	//	のぶ　遠方	小学生宗近
	public static readonly int N_NOBUR_KOBAN	= 20;	// 本当は新幹線が15個(適正値200)
	public static readonly int NOBUR_HP 		= 40;	//	のぶ　遠方	武宗近
	public static readonly int NOBUR_KOBAN 		= 20;	// 本当は新幹線が15個(適正値200)
													
	public static readonly int N_TOUFU_HP		= 20;	//	豆腐	小学生宗近
	public static readonly int N_TOUFU_KOBAN	= 5;
	public static readonly int TOUFU_HP 		= 120;	//	豆腐	武宗近
	public static readonly int TOUFU_KOBAN 		= 5;
													
	public static readonly int N_OTO_HP			= 10;	//	おとこ		
	public static readonly int N_OTO_KOBAN		= 20;
	public static readonly int OTO_HP  			= 20;	//	おとこ
	public static readonly int OTO_KOBAN  		= 20;
													
	public static readonly int N_WA_HP			= 60;	//	鯨・くじら	小学生宗近
	public static readonly int N_WA_KOBAN		= 20;
	public static readonly int WA_HP			= 150;	//	鯨・くじら	武宗近
	public static readonly int WA_KOBAN			= 20;
													
	public static readonly int N_NAMA_HP		= 30;	//	生物		小学生宗近
	public static readonly int N_NAMA_KOBAN		= 10;
	public static readonly int NAMA_HP			= 130;	//	生物		武宗近
	public static readonly int NAMA_KOBAN		= 10;
														
	public static readonly int N_YUKI_HP		= 30;	//	雪だるま	小学生宗近
	public static readonly int N_YUKI_KOBAN		= 8;
	public static readonly int YUKI_HP 			= 150;	//	雪だるま	武宗近
	public static readonly int YUKI_KOBAN 		= 8;
	
	public static readonly int N_KAMA_HP		= 135;	//	鎌倉武者	小学生宗近
	public static readonly int N_KAMA_KOBAN 	= 50;
	public static readonly int KAMA_HP			= 220;	//	鎌倉武者	武宗近
	public static readonly int KAMA_KOBAN 		= 50;
													
	public static readonly int N_UMI_HP			= 70;	//	うみのしゅうげき	小学生宗近
	public static readonly int N_UMI_KOBAN		= 30;
	public static readonly int UMI_HP 			= 100;	//	うみのしゅうげき	武宗近
	public static readonly int UMI_KOBAN 		= 30;
													
	public static readonly int N_TEN_HP			= 10;	//	船		小学生宗近
	public static readonly int N_TEN_KOBAN		= 40;
	public static readonly int TEN_HP 			= 10;	//	船		武宗近
	public static readonly int TEN_KOBAN 		= 40;

	/// <summary>
	/// Both variants share the same HP here, so this enemy is equally tough either way.
	/// </summary>
	public static readonly int N_BAKE_HP		= 180;	//	おばけ	小学生宗近
	public static readonly int N_BAKE_KOBAN		= 50;
	public static readonly int BAKE_HP			= 180;	//	おばけ	武宗近
	public static readonly int BAKE_KOBAN		= 50;

	//3ボス以下

	// ４ボス				
	public static readonly int N_GEN_HP 		= 300;	//	やすみつ	小学生宗近
	public static readonly int N_GEN_KOBAN 		= 50;
	public static readonly int GEN_HP  			= 3000;	//	やすみつ	武宗近
	public static readonly int GEN_KOBAN  		= 50;
													
	public static readonly int N_TORA_HP 		= 800;	//	とらきち	小学生宗近
	public static readonly int N_TORA_KOBAN 	= 100;
	public static readonly int TORA_HP  		= 3500;	//	とらきち	武宗近
	public static readonly int TORA_KOBAN  		= 100;

	public static readonly int N_SEI_HP 		= 1800;	//	せいちゃん	小学生宗近
	public static readonly int N_SEI_KOBAN 		= 150;
	public static readonly int SEI_HP  			= 4000;	//	せいちゃん	武宗近
	public static readonly int SEI_KOBAN  		= 150;
													
	public static readonly int N_SUZA_HP 		= 1500;	//	すざく	小学生宗近
	public static readonly int N_SUZA_KOBAN 	= 200;
	public static readonly int SUZA_HP  		= 3500;	//	すざく	武宗近
	public static readonly int SUZA_KOBAN  		= 200;

	public static readonly int N_ONM_HP 		= 3000;	//	おんもん	小学生宗近
	public static readonly int N_ONM_KOBAN 		= 250;
	public static readonly int ONM_HP  			= 4500;	//	おんもん	武宗近
	public static readonly int ONM_KOBAN  		= 250;

													
													
	/// <summary>
	/// This pair has HP only and no KOBAN entry.
	/// </summary>
	public static readonly int N_JA_HP 			= 8000;		//　じゃの目おのぶ人間体
	public static readonly int JA_HP 			= 12000;	//　じゃの目おのぶ人間体
}

/*
 * Holds the editable description of one set-system object type. This covers the prefab path, five
 * asset-bundle and five effect-bundle paths, the culling shape and size, and fifteen work slots
 * (six int, six float, three string), each an SWorkDat. The constructor gives every path
 * string.Empty and every slot a fresh SWorkDat, so none is null on a new instance. DeepCopy builds
 * a copy that shares no slot with the original. The name arrays label each slot's display type in
 * the editor, indexed by the matching enum value.
 */
using UnityEngine;
using System.IO;
/// <summary>
/// セットシステム用 保存するクラス
/// </summary>
public class SetSystemWork {
	public string	asb_path1 = string.Empty;
	public string	asb_path2 = string.Empty;
	public string	asb_path3 = string.Empty;
	public string	asb_path4 = string.Empty;
	public string	asb_path5 = string.Empty;
	
	public string	effasb_path1 = string.Empty;
	public string	effasb_path2 = string.Empty;
	public string	effasb_path3 = string.Empty;
	public string	effasb_path4 = string.Empty;
	public string	effasb_path5 = string.Empty;

	/// <summary>
	/// Starts at 5 for a new instance and is carried over by DeepCopy.
	/// </summary>
	public int		m_version = 5;
	
	public int m_id;
	public string auther;
	public string name;
	public string prefab_path;
	public bool stay_flg;
	public int set_type;	//プリセットオブジェクト内で使用されているタイプ
	public int culling_type;	//カリング判定のタイプ	0:カリング範囲がXYZすべて半径がRの球体	1:カリング範囲がXZが半径X、高さがYの筒型 
	public float culling_r;		//カリングタイプが0の時は半径、1の時は半径が全方向共通
	public bool break_flg;

	public SWorkDat intwork1;
	public SWorkDat intwork2;
	public SWorkDat intwork3;
	public SWorkDat intwork4;
	public SWorkDat intwork5;
	public SWorkDat intwork6;
	public SWorkDat fwork1;
	public SWorkDat fwork2;
	public SWorkDat fwork3;
	public SWorkDat fwork4;
	public SWorkDat fwork5;
	public SWorkDat fwork6;
	public SWorkDat swork1;
	public SWorkDat swork2;
	public SWorkDat swork3;

	/// <summary>
	/// The index equals the TypeEnumInt value, so POPUP (2) selects index 2, and the four entries
	/// must stay in step with that enum.
	/// </summary>
	public static string[] GetTypeNameInt = new string[4]{
		"未使用",
		"直接入力",
		"ポップアップ",
		"スライドバー"
	};
	/// <summary>
	/// These three entries match TypeEnumFloat, where SLIDEBAR is 2, unlike the int enum, where it
	/// is 3.
	/// </summary>
	public static string[] GetTypeNameFloat = new string[3]{
		"未使用",
		"直接入力",
		"スライドバー"
	};
	public static string[] GetTypeNameString = new string[3]{
		"未使用",
		"直接入力",
		"グループラベル"
	};
	
	//Int
	public enum TypeEnumInt {
		NONE = 0,	//使用しない
		FIELD,		//直接入力
		POPUP,		//ポップアップ
		SLIDEBAR,   //スライドバー
	}
	//Float
	public enum TypeEnumFloat {
		NONE = 0,	//使用しない
		FIELD,		//直接入力
		SLIDEBAR,   //スライドバー
	}
	//String
	public enum TypeEnumString {
		NONE = 0,	//使用しない
		FIELD,		//直接入力
		GROUP,		//グループ
	}
	
	
	
	//ワークのセット
	public class SWorkDat {
		
		public string work_name;	//名前
		public int ex_type;			//エディタ内部で表示に使用するタイプ
		public string[] ex_work;	//エディタ内部で表示に使用する文字列
		
		//セットシステムの項目同士をリンクさせる時に使うもの
		public int m_refidlow;		//下8桁
		public int m_refidhigh;		//上12桁

		//初期化
		public SWorkDat() {
			work_name = string.Empty;
			ex_type = 0;
			// ex_work starts with two null entries, not empty strings.
			ex_work = new string[2];

			m_refidlow = 0;
			m_refidhigh = 0;
		}
		
		//複製して返す
		public SWorkDat DeepCopy() {
			SWorkDat	dat = new SWorkDat();
			dat.work_name = this.work_name;
			dat.ex_type = this.ex_type;
			
			// A new array of the same length keeps edits to the copy's array from reaching the
			// original. The strings themselves are shared, but they are immutable.
			dat.ex_work = new string[this.ex_work.Length];
			for(int no = 0; no < this.ex_work.Length; no ++)  {
				dat.ex_work[no] = this.ex_work[no];
			}
			
			//セットシステム内で項目同士のリンク用IDを複製する
			dat.m_refidlow = this.m_refidlow;
			dat.m_refidhigh = this.m_refidhigh;
			
			return dat;
		}

		public void SetIDUpdate(SetSystemLeader leader) {
		}
	};



	//初期化
	public SetSystemWork(){
		auther = "作った人の名前";
		name = "オブジェクト";
		culling_type = 0;
		
		prefab_path = string.Empty;
		
		asb_path1 = string.Empty;
		asb_path2 = string.Empty;
		asb_path3 = string.Empty;
		asb_path4 = string.Empty;
		asb_path5 = string.Empty;
		
		effasb_path1 = string.Empty;
		effasb_path2 = string.Empty;
		effasb_path3 = string.Empty;
		effasb_path4 = string.Empty;
		effasb_path5 = string.Empty;
		
		intwork1 = new SWorkDat();
		intwork2 = new SWorkDat();
		intwork3 = new SWorkDat();
		intwork4 = new SWorkDat();
		intwork5 = new SWorkDat();
		intwork6 = new SWorkDat();
		fwork1 = new SWorkDat();
		fwork2 = new SWorkDat();
		fwork3 = new SWorkDat();
		fwork4 = new SWorkDat();
		fwork5 = new SWorkDat();
		fwork6 = new SWorkDat();
		swork1 = new SWorkDat();
		swork2 = new SWorkDat();
		swork3 = new SWorkDat();
	}

	//複製して返す
	public SetSystemWork DeepCopy() {
		// The parameterless constructor runs first, then this initializer overwrites its fresh
		// SWorkDat objects and its default auther and name. Each slot gets its own DeepCopy, so no
		// SWorkDat is shared between original and copy.
		return new SetSystemWork() {
			m_version = this.m_version,
			m_id = this.m_id,
			auther = this.auther,
			name = this.name,
			prefab_path = this.prefab_path,
			stay_flg = this.stay_flg,
			
			asb_path1 = this.asb_path1,
			asb_path2 = this.asb_path2,
			asb_path3 = this.asb_path3,
			asb_path4 = this.asb_path4,
			asb_path5 = this.asb_path5,
			
			effasb_path1 = this.effasb_path1,
			effasb_path2 = this.effasb_path2,
			effasb_path3 = this.effasb_path3,
			effasb_path4 = this.effasb_path4,
			effasb_path5 = this.effasb_path5,
			
			set_type = this.set_type,	
			culling_type = this.culling_type,
			culling_r = this.culling_r,
			break_flg = this.break_flg,
			intwork1 = this.intwork1.DeepCopy(),
			intwork2 = this.intwork2.DeepCopy(),
			intwork3 = this.intwork3.DeepCopy(),
			intwork4 = this.intwork4.DeepCopy(),
			intwork5 = this.intwork5.DeepCopy(),
			intwork6 = this.intwork6.DeepCopy(),
			fwork1 = this.fwork1.DeepCopy(),
			fwork2 = this.fwork2.DeepCopy(),
			fwork3 = this.fwork3.DeepCopy(),
			fwork4 = this.fwork4.DeepCopy(),
			fwork5 = this.fwork5.DeepCopy(),
			fwork6 = this.fwork6.DeepCopy(),
			swork1 = this.swork1.DeepCopy(),
			swork2 = this.swork2.DeepCopy(),
			swork3 = this.swork3.DeepCopy(),
		};
	}
	
	
	
	///<summary>プレハブ名のみを返す</summary>
	public string GetPrefabName(){
		// Strips the folder and extension, so "Assets/Prefabs/Box.prefab" gives "Box". An empty
		// prefab_path gives an empty string.
		return Path.GetFileNameWithoutExtension(prefab_path);
	}
}

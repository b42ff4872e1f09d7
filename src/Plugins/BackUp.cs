/*
 * Saves and restores the game's progress and settings held in GameGlobal to a binary file in
 * Unity's persistent data folder. Save writes a plain header of version, debug version and seed,
 * then writes each value followed by an MD5 string of that value plus the seed. Load reads the
 * same fields in the same order and keeps a value only if its stored hash still matches. Both
 * methods must list the fields in exactly the same sequence, since the file holds no field names
 * or offsets.
 */
using UnityEngine;
using System;
using System.IO;

public static class BackUp
{
	/// <summary>
	/// Header values from the last Load; load_version gates every read below, while the debug
	/// version is read only to move past it.
	/// </summary>
	private static int load_version;
	private static int load_dbg_version;

	/// <summary>
	/// Current format version; each Read call compares it to load_version and returns its default
	/// without reading when the file's version is lower, so a file marked 99 against 100 loads
	/// every field as its default.
	/// </summary>
	private static int version = 100;
	private static int dbg_version = 1;
	private static bool dbg_clr = true;

	/// <summary>
	/// Seed added to each value before hashing on save; Load verifies with the seed stored in the
	/// file instead, so changing this keeps older files readable.
	/// </summary>
	private static int hash_seed = 140318;
	/// <summary>
	/// Name of the save file inside Application.persistentDataPath.
	/// </summary>
	private static string filename = "yabusame.dat";
	private static string bk_filename = "yabusame.bk";

	/// <summary>
	/// Joins the persistent data folder and a file name with a forward slash, so the save name
	/// gives the folder followed by /yabusame.dat.
	/// </summary>
	public static string GetPath( string filename)
	{
		string	path;
		
		path = Application.persistentDataPath+"/"+filename;

		return path;
	}
	
	
	/// <summary>
	/// True when the save file is present; Load opens the file without checking this itself.
	/// </summary>
	public static bool Exists( ) 
	{
		bool ret = false;

		ret = File.Exists( GetPath( BackUp.filename ) );

		return ret;
	}

	/// <summary>
	/// Writes the whole save from GameGlobal, replacing any existing file; every field after the
	/// header goes through a Write helper so it carries its own hash.
	/// </summary>
	public static void Save() 
	{
		BinaryWriter stWrite;

		// FileMode.Create truncates an existing file, so each save starts from an empty file.
		stWrite = new BinaryWriter(File.Open(GetPath( BackUp.filename ), FileMode.Create));

		//マスターデータとかを書き込む
		stWrite.Write(BackUp.version);
		// Along with the version above, the debug version and seed are written raw without hashes;
		// Load reads these three first to learn the version and seed.
		stWrite.Write(BackUp.dbg_version);
		stWrite.Write(BackUp.hash_seed);

		//コイン
		WriteLong(stWrite, GameGlobal.Koban, BackUp.hash_seed);

		//タカ,ヤ,ウマ
		WriteInt(stWrite, GameGlobal.Skill_Taka, BackUp.hash_seed);
		WriteInt(stWrite, GameGlobal.Skill_Ya, BackUp.hash_seed);
		WriteInt(stWrite, GameGlobal.Skill_Uma, BackUp.hash_seed);
		
		//威力
		WriteInt(stWrite, GameGlobal.Skill_AtkUp, BackUp.hash_seed);
		//再装填時間
		WriteInt(stWrite, GameGlobal.Skill_CoolTime, BackUp.hash_seed);
		//随時装填
		WriteInt(stWrite, GameGlobal.SKill_Rensya, BackUp.hash_seed);
		//弓
		WriteInt(stWrite, GameGlobal.Weapon_Yumi, BackUp.hash_seed);
		//矢
		WriteInt(stWrite, GameGlobal.Weapon_Ya, BackUp.hash_seed);
		
		// The stage count is saved ahead of the per-stage flags so Load knows how many stage
		// records follow.
		WriteInt(stWrite, GameGlobal.AllStage, BackUp.hash_seed);
		
		// Six flags per stage: three for the normal results, then three for the hard results,
		// matching the order Load reads them in.
		for ( int i = 0; i < GameGlobal.AllStage; i++){		
			WriteBool(stWrite, GameGlobal.ResultDat[i].NewStar1, BackUp.hash_seed);
			WriteBool(stWrite, GameGlobal.ResultDat[i].NewStar2, BackUp.hash_seed);
			WriteBool(stWrite, GameGlobal.ResultDat[i].NewStar3, BackUp.hash_seed);

			WriteBool(stWrite, GameGlobal.HardResultDat[i].NewStar1, BackUp.hash_seed);
			WriteBool(stWrite, GameGlobal.HardResultDat[i].NewStar2, BackUp.hash_seed);
			WriteBool(stWrite, GameGlobal.HardResultDat[i].NewStar3, BackUp.hash_seed);
		}
		
		// The ad purchase flag is written from the field here but restored through
		// GameGlobal.SetAdPurchase in Load.
		WriteBool(stWrite, GameGlobal.AdPurchace, BackUp.hash_seed);
		WriteBool(stWrite, GameGlobal.TutorialClr, BackUp.hash_seed);
		WriteBool(stWrite, GameGlobal.MusicPlay, BackUp.hash_seed);
		WriteBool(stWrite, GameGlobal.SoundPlay, BackUp.hash_seed);
		WriteBool(stWrite, GameGlobal.FirstPlayFlg, BackUp.hash_seed);
		WriteBool(stWrite, GameGlobal.AndroidOBBLoaded, BackUp.hash_seed);
		WriteBool(stWrite, GameGlobal.ReviewFlg, BackUp.hash_seed);
		WriteBool(stWrite, GameGlobal.ReviewCancel, BackUp.hash_seed);
		WriteBool(stWrite, GameGlobal.GameClear, BackUp.hash_seed);
		WriteBool(stWrite, GameGlobal.HardPlay, BackUp.hash_seed);
		WriteBool(stWrite, GameGlobal.HardClear, BackUp.hash_seed);
		WriteBool(stWrite, GameGlobal.NREDMovie, BackUp.hash_seed);
		WriteBool(stWrite, GameGlobal.HDEDMovie, BackUp.hash_seed);
		WriteBool(stWrite, GameGlobal.RewordPoint, BackUp.hash_seed);
		WriteBool(stWrite, GameGlobal.ReviewPoint, BackUp.hash_seed);

		// Closing the writer also closes the underlying file stream and flushes the data to the
		// file.
		stWrite.Close();
	}
	
	/// <summary>
	/// Restores GameGlobal from the save file, reading fields in Save's order; any field whose hash
	/// doesn't match, or that the file's version predates, takes the default given in its Read
	/// call.
	/// </summary>
	public static void Load() 
	{
		BinaryReader stRead;
		int block_Max;
		bool err = false;

		// FileMode.Open throws FileNotFoundException when no save exists, so Exists should be
		// checked first.
		stRead = new BinaryReader(File.Open(GetPath( BackUp.filename ), FileMode.Open, FileAccess.Read));

		//マスターデータとかを読み込む
		load_version = stRead.ReadInt32();
		load_dbg_version = stRead.ReadInt32();
		// Hashes are verified with the seed stored in the file, so files written with a different
		// seed still check correctly.
		int load_hash_seed = stRead.ReadInt32();

		//コイン
		GameGlobal.Koban = (ReadLong(stRead, ref err, load_hash_seed, 0, BackUp.version));

		//タカ,ヤ,ウマ
		GameGlobal.Skill_Taka = (ReadInt(stRead, ref err, load_hash_seed, 1, BackUp.version));
		// Unlike Skill_Taka above, which falls back to 1, this and the following skills fall back
		// to 0 on a bad hash or an older file.
		GameGlobal.Skill_Ya = (ReadInt(stRead, ref err, load_hash_seed, 0, BackUp.version));
		GameGlobal.Skill_Uma = (ReadInt(stRead, ref err, load_hash_seed, 0, BackUp.version));
		
		//威力
		GameGlobal.Skill_AtkUp = (ReadInt(stRead, ref err, load_hash_seed, 0, BackUp.version));
		//再装填時間
		GameGlobal.Skill_CoolTime = (ReadInt(stRead, ref err, load_hash_seed, 0, BackUp.version));
		//随時装填
		GameGlobal.SKill_Rensya = (ReadInt(stRead, ref err, load_hash_seed, 0, BackUp.version));
		//弓
		GameGlobal.Weapon_Yumi= (ReadInt(stRead, ref err, load_hash_seed, 0, BackUp.version));
		//矢
		GameGlobal.Weapon_Ya = (ReadInt(stRead, ref err, load_hash_seed, 0, BackUp.version));

		// The stage count comes from the file, falling back to GameGlobal.AllStage; ResultDat and
		// HardResultDat must hold at least that many entries for the loop below.
		block_Max = (ReadInt(stRead, ref err, load_hash_seed, GameGlobal.AllStage, BackUp.version));
		for ( int i = 0; i < block_Max; i++){		
			GameGlobal.ResultDat[i].NewStar1 = (ReadBool(stRead, ref err, load_hash_seed, false, BackUp.version));
			GameGlobal.ResultDat[i].NewStar2 = (ReadBool(stRead, ref err, load_hash_seed, false, BackUp.version));
			GameGlobal.ResultDat[i].NewStar3 = (ReadBool(stRead, ref err, load_hash_seed, false, BackUp.version));

			GameGlobal.HardResultDat[i].NewStar1 = (ReadBool(stRead, ref err, load_hash_seed, false, BackUp.version));
			GameGlobal.HardResultDat[i].NewStar2 = (ReadBool(stRead, ref err, load_hash_seed, false, BackUp.version));
			GameGlobal.HardResultDat[i].NewStar3 = (ReadBool(stRead, ref err, load_hash_seed, false, BackUp.version));

		}
		// From here the flags default to false except MusicPlay and SoundPlay, which default to
		// true so sound stays on when their data can't be used.
		GameGlobal.SetAdPurchase(ReadBool(stRead, ref err, load_hash_seed, false, BackUp.version));
		GameGlobal.TutorialClr = (ReadBool(stRead, ref err, load_hash_seed, false, BackUp.version));
		GameGlobal.MusicPlay = (ReadBool(stRead, ref err, load_hash_seed, true, BackUp.version));
		GameGlobal.SoundPlay = (ReadBool(stRead, ref err, load_hash_seed, true, BackUp.version));
		GameGlobal.FirstPlayFlg = (ReadBool(stRead, ref err, load_hash_seed, false, BackUp.version));
		GameGlobal.AndroidOBBLoaded = (ReadBool(stRead, ref err, load_hash_seed, false, BackUp.version));
		GameGlobal.ReviewFlg = (ReadBool(stRead, ref err, load_hash_seed, false, BackUp.version));
		GameGlobal.ReviewCancel = (ReadBool(stRead, ref err, load_hash_seed, false, BackUp.version));
		GameGlobal.GameClear = (ReadBool(stRead, ref err, load_hash_seed, false, BackUp.version));
		GameGlobal.HardPlay = (ReadBool(stRead, ref err, load_hash_seed, false, BackUp.version));
		GameGlobal.HardClear = (ReadBool(stRead, ref err, load_hash_seed, false, BackUp.version));
		GameGlobal.NREDMovie = (ReadBool(stRead, ref err, load_hash_seed, false, BackUp.version));
		GameGlobal.HDEDMovie = (ReadBool(stRead, ref err, load_hash_seed, false, BackUp.version));
		GameGlobal.RewordPoint = (ReadBool(stRead, ref err, load_hash_seed, false, BackUp.version));
		GameGlobal.ReviewPoint = (ReadBool(stRead, ref err, load_hash_seed, false, BackUp.version));

		// Closing the reader releases the file so a later Save can open it.
		stRead.Close();
	}
	
	/// <summary>
	/// Writes the flag, then the MD5 string of its integer form plus the seed; with seed 140318,
	/// true hashes the text 140319 and false hashes 140318.
	/// </summary>
	public static void WriteBool(System.IO.BinaryWriter stWrite, bool dat, int seed )
	{
		int		data;
		string	ref_val;
		string	cry_text;

		stWrite.Write( dat );
		data = Convert.ToInt32( dat );
		data += seed;
		ref_val = data.ToString();
			
		// BinaryWriter.Write(string) stores a length prefix before the text, which ReadString
		// relies on when reading it back.
		cry_text = Hash.GetMD5(ref_val);
		stWrite.Write(cry_text);
	}

	/// <summary>
	/// Reads a flag and its hash and rebuilds the same text Save hashed; on a mismatch it sets err
	/// and returns err_val instead of the stored flag. err is reset at the start of each call, so
	/// it reflects only the most recent read.
	/// </summary>
	private static bool ReadBool(System.IO.BinaryReader stRead, ref bool err, int seed, bool err_val, int version)
	{
		bool ret_value;
		int		data;
		string	ref_val;
		string	cry_text;

		err = false;
		// When the file's version is older than the current one, nothing is consumed from the
		// stream and the default is returned.
		if( version > load_version )
		{
			return err_val;
		}
		
		ret_value = stRead.ReadBoolean();
		data = Convert.ToInt32(ret_value);
		data += seed;
		ref_val = data.ToString();
		// Both the value and its hash are read before checking, so the stream stays lined up on
		// the next field even when verification fails.
		cry_text = stRead.ReadString();
		
		if(!Hash.VerifyMD5( ref_val, cry_text ) )
		{
			err = true;
			ret_value = err_val;
		}
		
		return ret_value;
	}
	
	
	/// <summary>
	/// Same layout as WriteBool with a 32-bit value: the raw int, then the MD5 of value plus seed,
	/// so 5 with seed 140318 hashes the text 140323.
	/// </summary>
	public static void WriteInt(System.IO.BinaryWriter stWrite, int dat, int seed )
	{
		int		data;
		string	ref_val;
		string	cry_text;

		stWrite.Write( dat );
		data = dat;
		data += seed;
		ref_val = data.ToString();
			
		cry_text = Hash.GetMD5(ref_val);
		stWrite.Write(cry_text);
	}

	/// <summary>
	/// Counterpart of WriteInt, with the same version gate and hash check as ReadBool.
	/// </summary>
	private static int ReadInt(System.IO.BinaryReader stRead, ref bool err, int seed, int err_val, int version)
	{
		int ret_value;
		int		data;
		string	ref_val;
		string	cry_text;

		err = false;
		if( version > load_version )
		{
			return err_val;
		}
		
		ret_value = stRead.ReadInt32();
		data = ret_value;
		data += seed;
		ref_val = data.ToString();
		cry_text = stRead.ReadString();
		
		if(!Hash.VerifyMD5( ref_val, cry_text ) )
		{
			err = true;
			ret_value = err_val;
		}
		
		return ret_value;
	}
	
	/// <summary>
	/// Writes a 64-bit value the same way; the seed is added to a long, so the hashed text is the
	/// full 64-bit sum.
	/// </summary>
	public static void WriteLong(System.IO.BinaryWriter stWrite, long dat, int seed )
	{
		long	data;
		string	ref_val;
		string	cry_text;

		stWrite.Write( dat );
		data = dat;
		data += seed;
		ref_val = data.ToString();
			
		cry_text = Hash.GetMD5(ref_val);
		stWrite.Write(cry_text);
	}

	/// <summary>
	/// Counterpart of WriteLong; reads eight bytes and then the hash, and returns err_val on a
	/// version gap or a mismatch.
	/// </summary>
	private static long ReadLong(System.IO.BinaryReader stRead, ref bool err, int seed, long err_val, int version)
	{
		long	ret_value;
		long	data;
		string	ref_val;
		string	cry_text;

		err = false;
		if( version > load_version )
		{
			return err_val;
		}
		
		ret_value = stRead.ReadInt64();
		data = ret_value;
		data += seed;
		ref_val = data.ToString();
		cry_text = stRead.ReadString();
		
		if(!Hash.VerifyMD5( ref_val, cry_text ) )
		{
			err = true;
			ret_value = err_val;
		}
		
		return ret_value;
	}

}

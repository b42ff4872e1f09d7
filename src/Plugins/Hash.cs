/*
 * Hashes a string's UTF-8 bytes with MD5 into 32 lowercase hex digits, and checks a stored digest
 * against it, ignoring letter case.
 */
using System;
using System.Security.Cryptography;
using System.Text;

/// セーブデータのチェック文字列
public static class Hash {
	public static string GetMD5( string str ){
		using( MD5 md5 = MD5.Create() ){
			byte[] data = md5.ComputeHash( Encoding.UTF8.GetBytes( str ) );
			StringBuilder sb = new StringBuilder();
			foreach( byte b in data ){
				sb.Append( b.ToString( "x2" ) );
			}
			return sb.ToString();
		}
	}

	public static bool VerifyMD5( string str, string md5 ){
		return string.Compare( GetMD5( str ), md5, StringComparison.OrdinalIgnoreCase ) == 0;
	}
}

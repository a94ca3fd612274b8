/*
 * Picks server settings once, in the static constructor, by build type: debug builds get a
 * different API host and turn basic auth on. It also gives the fixed game id and MD5 helpers
 * returning lowercase hex.
 */
using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class TransUtil {
	public static string SERVER_API_ADDRESS;
	public static string TELVOTRO_SERVER_API_ADDRESS;
	public static bool BASIC_AUTH;

	static TransUtil() {
		if (UnityEngine.Debug.isDebugBuild) {
			SERVER_API_ADDRESS = "staging.api.example";
			BASIC_AUTH = true;
		} else {
			SERVER_API_ADDRESS = "api.example";
			BASIC_AUTH = false;
		}
	}

	public static string GameId {
		get {
			return "702";
		}
	}

	// [static MD5 get]
	public static string GetMd5(string path, string salt) {
		// Hashes the file's bytes followed by the UTF-8 salt; any exception while reading is
		// logged and an empty string returned.
		try {
			FileInfo file = new FileInfo(path);
			long size = file.Length;
			byte[] data = new byte[size];
			using(FileStream r = file.OpenRead()) {
				r.Read(data,0,(int)size);
			}
			return GetMd5(data, salt);
		} catch(Exception e) {
			Debug.Log(e.Message);
			return string.Empty;
		}
	}
	
	
	public static string GetMd5(byte[] data) {
		MD5 hs = MD5.Create();
		byte[] raw_digest = hs.ComputeHash(data);
		
		StringBuilder sb = new StringBuilder();
		// x2 writes each byte as two lowercase hex digits, so the 16-byte digest becomes 32
		// characters.
		for(int i = 0 ; i < raw_digest.Length ; ++i)
			sb.Append( raw_digest[i].ToString("x2") );
		
		return sb.ToString();
	}
	
	public static string GetMd5(byte[] data, string salt) {
		byte[] salted_data = Encoding.UTF8.GetBytes(salt);
		byte[] concat_data = new byte[ data.Length + salted_data.Length ];
		System.Array.Copy(data, concat_data, data.Length);
		System.Array.Copy(salted_data, 0, concat_data, data.Length, salted_data.Length);
		return GetMd5(concat_data);
	}
}

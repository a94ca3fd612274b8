/*
 * Helpers for building WWW requests and converting between strings and UTF-8 bytes. AddBasicAuth
 * adds an Authorization header only while TransUtil.BASIC_AUTH is on, with Basic plus Base64 of
 * user:pass; user a and password b give Basic YTpi.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;

public static class WWWExt {
	public static string[] CreateBasicAuthStrings(string login, string password) {
		string stringData = Convert.ToBase64String(Encoding.ASCII.GetBytes(login + ":" + password));
		return new string[] { "Authorization", "Basic " + stringData };
	}
	public static void AddBasicAuth (this WWWForm form, string user, string pass) {
	    if (TransUtil.BASIC_AUTH) {
	        string[] basic = CreateBasicAuthStrings (user, pass);
	        form.headers.Add (basic[0], basic[1]);
	    }
	}
	public static void SetMultiPart (this WWWForm form) {
		form.headers ["Content-Type"] = "multipart/form-data";
	}
    public static void AddHashtableEntryAsBinary(this WWWForm form, Hashtable entries) {
        foreach(string k in entries.Keys) {
            // Each key is sent as binary data holding its value's UTF-8 bytes.
            form.AddBinaryData(k, Encoding.UTF8.GetBytes(entries[k] as string));
        }
    }
    public static byte[] GetUTF8Bytes(this string s) {
        return Encoding.UTF8.GetBytes(s);
    }
    public static string DecodeAsUTF8(this byte[] bs) {
        return Encoding.UTF8.GetString(bs);
    }
}

/*
 * Static helpers for Hashtables: a merge that keeps existing entries, and recursive key searches
 * that go down into values that are themselves Hashtables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HashtableUtil : MonoBehaviour
{

	//----------------------
	// HashTableのマージ
	//----------------------
	/*
	 * 重複していなければ追加する
	 */
	public static Hashtable merge(Hashtable one , Hashtable two)
		{
		//必ず戻り値が存在しているハッシュ
		Hashtable target = new Hashtable(one);
		
		//----------
		// ItemRoot
		//----------
		//ＫＥＹのリストを取得
		foreach ( object key in two.Keys ) {
			//対象のハッシュテーブルが存在するか
			if (target[key] == null) {
				//存在しなかった場合は追加を行う
				target[key] = two[key] ;
			}
		}
		// Keys from two are copied only where target[key] is null. That covers missing keys and
		// keys present with a null value. Merging {a:1} with {a:2, b:3} gives {a:1, b:3}.
		return target;
	}

	//--------
	// 検索
	//--------
	public static bool getHastableValue(Hashtable spriteHt,　string keyName) {
		//キーの取得
		foreach( object key in spriteHt){
			//キーから対象のHashtableの存在を確認する
			if(key.GetType() == typeof(DictionaryEntry))
			{
				DictionaryEntry dey;
				//key内にあるHashtableデータの取得
		
				//KeyValuePair
				dey = (DictionaryEntry)key;
				// Keys are compared by their string form. The search is depth first, in the
				// Hashtable's own unordered enumeration. It returns at the first match.
				if(dey.Key.ToString().Equals(keyName)) 
				{
					return true;
				}
				else if (dey.Value?.GetType() == typeof(Hashtable))
				{
					//キーの変数にハッシュデータが存在する場合はもう一度取得しに行く
					Hashtable keyValue;
					keyValue = (Hashtable)dey.Value;
					if(getHastableValue(keyValue, keyName))
					{
						return true;
					}
				}
				
			}
		}
		//見つからなかった。
		return false;
	}


	//--------------
	// keyを返す
	//--------------
	public static Hashtable getHastableOfKey(Hashtable spriteHt, string keyName){
		//キーの取得
		foreach( object key in spriteHt){
			//キーから対象のHashtableの存在を確認する
			if(key.GetType() == typeof(DictionaryEntry))
			{
				DictionaryEntry dey;
				//key内にあるHashtableデータの取得
		
				//KeyValuePair
				dey = (DictionaryEntry)key;
				if(dey.Key.ToString().Equals(keyName)) 
				{
					// This returns the table that directly holds the key, not its value. If
					// several nested tables hold the key, which one is found depends on
					// enumeration order.
					return spriteHt;
				}
				else if (dey.Value?.GetType() == typeof(Hashtable))
				{
					//キーの変数にハッシュデータが存在する場合はもう一度取得しに行く
					Hashtable keyValue;
					keyValue = (Hashtable)dey.Value;
					Hashtable found = getHastableOfKey(keyValue, keyName);
					if(found != null)
					{
						return found;
					}
				}
				    
			}
		}
		//見つからなかった。
		return null;
	}
}

/*
 * Static array helpers for model data: comma text to int or float arrays, element-wise addition of
 * two arrays of unequal length, a linear name lookup in a node list, and an in-place sign flip of
 * a translation's second and third items.
 */
using UnityEngine;
using System.Collections;
using System;

public class ArrayUtil : MonoBehaviour {

	public ArrayUtil () {
	}

	/// <summary>
	/// Splits on commas only; any name other than "int" gives a float array. Parse throws on empty
	/// items, so "1,,2" fails, and floats read a decimal point whatever the device culture.
	/// </summary>
	public static Array convertNumberArray(string value, string name) {
		string[] values = value.Split (',');
		int max = values.Length;


		// The caller must cast the returned Array to int[] or float[] to match name; there is one
		// item per comma plus one, so "3" gives a single item.
		if (name == "int") {
						int[] convertValues = new int[max];
			for (int i = 0; i < values.Length; i++) {
								convertValues [i] = int.Parse (values [i]);
						}
						return convertValues;
				} else {
						float[] convertValues = new float[max];
			for (int i = 0; i < values.Length; i++) {
								convertValues [i] = float.Parse (values [i], System.Globalization.CultureInfo.InvariantCulture);
						}
					
						return convertValues;
				}



	}

	/**
	 * 配列加算 one[] + two[]
	 */
	public static Array arrayAddition(int[] one , int[] two) {

		// The result has the longer input's length; the first size slots hold sums and the rest
		// copy the longer array's tail, e.g. {1,2,3} + {10,20} gives {11,22,3}.
		int size = 0;
		//小さい particleUvを基準に大きいParticleUVを足していく
		int sub = 0;
		if (one.Length < two.Length) {	
			size = one.Length;
			sub = two.Length - one.Length;
		} else {
			size = two.Length;
			sub = one.Length - two.Length;
		}

		int[] result = new int[size+sub];
		for (int i=0; i<size; i++) {
			result[i] = one[i] + two[i];
		}
		if (one.Length < two.Length) {
			for (int i=0; i<sub; i++) {
				result[size+i] = two[size+i];
			}
		} else {
			for (int i=0; i<sub; i++) {
				result[size+i] = one[size+i];
			}
		}



		return result;

	}

	/**
	 * 配列加算 one[] + two[]
	 */
	public static Array arrayAddition(float[] one , float[] two) {
		//小さい particleUvを基準に大きいParticleUVを足していく
		int size = 0;
		// Same rule as the int overload, over floats.
		int sub = 0;
		if (one.Length < two.Length) {	
			size = one.Length;
			sub = two.Length - one.Length;
		} else {
			size = two.Length;
			sub = one.Length - two.Length;
		}
		
		float[] result = new float[size+sub];
		for (int i=0; i<size; i++) {
			result[i] = one[i] + two[i];
		}
		if (one.Length < two.Length) {
			for (int i=0; i<sub; i++) {
				result[size+i] = two[size+i];
			}
		} else {
			for (int i=0; i<sub; i++) {
				result[size+i] = one[size+i];
			}
		}
		
		return result;
		
	}

	// SpriteStudioのモデルのノードを名前で取得する
	public static NodeObject getNodeObject(ArrayList nodeObjectArray, string targetName){
		// Returns the first node whose objectName equals targetName, or null; foreach casts each
		// element, so an entry that is not a NodeObject throws InvalidCastException.
		foreach(NodeObject nodeObject in nodeObjectArray)
		{
			if(nodeObject.objectName.Equals(targetName)) {
				return nodeObject;
			}
			

		}
	
		return null;


	}

	/**
	 * CelResForm.cs の　cell.setPosition　後の変換に使用します。
	 */
	public static float[] convertTranslation(float[] translation) {
		// Changes the caller's array in place and returns that same array; it needs at least three
		// items.
		translation [1] = -1 * translation [1];
		translation [2] = -1 * translation [2];//ここはＹ，Ｚが逆になっていたのを取りあえず修正　原因はわからない
		return translation;
	}
}

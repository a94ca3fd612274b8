using System;
using System.Collections;
using System.Text;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 指定されたオブジェクトのフィールドを文字列として書き出すクラス.
/// </summary>
public class ObjectDumper : MonoBehaviour {

	/// <summary>
	/// 指定されたオブジェクトのフィールドを文字列として取得する.
	/// 
	/// Staticな変数以外は出力する.
	/// </summary>
	/// <returns>
	/// オブジェクトのフィールドを羅列した文字列
	/// </returns>
	/// <param name='target'>
	/// 対象のオブジェクト
	/// </param>
	public static string Dump(object target) {
		StringBuilder dump = new StringBuilder();

		// A null target throws here.
		Type type = target.GetType();
		// Leaving out BindingFlags.Static skips static fields. Only fields are listed, not
		// properties.
		BindingFlags bf = BindingFlags.Instance
						| BindingFlags.NonPublic
						| BindingFlags.Public;
		FieldInfo[] fields = type.GetFields(bf);
		foreach(FieldInfo field in fields) {
			// A null field value prints as empty brackets.
			dump.Append(string.Format(
				"{0}=[{1}]\n", field.Name, field.GetValue(target)));
		}
		
		return dump.ToString();
	}

	/// <summary>
	/// 指定されたオブジェクトのフィールドを文字列として取得する.
	/// 
	/// <para>
	/// Dump()と異なり、値をseparatorで区切られた文字列として取得する。
	/// 使用例：strCsvave = LineDump(csv, ",", out header);
	/// </para>
	/// <para>
	/// Staticな変数以外は出力する.
	/// </para>
	/// </summary>
	/// <returns>
	/// 指定されたセパレータで区切られたオブジェクトのフィールドが値分の文字列
	/// </returns>
	/// <param name='target'>
	/// 対象のオブジェクト
	/// </param>
	/// <param name='separator'>
	/// 値を区切る文字列
	/// </param>
	public static string LineDump(object target, string separator, out string header) {
		StringBuilder dump = new StringBuilder();
		StringBuilder headerBuilder = new StringBuilder();
		
		Type type = target.GetType();
		BindingFlags bf = BindingFlags.Instance
				| BindingFlags.NonPublic
				| BindingFlags.Public;
		FieldInfo[] fields = type.GetFields(bf);
		foreach(FieldInfo field in fields) {
			// The separator follows every value, including the last. Fields a=1 and b=2 with ","
			// give "1,2," and header "a,b,". Values and header come from the same loop, so columns
			// line up.
			dump.Append(string.Format("{0}{1}", field.GetValue(target), separator));
			headerBuilder.Append(string.Format("{0}{1}", field.Name, separator));
		}

		header = headerBuilder.ToString();
		
		return dump.ToString();
	}
	
	/// <summary>
	/// ツリー状の構造体を解析する.
	/// </summary>
	/// <returns>
	/// The parse.
	/// </returns>
	/// <param name='tree'>
	/// Tree.
	/// </param>
	/// <param name='sb'>
	/// Sb.
	/// </param>
	/// <param name='depth'>
	/// Depth.
	/// </param>
	public static StringBuilder Parse(object tree, StringBuilder sb, int depth)
	{
		int nest = depth + 1;
		string spacef = string.Empty;
		//階層的にスペースを置く
		for (int j = 0; j < nest; j++) {
			spacef += "  ";
		}

		// Exact type match, so subclasses of ArrayList or Hashtable print via ToString; a null
		// prints as an empty entry.
		if (tree?.GetType() == typeof(ArrayList))
		{
			sb.Append("[\n");

			foreach(var _t in (ArrayList)tree)
			{
				Parse(_t, sb, nest);
			}
			sb.Append(spacef + "]\n");
		}
		else if (tree?.GetType() == typeof(Hashtable))
		{
			sb.Append("{\n");

			foreach(DictionaryEntry kv in (Hashtable)tree)
			{
				Parse(kv.Key, sb, nest);

				sb.Append(spacef + spacef + " : ");

				Parse(kv.Value, sb, nest);
			}
			sb.Append(spacef + "}\n");
		}
		else
		{
			sb.Append(spacef + tree);
			sb.Append(spacef + "\n");

		}
		return sb;
		
	}
	
	/// <summary>
	/// Parse_kai the specified tree, sb, depth and typeVal.
	///   視認しやすいように、handleをつける
	/// </summary>
	/// <param name='tree'>
	/// Tree.
	/// </param>
	/// <param name='sb'>
	/// Sb.
	/// </param>
	/// <param name='depth'>
	/// Depth.
	/// </param>
	/// <param name='typeVal'>
	/// Type value.
	/// </param>
	public static StringBuilder Parse_kai(object tree, StringBuilder sb, int depth, string typeVal)
	{
		int nest;
		string spacef = string.Empty;
		string tabf = string.Empty;
		string tabf_2 = string.Empty;
		nest = depth + 1;

		// At j==2 tabf_2 is set to three tabs and then doubled in the same pass. So nest 3 gives 6
		// tabs, nest 4 gives 12 and nest 5 gives 24, while tabf adds two tabs per level.
		for (int j = 0; j < nest; j++) {
			if (j == 2) {
				tabf_2 = "\t\t\t";
			}
			spacef += "  ";
			tabf += "\t\t";
			tabf_2 += tabf_2;

		}
		// typeVal tells each child how to print itself. Array elements go inline followed by a
		// comma, a key prints as "[key] =>", and its value follows after a tab.
		if (tree?.GetType () == typeof(ArrayList)) {
			typeVal = "ArrayList";
			
			ArrayList arr = (ArrayList)tree;
			sb.Append ("ArrayList(" + arr.ToArray ().Length + "){");
			sb.Append (" [");
			
			
			foreach (var _t in (ArrayList)tree) {
				Parse_kai (_t, sb, nest, typeVal);
			}
			
			sb.Append ("] ");
			sb.Append ("}\n");
			
		} else if (tree?.GetType () == typeof(Hashtable)) {
			typeVal = "Hashtable";
			Hashtable ht = (Hashtable)tree;
			sb.Append ("HashTable(" + ht.Count + "){\n");
			
			
			foreach (DictionaryEntry kv in (Hashtable)tree) {
				typeVal = "HashKey";
				Parse_kai (kv.Key, sb, nest, typeVal);
				typeVal = "HashValue";
				Parse_kai (kv.Value, sb, nest, typeVal);
			}
			sb.Append (tabf + tabf_2 + "}\n");
		} else if (tree?.GetType () == typeof(int[]) ||
				 tree?.GetType () == typeof(float[]) ||
				 tree?.GetType () == typeof(string[])) {
			typeVal = "Array";
			Array arr = (Array)tree;
			sb.Append ("Array(" + arr.Length + "){");
			sb.Append ("\t【");
				
			
			foreach (var _t in (Array)tree) {
				Parse_kai (_t, sb, nest, typeVal);
			}
			sb.Append ("】");
			sb.Append ("\t}\n");
		} else if (typeVal == "ArrayList" || typeVal == "Array") {
			sb.Append (" " + tree + " ");
			sb.Append ("," );
	
		} else if (typeVal == "HashKey") {
			sb.Append (tabf + tabf_2 + "[" + tree + "] =>");
		} else if (typeVal == "HashValue") {
			sb.Append ("\t" + tree);
			sb.Append (spacef + "\n");
	
		} else {
			sb.Append (tree);
			sb.Append (spacef + "\n");

		}
		return sb;
	}
}

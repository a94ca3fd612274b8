using UnityEngine;
using System.Xml;
using System.Collections.Generic;


/// <summary>
/// One animated property; keys must be in ascending position order for the search and interpolation
/// to work.
/// </summary>
public class MotionCurve {

  public MotionCurve () {
    init ();
  }

  /// <summary>
  /// 何を変更するのかを識別するID
  /// </summary>
  public int curveId {
    get;
    set;
  }

  /// <summary>
  /// keyのリスト
  /// </summary>
  public List<MotionKey> keys {
    get;
    set;
  }


  /// <summary>
  /// 初期化
  /// </summary>
  private void init () {
    curveId = 0;
    keys = new List<MotionKey> ();
  }

  /// <summary>
  /// p0,p1,t0,t1,positionの５つの値からhermite演算を行う
  /// </summary>
  /// <returns>The logic.</returns>
  /// <param name="p0">P0.</param>
  /// <param name="t0">T0.</param>
  /// <param name="p1">P1.</param>
  /// <param name="t1">T1.</param>
  /// <param name="position">Position.</param>
  private float hermite_ (
      Vector2 p0,
      float t0,
      Vector2 p1,
      float t1,
      float position
  ) {
    // An exact hit on either end returns the key's value, which also avoids a zero span when both
    // keys share a position.
    if (position == p0.x) {
      return p0.y;
    } else if (position == p1.x) {
      return p1.y;
    }

    // Tangents are halved before use; s is the 0..1 fraction between the two keys, computed in
    // double.
    float h1 = t0 / 2;
    float h2 = t1 / 2;
    double s = ((double)position - p0.x) / (p1.x - p0.x);
    double s2 = s * s;
    double s3 = s2 * s;
    float value;
    value = (float)(
        (
            2.0f * p0.y - 2.0f * p1.y + h1 + h2
        ) * s3 + (
            -3.0f * p0.y + 3.0f * p1.y - 2.0f * h1 - h2
        ) * s2 + h1 * s + p0.y);

    return value;
  }

  /// <summary>
  /// 再生中のpositionから、keysのインデックスを返す
  /// </summary>
  /// <returns>keysのインデックス</returns>
  /// <param name="position">再生中のposition</param>
  private int findIndexByPosition (float position) {
    int num = keys.Count;
    // An empty curve gives -1, and valueAtPosition turns that into 0.
    if (num <= 0) {
      return num - 1;
    }

    MotionKey key = keys [0];
    // Positions before the first key clamp to key 0.
    if (position <= key.position) {
      return 0;
    }

    int idx = 0;
    for (idx = 1; idx < num; idx++) {
      MotionKey prevKey = keys [idx];

      if (position >= key.position && position < prevKey.position) {
        break;
      }

      key = prevKey;
    }

    // Past the last key the search returns the final index, so the value holds at the end.
    if (idx >= num) {
      return num - 1;
    }

    return idx - 1;
  }

  /// <summary>
  /// positionでの処理結果の値
  /// </summary>
  /// <returns>The at position.</returns>
  /// <param name="position">Position.</param>
  public float valueAtPosition (float position) {

    int findIndex = findIndexByPosition (position);
    if (findIndex < 0) {
      return 0.0f;
    }

    MotionKey key = keys [findIndex];
    float value = 0.0f;

    int keysNum = keys.Count;

    // Equal to or before the found key, at the last key, or on a step key the key value is held
    // without blending.
    if (position <= key.position) {
      value = key.paramValue;
    } else if (findIndex == keysNum - 1) {
      value = key.paramValue;
    } else if (key.isStep) {
      value = key.paramValue;
    } else {
      MotionKey nextKey = keys [findIndex + 1];

      Vector2 p0 = new Vector2 ();
      Vector2 p1 = new Vector2 ();

      p0.x = key.position;
      p0.y = key.paramValue;

      p1.x = nextKey.position;
      p1.y = nextKey.paramValue;

      float t0 = key.tangentOut;
      float t1 = nextKey.tangentIn;

      // Tangents that make the Hermite a straight line (each twice the value change, as hermite_
      // halves them) use the line: keys (0,0) and (10,1) with tangents 2 at position 5 give 0.5.
      if (t0 == t1 && t0 / 2 == p1.y - p0.y) {

        value = (p0.y + (p1.y - p0.y) * (position - p0.x) / (p1.x - p0.x));
      } else {
        value = hermite_ (p0, t0, p1, t1, position);
      }
    }
    return value;
  }

  /// <summary>
  /// XML読み込み
  /// </summary>
  /// <returns>The curve xml.</returns>
  /// <param name="curveElement">Curve element.</param>
  public MotionCurve readCurveXml (XmlElement curveElement) {

    // The attribute name is spelled this way in the data and must match it.
    string buf = curveElement.GetAttribute ("evalute");
    curveId = int.Parse (buf);
    // Fixed path over child elements (comments are skipped): three levels down, then the third
    // sibling holds the key text; any other XML layout throws here.
    curveElement = (XmlElement)curveElement.SelectSingleNode ("*");
    curveElement = (XmlElement)curveElement.SelectSingleNode ("*");
    curveElement = (XmlElement)curveElement.SelectSingleNode ("*");
    curveElement = (XmlElement)curveElement.SelectSingleNode ("following-sibling::*");
    curveElement = (XmlElement)curveElement.SelectSingleNode ("following-sibling::*");
    string innText = curveElement.InnerText.ToString ();

    // Keys are groups of five space-separated fields; a count not divisible by five throws in
    // readKeyArray.
    string[] keyArray = innText.Split (' ');
    int length = keyArray.Length;
    for (int key = 0; key < length; key = key + 5) {
      MotionKey mKey = new MotionKey ();
      mKey = mKey.readKeyArray (keyArray, key);
      keys.Add (mKey);
    }

    return this;
  }

  /// <summary>
  /// モーションカーブのログ出力
  /// </summary>
  private void dumpMotionCurve () {
    string log = "curveId : " + curveId;
    log += "\n";
    log += "keys : " + keys.Count;
    log += "\n";
  }
}

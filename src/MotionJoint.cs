using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class MotionJoint {

  public MotionJoint () {
    init ();
  }

  /// <summary>
  /// 初期化
  /// </summary>
  private void init () {
    bindName = string.Empty;
    curves = new List<MotionCurve> ();
  }

  /// <summary>
  /// バインド名
  /// </summary>
  public string bindName {
    get;
    set;
  }

  /// <summary>
  /// カーブのリスト。
  /// </summary>
  public List<MotionCurve> curves {
    get;
    set;
  }

  /// <summary>
  /// Shallow copy: the curve list is shared with the clone, not duplicated.
  /// </summary>
  public MotionJoint clone () {
    MotionJoint cloneMotionJoint = new MotionJoint ();
    cloneMotionJoint.bindName = bindName;
    cloneMotionJoint.curves = curves;
    return cloneMotionJoint;
  }
  /// <summary>
  /// ジョイントデータ読み込み
  /// </summary>
  /// <returns>The joint xml.</returns>
  /// <param name="jointElement">Joint element.</param>
  public MotionJoint readJointXml(XmlElement jointElement) {
    bindName = jointElement.GetAttribute ("bind_name");

    // Each child element is read as one curve; a non-element child such as a comment is skipped.
    jointElement = (XmlElement)jointElement.SelectSingleNode ("*");

    while (jointElement != null) {
      MotionCurve curve = new MotionCurve ();
      curve = curve.readCurveXml (jointElement);
      curves.Add (curve);

      jointElement = (XmlElement)jointElement.SelectSingleNode ("following-sibling::*");
    }
    return this;
  }

  /// <summary>
  /// ジョイント情報のログ出力
  /// </summary>
  public void dumpMotionJoint () {
    string log = "bindName : " + bindName;
    log += "\n";
    log += "curves : " + curves.Count;
    log += "\n";
  }
}

/*
 * Parses one motion element into a named model. The playback range, the per-step increment and the
 * enable and loop flags go into a single MotionValue, and each child element becomes a MotionJoint
 * holding its curves. clone builds fresh MotionValue objects, but each joint clone reuses the
 * source's curve list reference. dumpMotionModel builds a count summary of both lists.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

/// <summary>
/// モーションモデル
/// </summary>
public class MotionModel {

  /// <summary>
  /// モーション名.
  /// </summary>
  public string modelName;

  /// <summary>
  /// モーションの値を管理する
  /// </summary>
  public List<MotionValue> m_ValueArray;

  /// <summary>
  /// ジョイントのリスト。
  /// </summary>
  public List<MotionJoint> m_JointArray;

  public MotionModel () {
    init ();
  }

  /// <summary>
  /// 初期化
  /// </summary>
  private void init () {
    modelName = string.Empty;
    m_ValueArray = new List<MotionValue> ();
    m_JointArray = new List<MotionJoint> ();
  }

  /// <summary>
  /// The MotionValue clones carry over only position, range, loop flag and increment; paused,
  /// animeFrame and screenSizeRate take constructor defaults.
  /// </summary>
  public MotionModel clone () {
    MotionModel cloneMotionModel = new MotionModel ();
    cloneMotionModel.modelName = modelName;
    foreach (MotionValue value in m_ValueArray) {
      cloneMotionModel.m_ValueArray.Add (value.clone ());
    }
    foreach (MotionJoint joint in m_JointArray) {
      cloneMotionModel.m_JointArray.Add (joint.clone ());
    }
    return cloneMotionModel;
  }
  /// <summary>
  /// モーションモデルXMLを読み込む
  /// </summary>
  public MotionModel readMotionModelXml (XmlElement motionElement) {
    modelName =  motionElement.GetAttribute("name");

    MotionValue motionValue = new MotionValue();
    motionValue.maxPositon = float.Parse(motionElement.GetAttribute("max_position"), CultureInfo.InvariantCulture);
    motionValue.minPositon = float.Parse(motionElement.GetAttribute("min_position"), CultureInfo.InvariantCulture);
    motionValue.animeFrame = float.Parse(motionElement.GetAttribute("anime_frame"), CultureInfo.InvariantCulture);
    // This is the position advance per timer step: max 60, min 0 and anime_frame 30 give 2. An
    // anime_frame of 0 yields Infinity under float division rather than an exception.
    motionValue.deltaValue = (motionValue.maxPositon - motionValue.minPositon) / motionValue.animeFrame;
    motionValue.framePosition = motionValue.minPositon;
    // Only the value 1 enables playback; any other integer leaves the motion paused.
    int enable = int.Parse(motionElement.GetAttribute("enable"));
    if(enable == 1) {
      motionValue.paused = false;
    } else {
      motionValue.paused = true;
    }
    // An edge_type of 1 makes updateFramePosition wrap past the max back toward the min; any other
    // value clamps at the max.
    int loop = int.Parse(motionElement.GetAttribute("edge_type"));
    if(loop == 1) {
      motionValue.looped = true;
    } else {
      motionValue.looped = false;
    }

    // Exactly one MotionValue is added per read; callers such as MotionPlayer rely on index 0.
    m_ValueArray.Add(motionValue);
    // Every child element is a joint; comments and other non-element children are skipped.
    motionElement = (XmlElement)motionElement.SelectSingleNode("*");

    while (motionElement != null) {
      MotionJoint motionJoint = new MotionJoint ();
      motionJoint = motionJoint.readJointXml (motionElement);
      m_JointArray.Add (motionJoint);

      motionElement = (XmlElement)motionElement.SelectSingleNode("following-sibling::*");
    }
    return this;
  }

  /// <summary>
  /// モーションモデルのログ出力
  /// </summary>
  public void dumpMotionModel () {
    string log = "modelName : " + modelName;
    log += "\n";
    log += "m_ValueArray : " + m_ValueArray.Count;
    log += "\n";
    log += "m_JointArray : " + m_JointArray.Count;
    log += "\n";
  }
}

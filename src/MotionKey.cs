using UnityEngine;
using System.Globalization;

/// <summary>
/// モーションKey
/// </summary>
public class MotionKey {
  public MotionKey () {
  }

  public bool isStep {
    get;
    set;
  }

  /// <summary>
  /// Keyframe time on the same scale as the motion's frame position.
  /// </summary>
  public float position {
    get;
    set;
  }

  public float paramValue {
    get;
    set;
  }

  public float tangentIn {
    get;
    set;
  }

  public float tangentOut {
    get;
    set;
  }

  private void init () {
    isStep = true;
    position = 0.0f;
    paramValue = 0.0f;
    tangentIn = 0.0f;
    tangentIn = 0.0f;
  }

  /// <summary>
  /// キー配列を読み込む
  /// </summary>
  public MotionKey readKeyArray (string[] keyArray, int startIndex) {
    // Fields in order: position, value, in tangent, out tangent, interpolation mode; the data
    // always writes a decimal point, whatever the device's culture.
    position = float.Parse (keyArray [startIndex], CultureInfo.InvariantCulture);
    paramValue = float.Parse (keyArray [startIndex + 1], CultureInfo.InvariantCulture);
    tangentIn = float.Parse (keyArray [startIndex + 2], CultureInfo.InvariantCulture);
    tangentOut = float.Parse (keyArray [startIndex + 3], CultureInfo.InvariantCulture);

    string step = keyArray [startIndex + 4];
    // Only the exact text "Smooth" interpolates; anything else holds the value until the next key.
    if (step == "Smooth") {
      isStep = false;
    } else {
      isStep = true;
    }
    return this;
  }

  /// <summary>
  /// カーブ情報のログ出力
  /// </summary>
  private void dumpMotionKey (){
    string log = "isStep : " + isStep;
    log += "\n";
    log += "position : " + position;
    log += "\n";
    log += "paramValue : " + isStep;
    log += "\n";
    log += "tangentIn : " + isStep;
    log += "\n";
    log += "tangentOut : " + isStep;
    log += "\n";
    RaLogUtil.debugLog (log);
  }
}

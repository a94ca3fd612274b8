/*
 * A Unity component that advances every registered MotionValue each frame by the frame's elapsed
 * time. Values are keyed by an increasing counter that is written back into MotionValue.index.
 * Removal requests are queued and applied after the tick loop so the dictionary is not changed
 * while it is enumerated. init must run before Update does any work and before values are added or
 * removed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// モーションタイマー
/// </summary>
public class MotionTimer : MonoBehaviour {

  /// <summary>
  /// モーションコントロールをまとめておく場所
  /// </summary>
  private Dictionary<int, MotionValue> motionValueList;
  private int motionValueIndex;

  private ArrayList removedMotionValArray;

  private List<int> removeValueList;
  private int[] removeIndexArray;

  private bool m_bInitialized = false;

  public float t;
  public int count;

  // Use this for initialization
  public void init () {
    // Calling init again drops all registered values and restarts keys from 0.
    motionValueList = new Dictionary<int, MotionValue>();
    motionValueIndex = 0;
    removeValueList = new List<int> ();

    m_bInitialized = true;
  }

  /// <summary>
  /// 起動時
  /// </summary>
  void Awake () {
    Application.targetFrameRate = 60;
  }

  // Update is called once per frame
  void Update () {
    if (!m_bInitialized) {
      return;
    }

    if (motionValueList.Count >= 1) {
      foreach (MotionValue val in motionValueList.Values) {
        val.updateFramePosition(Time.deltaTime);
      }
      // Dictionary.Remove ignores absent keys, so duplicate or stale indices are harmless; the
      // queue is only drained while at least one value is registered.
      foreach (int i in removeValueList) {
        motionValueList.Remove (i);
      }
      removeValueList.Clear();
    }
  }

  public void removeMotionValArrayAtIndex(int index) {
    removeValueList.Add(index);
  }

  public void addMotionValue(MotionValue motionValue) {
    // Keys come from a counter that only grows, so a freed key is never handed out again.
    motionValueList.Add(motionValueIndex, motionValue);
    motionValue.index = motionValueIndex;
    ++motionValueIndex;
  }
}

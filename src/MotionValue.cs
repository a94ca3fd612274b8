/*
 * Holds playback state for one motion and advances it on a fixed step. updateFramePosition adds
 * real time to a buffer; for each whole step of 1/25.5 s it adds deltaValue to framePosition, lets
 * every MotionControl in moveMotions apply its curves, and then wraps or clamps. setMotionTimer
 * and removeMotionTimer register and unregister with the MotionTimer on the object named "Main
 * Camera", and index holds the registration key.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// モーション値
/// </summary>
public class MotionValue {

  public const int INDEX_NONE = -1;

  /// <summary>
  /// 再生を一時停止しているかを示す。
  /// </summary>
  public bool paused { get; set; }

  /// <summary>
  /// 再生をループするかどうかを示す。
  /// </summary>
  public bool looped { get; set; }

  /// <summary>
  /// フレーム毎の移動量
  /// </summary>
  public float deltaValue { get; set; }

  /// <summary>
  /// 現在の再生位置
  /// </summary>
  public float framePosition { get; set; }

  /// <summary>
  /// 再生時間
  /// </summary>
  public float timeBuf { get; set; }

  /// <summary>
  /// 開始位置
  /// </summary>
  public float minPositon { get; set; }

  /// <summary>
  /// 終了位置
  /// </summary>
  public float maxPositon { get; set; }

  /// <summary>
  /// アニメフレーム
  /// </summary>
  public float animeFrame { get; set; }

  /// <summary>
  /// Set by MotionTimer.addMotionValue; INDEX_NONE means not registered, and removeMotionTimer then
  /// does nothing.
  /// </summary>
  public int index { get; set; }

  /// <summary>
  /// 一定時間毎にモーションモデルで発生したイベントを処理する時間
  /// </summary>
  private float fms;

  /// <summary>
  /// モーション奥行き感を出すために拡大縮小する値。画面サイズの違いによる
  /// </summary>
  public float screenSizeRate = 1.0f;

  /// <summary>
  /// モーション対象のゲームオブジェクトを管理しているクラスのリスト
  /// </summary>
  public List<MotionControl> moveMotions { get; set; }

  /// <summary>
  /// モーション対象のゲームオブジェクトを
  /// </summary>
  public bool movedFlg { get; set; }

  public MotionValue () {
    init ();
  }

  /// <summary>
  /// 初期化
  /// </summary>
  public void init () {

    paused = false;
    looped = true;
    deltaValue = 0.0f;
    // framePosition is assigned before minPositon is reset. On construction minPositon is still 0,
    // so the position starts at 0; a later init call takes the previous minimum.
    framePosition = minPositon;
    minPositon = 0.0f;
    maxPositon = 0.0f;
    // Step length of about 0.0392 s.
    fms = 1.0f/25.5f;
    moveMotions = null;
    movedFlg = false;

    index = INDEX_NONE;
  }

  /// <summary>
  /// 複製
  /// </summary>
  public MotionValue clone () {
    MotionValue cloneMotionValue = new MotionValue();
    cloneMotionValue.framePosition = framePosition;
    cloneMotionValue.maxPositon = maxPositon;
    cloneMotionValue.minPositon = minPositon;
    cloneMotionValue.looped = looped;
    cloneMotionValue.deltaValue = deltaValue;
    return cloneMotionValue;
  }

  /**
	 * モーションタイマーをゲットして登録
	 * レイヤー選択で決定が押された時に呼び出す
	 */
  public void setMotionTimer() {
    // GameObject.Find returns null when no object has this name, and GetComponent on it then
    // throws.
    MotionTimer motionTimer = GameObject.Find("Main Camera").GetComponent<MotionTimer>();
    motionTimer.addMotionValue(this);
  }

  /**
	 * モーションタイマーをゲットして削除
	 */
  public void removeMotionTimer(int index) {
    // The stored index is left unchanged after removal is queued.
    if (index == INDEX_NONE) {
      return;
    }
    MotionTimer motionTimer = GameObject.Find("Main Camera").GetComponent<MotionTimer>();
    motionTimer.removeMotionValArrayAtIndex(index);
	}

	/// <summary>
	/// 経過時間から、位置を更新する
	/// </summary>
	/// <param name="deltaTime">経過時間</param>
  public void updateFramePosition(float deltaTime) {
    // At most 20 steps run per call. A 1 s frame needs about 25 steps, so 20 run and about 0.22 s
    // stays in timeBuf for the next call.
    int loopMax = 20;
    timeBuf += deltaTime;

    while (loopMax > 0) {
      if (timeBuf >= fms) {
        timeBuf -= fms;
        // moveMotions must be assigned before this loop runs, since it is null after init.
        framePosition += deltaValue;

        // カーブごとのモーション
        foreach (MotionControl controll in moveMotions) {
          // Curves are sampled before the wrap check, so one step can sample past the max.
          // Example: min 0, max 60, step 2 and position 59 give a sample at 61, then the position
          // wraps to 1 or clamps to 60.
          controll.updateParam(screenSizeRate);
        }

        if (framePosition > maxPositon) {
          if (looped) {
            framePosition = minPositon + (framePosition - maxPositon);
          } else {
            framePosition = maxPositon;
          }
        }
        loopMax--;
      } else {
        break;
      }
    }
  }

  /// <summary>
  /// モーションカーブのログ出力
  /// </summary>
  private void dumpMotionCurve () {
    string log = "paused : " + paused;
    log += "\n";
    log += "looped : " + looped;
    log += "\n";
    log += "frameposition : " + framePosition;
    log += "\n";
    log += "minPositon : " + minPositon;
    log += "\n";
    log += "maxPositon : " + maxPositon;
    log += "\n";
  }
}

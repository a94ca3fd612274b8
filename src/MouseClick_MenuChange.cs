/*
 * Switches which menu sprites are shown by enabling or disabling the renderers of named nodes in
 * nodeObjectArray. Each handler shows its own ":選択" node and hides its ":有効" node. It then shows
 * the node named by currentModeStands and hides the one named by currentModeSelected, so
 * nodeObjectArray and both names must be set first. Only the 解説 handler also sets each node's
 * visible flag.
 */
using UnityEngine;
using System.Collections;

public class MouseClick_MenuChange {

  NodeObject nodeObject;
  private const int SCENE_MODE00_NUM = 0;
  private const int SCENE_MODE01_NUM = 1;
  private const int SCENE_MODE02_NUM = 2;
  private const int SCENE_MODE03_NUM = 3;

  public MouseClick_MenuChange () {
    init();
  }

  /// <summary>
  /// 共通ノードオブジェクト
  /// </summary>
  public ArrayList nodeObjectArray {
    // Setters are public but getters are private, so these values are only readable inside this
    // class.
    private get;
    set;
  }

  /// <summary>
  /// モード名
  /// </summary>
  public string modeType {
    private get;
    set;
  }

  /// <summary>
  /// スクリプト
  /// </summary>
  public Component parentScript {
    private get;
    set;
  }

  /// <summary>
  /// 現在モード選択部分オブジェクト名
  /// </summary>
  public string currentModeSelected {
    private get;
    set;
  }

  /// <summary>
  /// 現在モード(選択)部分オブジェクト名
  /// </summary>
  public string currentModeStands {
    private get;
    set;
  }

  /// <summary>
  /// モード名
  /// </summary>
  public string modeName {
    private get;
    set;
  }

  /// <summary>
  /// 次シーン名
  /// </summary>
  public string nextSceneName {
    private get;
    set;
  }

  /// <summary>
  /// 新シーンクラス
  /// </summary>
  public Component currentScene {
    private get;
    set;
  }

  /// <summary>
  /// マウスイベント側シーンクラス
  /// </summary>
  public Component currentScene_Mouse {
    private get;
    set;
  }

  /// <summary>
  /// Only the array and the cached node are cleared; the name properties keep their defaults.
  /// </summary>
  private void init () {
    nodeObjectArray = null;
    nodeObject = null;
  }

  public void onOmiseSpriteChange () {

    // The steps run in order, so later steps win. If currentModeSelected names a node touched
    // earlier, that node ends up hidden.
    nodeObject = ArrayUtil.getNodeObject(nodeObjectArray,"・お店:選択");
    nodeObject.self.GetComponent<Renderer>().enabled =true;
    nodeObject = ArrayUtil.getNodeObject(nodeObjectArray,"・お店:有効");
    nodeObject.self.GetComponent<Renderer>().enabled =false;
    nodeObject = ArrayUtil.getNodeObject(nodeObjectArray,currentModeStands);
    nodeObject.self.GetComponent<Renderer>().enabled =true;
    nodeObject = ArrayUtil.getNodeObject(nodeObjectArray,currentModeSelected);
    nodeObject.self.GetComponent<Renderer>().enabled =false;
  }

  /// <summary>
  /// Same sequence as the shop handler, for the 図鑑 nodes.
  /// </summary>
  public void onZukanSpriteChange () {
    nodeObject = ArrayUtil.getNodeObject(nodeObjectArray, "・図鑑:選択");
    nodeObject.self.GetComponent<Renderer>().enabled =true;
    nodeObject = ArrayUtil.getNodeObject(nodeObjectArray, "・図鑑:有効");
    nodeObject.self.GetComponent<Renderer>().enabled =false;
    nodeObject = ArrayUtil.getNodeObject(nodeObjectArray, currentModeStands);
    nodeObject.self.GetComponent<Renderer>().enabled =true;
    nodeObject = ArrayUtil.getNodeObject(nodeObjectArray, currentModeSelected);
    nodeObject.self.GetComponent<Renderer>().enabled =false;
  }

  /// <summary>
  /// Same sequence, for the 栽培 nodes.
  /// </summary>
  public void onSaibaiSpriteChange () {
    nodeObject = ArrayUtil.getNodeObject(nodeObjectArray,"・栽培:選択");
    nodeObject.self.GetComponent<Renderer>().enabled =true;
    nodeObject = ArrayUtil.getNodeObject(nodeObjectArray,"・栽培:有効");
    nodeObject.self.GetComponent<Renderer>().enabled =false;
    nodeObject = ArrayUtil.getNodeObject(nodeObjectArray,currentModeStands);
    nodeObject.self.GetComponent<Renderer>().enabled =true;
    nodeObject = ArrayUtil.getNodeObject(nodeObjectArray,currentModeSelected);
    nodeObject.self.GetComponent<Renderer>().enabled =false;
  }

  public void onKaisetuSpriteChange () {
    nodeObject = ArrayUtil.getNodeObject (nodeObjectArray, "・解説:選択");
    nodeObject.self.GetComponent<Renderer>().enabled =true;
    // This handler also keeps each node's visible flag in step with its renderer state.
    nodeObject.visible = true;

    nodeObject = ArrayUtil.getNodeObject (nodeObjectArray, "・解説:有効");
    nodeObject.self.GetComponent<Renderer>().enabled =false;
    nodeObject.visible = false;

    nodeObject = ArrayUtil.getNodeObject (nodeObjectArray, currentModeStands);
    nodeObject.self.GetComponent<Renderer>().enabled =true;
    nodeObject.visible = true;

    nodeObject = ArrayUtil.getNodeObject (nodeObjectArray, currentModeSelected);
    nodeObject.self.GetComponent<Renderer>().enabled =false;
    nodeObject.visible = false;
  }
}

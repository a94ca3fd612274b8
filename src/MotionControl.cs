/*
 * Drives one bound object's local scale, rotation, world position, material colour and mesh UVs
 * from a list of keyed curves, each sampled at the frame position of the first MotionValue in
 * m_Value. Call setMotion or setTarget first: they resolve the target GameObject and cache that
 * MotionValue, which every handler then reads. updateParam walks curves in order and dispatches on
 * curveId. Each handler overwrites one component and copies the others from the object's current
 * state. The UV handler also keeps a size array that it writes back into on every call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//拡大縮小
public class MotionControl {

  /// <summary>
  /// Searched by bindName in setMotion to find the node to animate.
  /// </summary>
  public ArrayList nodeObjectArray;

  /// <summary>
  /// Cached m_Value[0]; it stays null until setMotion or setTarget runs, so any handler reached
  /// before then throws when it reads framePosition.
  /// </summary>
  private MotionValue motionValue;

  public MotionControl () {
    init ();
  }

  public string modelName {
    get;
    set;
  }
  
  public string bindName {
    get;
    set;
  }
  
  public List<MotionValue> m_Value {
    get;
    set;
  }


  public ArrayList m_Keys {
    get;
    set;
  }
  
  public List<MotionCurve> curves {
    get;
    set;
  }

  public NodeObject targetObject {
    get;
    set;
  }

  public GameObject targetGameObject {
    get;
    set;
  }

  public GameDataNameko namekoItem {
    get;
    set;
  }

  public bool AotoChangFlg {
    get;
    set;
  }

  public bool movedFlg {
    get;
    set;
  }

	public float[] sizeArray {
		get;
		set;
	}

  /// <summary>
  /// sizeArray starts null so that updateCurveTextureX fills it from the target's size on its first
  /// call; curves also starts null and must be assigned before updateParam runs.
  /// </summary>
  private void init () {
    modelName = string.Empty;
    bindName = string.Empty;
    m_Value = null;
    curves = null;
    targetObject = null;
    targetGameObject = null;
    namekoItem = null;
    AotoChangFlg = false;
    movedFlg = false;
		sizeArray = null;
	}

  //レイヤーを検索して保持する
  public void setMotion() {
    // Lookup by node name comes first; when no node matches, the scene-wide GameObject.Find by the
    // same name is the fallback. m_Value must hold at least one entry, or the index below throws.
    targetObject = ArrayUtil.getNodeObject(nodeObjectArray, bindName);
    if(targetObject != null) {
      targetGameObject = targetObject.self;
    } else {
      targetGameObject = GameObject.Find(bindName);
    }
    motionValue = m_Value[0];
  }

  //モーションコントロールをターゲットオブジェクトに紐付けする
  public void setTarget(NodeObject targetObj) {
    // Same resolution as setMotion, but the caller supplies the node; passing null falls back to a
    // scene lookup by bindName.
    targetObject = targetObj;
    if(targetObject != null) {
      targetGameObject = targetObject.self;
    } else {
      targetGameObject = GameObject.Find(bindName);
    }
    motionValue = m_Value[0];
  }

  /**
	 * モーションパラメータ更新
	 */
  public void updateParam (float i_ScreenSizeRate) {

    // Curve ids with no case here (7 to 12, 17, anything above 18) are skipped. i_ScreenSizeRate
    // only scales the X and Y positions.
    foreach (MotionCurve curve in curves) {
      switch (curve.curveId) {
      case 1:
        //スケールX
        updateCurveScaleX (curve);
        break;
      case 2:
        //スケールY
        updateCurveScaleY(curve);
        break;
      case 3:
        //回転
        updateCurveRotation(curve);
        break;
      case 4:
        //ポジションX
        updateCueveTranslationX (curve, i_ScreenSizeRate);
        break; 
      case 5:
        //ポジションY
        updateCueveTranslationY (curve, i_ScreenSizeRate);
        break;
      case 6:
        //ポジションZ
        updateCueveTranslationZ (curve);
        break;
      case 13:
        //透明度
        updateColorA (curve);
        break;
      case 14:
        //色R
        updateColorR (curve);
        break;
      case 15:
        //色G
        updateColorG (curve);
        break;
      case 16:
        //色B
        updateColorB (curve);
        break;
      case 18:
        //テクスチャUV
        updateCurveTextureX(curve);
        break;
      default:
        break;
      }
    }
  }

  /**
	 * スケールXアップデート
	 */
  private void updateCurveScaleX (MotionCurve curve) {
    float curveScaleX = curve.valueAtPosition (motionValue.framePosition);

    Vector3 scale = new Vector3();
    scale.x = curveScaleX;
    scale.y = targetGameObject.transform.localScale.y;
    scale.z = targetGameObject.transform.localScale.z;
    targetGameObject.transform.localScale = scale;
  }

  /**
	 * スケールYアップデート
	 */
  private void updateCurveScaleY (MotionCurve curve) {
    float curveScaleY = curve.valueAtPosition (motionValue.framePosition);

    Vector3 scale = new Vector3();
    scale.x = targetGameObject.transform.localScale.x;
    scale.y = curveScaleY;
    scale.z = targetGameObject.transform.localScale.z;
    targetGameObject.transform.localScale = scale;
  }

  /**
	 * 回転アップデート
	 */
  private void updateCurveRotation (MotionCurve curve) {
    float curveRotate = curve.valueAtPosition (motionValue.framePosition);

    //Z軸回転（-360 - 0°）
    Quaternion rot = Quaternion.identity;
    // The curve value is a fraction of a full turn, and the sign is flipped: 0.25 becomes -90
    // degrees about Z.
    Vector3 axis = new Vector3();
    axis.x = 0.0f;
    axis.y = 0.0f;
    axis.z = curveRotate * -360.0f;
    rot.eulerAngles = axis;

    // This sets the world rotation outright, which discards any X or Y rotation the object had.
    targetGameObject.transform.rotation = rot;
  }

  /**
	 * 位置アップデート
	 * @param curve カーブ
	 */
  private void updateCueveTranslationX (MotionCurve curve, float i_ScreenSizeRate) {
    float curveTrans = curve.valueAtPosition(motionValue.framePosition);

    Vector3 pos = new Vector3();
    // A world-space X position scaled by the screen rate: a curve value of 1.5 at rate 2 places
    // the object at x = 3.
    pos.x = curveTrans * i_ScreenSizeRate;
    pos.y = targetGameObject.transform.position.y;
    pos.z = targetGameObject.transform.position.z;
    targetGameObject.transform.position = pos;
  }

  private void updateCueveTranslationY (MotionCurve curve, float i_ScreenSizeRate) {
    float curveTrans = curve.valueAtPosition(motionValue.framePosition);

    Vector3 pos = new Vector3();
    pos.x = targetGameObject.transform.position.x;
    pos.y = curveTrans * i_ScreenSizeRate;
    pos.z = targetGameObject.transform.position.z;
    targetGameObject.transform.position = pos;
  }

  private void updateCueveTranslationZ (MotionCurve curve) {
    float curveTrans = curve.valueAtPosition (motionValue.framePosition);

    Vector3 pos = new Vector3 ();
    pos.x = targetGameObject.transform.position.x;
    pos.y = targetGameObject.transform.position.y;
    // Z is applied unscaled, unlike X and Y.
    pos.z = curveTrans;
    targetGameObject.transform.position = pos;
  }


  /**
	 * α値アップデート
	 */
  private void updateColorA (MotionCurve curve) {
    float curveColor = curve.valueAtPosition (motionValue.framePosition);
    // Each colour handler reads the renderer's material colour and replaces one channel.
    // Renderer.material gives a per-renderer material instance, so other objects sharing the
    // material are unaffected.
    Color col = new Color(targetGameObject.GetComponent<Renderer>().material.color.r, targetGameObject.GetComponent<Renderer>().material.color.g, targetGameObject.GetComponent<Renderer>().material.color.b, curveColor);
    targetGameObject.GetComponent<Renderer>().material.color = col;
  }

  /**
	 * R値アップデート
	 */
  private void updateColorR (MotionCurve curve) {
    float curveColor = curve.valueAtPosition (motionValue.framePosition);

    Color col = new Color(curveColor, targetGameObject.GetComponent<Renderer>().material.color.g,
        targetGameObject.GetComponent<Renderer>().material.color.b, targetGameObject.GetComponent<Renderer>().material.color.a);
    targetGameObject.GetComponent<Renderer>().material.color = col;
  }

  /**
	 * G値アップデート
	 */
  private void updateColorG (MotionCurve curve) {
    float curveColor = curve.valueAtPosition (motionValue.framePosition);
    Color col = new Color(targetGameObject.GetComponent<Renderer>().material.color.r, curveColor, targetGameObject.GetComponent<Renderer>().material.color.b, targetGameObject.GetComponent<Renderer>().material.color.a);
    targetGameObject.GetComponent<Renderer>().material.color = col;
  }

  /**
	 * B値アップデート
	 */
  private void updateColorB (MotionCurve curve) {
    float curveColor = curve.valueAtPosition (motionValue.framePosition);
    Color col = new Color(targetGameObject.GetComponent<Renderer>().material.color.r, targetGameObject.GetComponent<Renderer>().material.color.g, curveColor, targetGameObject.GetComponent<Renderer>().material.color.a);
    targetGameObject.GetComponent<Renderer>().material.color = col;
  }

  /**
	 * テクスチャUVアップデート
	 */
  private void updateCurveTextureX (MotionCurve curve) {
    // The UV rectangle comes from three size slots plus the curve value, which acts as the left U
    // edge.
    float curveTransRu = 0.0f;
    float curveTransLu = 0.0f;
    float curveTransLb = 0.0f;
    if(sizeArray == null) {
      sizeArray = targetObject.size;
    }
    // These three slots are read before slot 0 is overwritten below.
    curveTransRu = sizeArray[(int)NodeObject.TEXTURE_UV.RIGHT_UP];
    curveTransLu = sizeArray[(int)NodeObject.TEXTURE_UV.LEFT_UP];
    curveTransLb = sizeArray[(int)NodeObject.TEXTURE_UV.LEFT_BUTTOM];

    float curveTransX = curve.valueAtPosition(motionValue.framePosition);
    // The curve value is stored back into slot 0, so it persists in sizeArray for later calls.
    sizeArray[0] = curveTransX;

    // Unity requires the UV array length to equal the mesh's vertex count, so the target mesh must
    // have four vertices in this corner order.
    Vector2[] uvsTest = new Vector2[4];

    // Worked example: curve 0.25, LEFT_UP 0.5, RIGHT_UP 0.1, LEFT_BUTTOM 0.3 give U from 0.25 to
    // 0.75 and V from 0.6 to 0.9.
    float u0 = curveTransX;
    float v0 = 1.0f - (curveTransRu + curveTransLb);
    float u1 = curveTransX + curveTransLu;
    float v1 = 1.0f - curveTransRu;

    uvsTest[0] = new Vector2(u0, v0);
    uvsTest[1] = new Vector2(u1, v0);
    uvsTest[2] = new Vector2(u0, v1);
    uvsTest[3] = new Vector2(u1, v1);

    MeshFilter meshFilter = targetGameObject.GetComponent<MeshFilter>();
    // The shared mesh asset is modified, so every object using that mesh shows the new UVs.
    Mesh mesh = meshFilter.sharedMesh;
    mesh.uv = uvsTest;
  }
}

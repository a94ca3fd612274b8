/*
 * Builds Unity GameObjects from the parsed layout tables and binds motion models to them.
 * autoXmlParser loads one layout through ReadProcessXml. createGameObjectAuto then walks one
 * model's part tables, creating a NodeObject per root, node or cell part and recursing into any
 * model that a node names. appliesHierarchy afterwards parents each NodeObject by its recorded
 * parent name. Every created NodeObject is collected in nodeObjectArray. The motion methods wrap a
 * MotionModel's joints in MotionControl objects, store them in its first MotionValue, and start or
 * stop that value's timer.
 */
using System;
using System.Collections;
using System.Xml;
using UnityEngine;

public class SceneWorkUtil
{
	/// <summary>
	/// Scratch copies of the last part handled by the create methods; each create call overwrites
	/// them.
	/// </summary>
	string objectName;
	string type;
	string parent;
	int indexNum;
    float[] rectAngle;
    float[] translation;
    float[] size;
	GameObject textureObj;
	bool visible;
    ArrayList texturePath;

    public SceneWorkUtil()
	{
        init();
    }

    /// <summary>
    /// Every NodeObject created by this instance, in creation order. appliesHierarchy looks parents
    /// up here by name, so it must run after the create pass.
    /// </summary>
    public ArrayList nodeObjectArray { get; private set; }

    void init(){
        objectName = string.Empty;
        type = string.Empty;
        parent = string.Empty;

        indexNum = 0;
        rectAngle = null;
        translation = null;
        size = null;
        texturePath = null;

        textureObj = null;
        visible = false;
        nodeObjectArray = new ArrayList();
    }

    /// <summary>
    /// Returns a table mapping model name to model table for one layout file. flg runs
    /// ObjectDumper.Parse_kai over the result into a local StringBuilder, and the returned table is
    /// the same either way.
    /// </summary>
    public Hashtable autoXmlParser(string imageFolderName, string xmlFileName, bool flg){
        ReadProcessXml readReflection = new ReadProcessXml ();
        XmlElement rootElement = readReflection.parseXml (xmlFileName);
        Hashtable modelHashtable = new Hashtable ();

        readReflection.splitLayoutModel(imageFolderName, modelHashtable, rootElement);

        if (flg)
        {
            var s = new System.Text.StringBuilder();
            ObjectDumper.Parse_kai(modelHashtable, s, 0, string.Empty);
        }
        return modelHashtable;
    }

    public Hashtable getHashtableValue(Hashtable thisHt, string keyOne) {
        return (Hashtable)thisHt[keyOne];
    }

    /// <summary>
    /// Each overload unboxes one more nested level. A missing key yields null at that level, and
    /// the next indexing then throws.
    /// </summary>
    public Hashtable getHashtableValue(Hashtable thisHt, string keyOne, string keyTwo) {
        return (Hashtable)((Hashtable)thisHt[keyOne])[keyTwo];
    }

    public Hashtable getHashtableValue(Hashtable thisHt, string keyOne, string keyTwo, string keyThr) {
        return (Hashtable)((Hashtable)((Hashtable)thisHt[keyOne])[keyTwo])[keyThr];
    }

    /// <summary>
    /// Reads the image path list that parseImageBlock stored under "path" in a model's table.
    /// </summary>
    public ArrayList getImagePath(Hashtable thisHt, string keyOne) {
        return (ArrayList)((Hashtable)thisHt[keyOne])["path"];
    }

    public GameObject createBlackSprite(){
        float[] translation = new float[3];
        translation[0] = 0;
        translation[1] = 0;
        translation[2] = -700;

        int f_width = 940;
        int f_height = 1260;

        bool flgMoreOverScrollEnd = false;
        if (flgMoreOverScrollEnd == true) {
            f_width = 32;
            f_height = 32;
        }

        var blackObj = CreateTextureObject.createSprite("blackSpriteFade", f_width, f_height, translation);

        // The material shows opaque black, with alpha 1. Shader.Find returns null unless
        // UnlitTransparent/RGBA is included in the build.
        Shader s1 = Shader.Find("UnlitTransparent/RGBA");
        var material = new Material(s1);
        Color c1 = new Color(0,0,0,1);
        material.color = c1;
        blackObj.GetComponent<Renderer>().material = material;

        return blackObj;
    }

    // Meshによる実装
    // 大きな黒のSpriteを作る
    public GameObject createBlackMatSprite(){
        float[] translation = new float[3];
        translation[0] = 0;
        translation[1] = 0;
        translation[2] = -700;

        int f_width = 640;
        int f_height = 960;

        GameObject obj = new GameObject("blackSpriteMat");
        obj.transform.localPosition = new Vector3(0, 0, translation[2]);
        MeshFilter mf = (MeshFilter)obj.AddComponent(typeof(MeshFilter));
        obj.AddComponent(typeof(MeshRenderer));

        // The inner bounds form a 640 by 960 window, and each outer bound lies 620 beyond it: x
        // runs from -940 to -320 and from 320 to 940, and y runs from -1100 to 1100.
        float vLeft = (float)f_width / -2;
        float uLeft = vLeft - 620;
        float vRight = (float)f_width / 2;
        float uRight = vRight + 620;
        float vTop = (float)f_height / 2;
        float uTop = vTop + 620;
        float vBottom = (float)f_height / -2;
        float uBottom = vBottom - 620;

        // Only vertices 4 to 11 are set, giving a left band and a right band. Vertices 0 to 3 and
        // 12 to 15 stay at the origin, so the first and last quads built below cover no area.
        Vector3[] vertices = new Vector3[16];
        //左上
        vertices[4] = new Vector3(uLeft, uTop, 0.0f);
        vertices[5] = new Vector3(vLeft, uTop, 0.0f);
        vertices[6] = new Vector3(uLeft, uBottom, 0.0f);
        vertices[7] = new Vector3(vLeft, uBottom, 0.0f);
        //右上
        vertices[8] = new Vector3(vRight, uTop, 0.0f);
        vertices[9] = new Vector3(uRight, uTop, 0.0f);
        vertices[10] = new Vector3(vRight, uBottom, 0.0f);
        vertices[11] = new Vector3(uRight, uBottom, 0.0f);

        // All UVs are zero, so every vertex samples the same texel.
        Vector2[] uv = new Vector2[16];
        for (int i = 0; i < 16; i++) {
            uv[i] = Vector2.zero;
        }

        int Offset = 0;
        int spriteMax = 4;

        int[] quadIndices = new int[6 * spriteMax];
        // Each group of four vertices starting at o becomes the triangles (o, o+3, o+2) and (o+3,
        // o, o+1); for the left band o is 4, giving (4, 7, 6) and (7, 4, 5).
        for (int i = 0; i < spriteMax; ++i)
        {
            quadIndices[i * 6 + 0] = Offset + 0;
            quadIndices[i * 6 + 1] = Offset + 3;
            quadIndices[i * 6 + 2] = Offset + 2;
            quadIndices[i * 6 + 3] = Offset + 3;
            quadIndices[i * 6 + 4] = Offset + 0;
            quadIndices[i * 6 + 5] = Offset + 1;

            Offset += 4;
        }

        Mesh m = new Mesh();
        m.name = obj.name;
        m.vertices = vertices;
        m.uv = uv;
        m.triangles = quadIndices;
        mf.sharedMesh = m;

        Material mat = new Material(Shader.Find("UnlitTransparent/RGBACutoff"));
        mat.color = Color.black;
        obj.GetComponent<Renderer>().material = mat;

        // With uLeft - vLeft = -620, the first collider is centred at x = -640 and the second at x
        // = 640. Each is 2200 tall, and both x sizes come out as -620.
        BoxCollider bc = obj.AddComponent<BoxCollider>();
        bc.center = new Vector3(uLeft - vLeft - 20, 0, 0);
        bc.size = new Vector3((uLeft - vLeft), (uTop - uBottom), 0);

        BoxCollider bc2 = obj.AddComponent<BoxCollider>();
        bc2.center = new Vector3(uRight - vRight + 20, 0, 0);
        bc2.size = new Vector3((vRight - uRight), (uTop - uBottom), 0);

        return obj;
    }

    /// <summary>
    /// Linear search that returns the first model whose modelName matches, or null; j tracks the
    /// position so the matched item is returned through the list indexer.
    /// </summary>
    public MotionModel searchMotionItems(ArrayList motionItems, string motionName){
        MotionModel backMotionModel = null;
        int j = 0;
        foreach(MotionModel item in motionItems){
            if(item.modelName==motionName)return (MotionModel)motionItems[j];
            j+=1;
        }
        return backMotionModel;
    }
    /// <summary>
    /// Takes the first match by name, as searchMotionItems does; when no model matches, it returns
    /// null instead of a clone.
    /// </summary>
    public MotionModel searchAndCloneMotionItems(ArrayList motionItems, string motionName){
        MotionModel searchedMotionModel = searchMotionItems (motionItems, motionName);
        if (searchedMotionModel != null) {
            return searchedMotionModel.clone ();
        }
        return null;
    }

    /// <summary>
    /// Returns the first NodeObject whose objectName equals the name, or null. Each objectName must
    /// be non-null, or Equals throws.
    /// </summary>
    public NodeObject seatchNodeObject(ArrayList nodeObjectArray, string seatchName)
    {
        foreach (NodeObject nodeObject in nodeObjectArray)
        {
            if (nodeObject.objectName.Equals(seatchName))
            {
                return nodeObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Creates the GameObject for one image part. Its texture path is the model's path list entry
    /// at the part's index. Its rectangle, size, translation and rotation come from the part table,
    /// which must hold "index" and "size".
    /// </summary>
    public void typeCellCreate(Hashtable spriteHt, Hashtable currentHt, string modelName, bool visibleFlg)
    {
        NodeObject nodeObject = new NodeObject();
        nodeObjectArray.Add(nodeObject);

        texturePath = getImagePath(spriteHt, modelName);
        nodeObject.texturePath = texturePath;

        translation = (float[])currentHt["translation"];
        nodeObject.translation = translation;
        nodeObject.setTranslationGameObject();

        // The boxed int is unboxed as int and then widened to float, because unboxing it straight
        // to float would throw an InvalidCastException.
        float rotation = (int)currentHt["rotation"];
        nodeObject.rotation = rotation;
        
        type = (string)currentHt["type"];
        nodeObject.type = type;

        rectAngle = (float[])currentHt["rectangle"];
        nodeObject.rectangle = rectAngle;

        indexNum = (int)currentHt["index"];
        nodeObject.index = indexNum;

        size = (float[])currentHt["size"];
        nodeObject.size = size;

        parent = (string)currentHt["parent"];
		// A parent named "・商品枠" gets the model name as prefix, matching the prefixed name such
		// parts receive below, so the lookup by parent name resolves; e.g. model "A" gives
		// "A:・商品枠".
		if (parent == "・商品枠")
        {
			parent = (string)currentHt["modelName"] + ":" + parent;
        }
        nodeObject.parent = parent;
        nodeObject.rootDisting = modelName;
        
        objectName = (string)currentHt["name"];
        // These names recur across models, so each gets the model name as prefix; e.g. part "選択"
        // in model "Btn" becomes "Btn:選択". GameObject.Find and seatchNodeObject then resolve the
        // prefixed name.
        if(		objectName == "有効" || 
				objectName == "選択" 
		){
			objectName = (string)currentHt["modelName"] + ":" + objectName;
		}
		if(
			objectName == "本体" || 
			objectName == "胞子"
		){
			objectName = (string)currentHt["modelName"] + ":" + objectName;		
		}
		
		//「・商品枠」などの条件 目論見は「PopupStoreA02」のような、
		//storeFlexibleBaseで登場するh;loca情報のキーが被っている物を差異化する為の物
		if (
			objectName == "・商品枠" || 
			objectName == "・商品" ||
			objectName == "※金額枠" || 
			objectName == "・購入済み" || 
			objectName == "・ロック" || 
			objectName == "・使用中"
		) {
			objectName = (string)currentHt["modelName"] + ":" + objectName;
		}

        nodeObject.objectName= objectName;

        // rectangle[2] and [3] are passed first and [0] and [1] later. indexNum must lie within
        // the path list, or the ArrayList indexer throws an ArgumentOutOfRangeException.
        textureObj = CreateGameObject.createObjectAuto(objectName, (string)texturePath[indexNum], visibleFlg, rectAngle[2], rectAngle[3], 0, rectAngle[0], rectAngle[1], size[0], size[1], size[2], size[3], translation, rotation);
        nodeObject.self = textureObj;
		textureObj.name = objectName;

        visible = (bool)currentHt["visible"];
        nodeObject.visible = visible;

        nodeObject.addVisible();
        if (!nodeObject.visible) {
            nodeObject.childVisibleSet(false);
        }
    }

    public void typeRootCreate(Hashtable spriteHt, Hashtable currentHt, string modelName) {
        //rootはmodelname+":"+objectNameにすると、レイアウトによって数が増えるので+":"+modelNameにする。
        objectName = (string)currentHt["name"] + ":" + modelName;

        // A root gets an empty GameObject with a MeshRenderer but no mesh. Its name is
        // "partName:modelName", which appliesHierarchy rebuilds from "root" and rootDisting.
        GameObject parentObject = new GameObject();
        NodeObject nodeObject = new NodeObject();
        parentObject.AddComponent(typeof(MeshRenderer));
        nodeObjectArray.Add(nodeObject);

        nodeObject.self = parentObject;
        nodeObject.objectName = objectName;
		nodeObject.setObjectNameGameObject();

        translation = (float[])currentHt["translation"];
        nodeObject.translation = translation;
        nodeObject.setTranslationGameObject();


        type = (string)currentHt["type"];
        nodeObject.type = type;

        visible = (bool)currentHt["visible"];
        nodeObject.visible = visible;

        nodeObject.addVisible();
        if (!nodeObject.visible) {
            nodeObject.childVisibleSet(false);
        }

        rectAngle = (float[])currentHt["rectangle"];
        nodeObject.rectangle = rectAngle;

        parent = (string)currentHt["parent"];
        nodeObject.parent = parent;
		
		// A node part "※X" in one model triggers the recursive build of model "・X". Converting the
		// name back here finds that node's GameObject, so this root is attached under the node
		// that embeds its model.
		string modelNametemp = modelName.Replace("・", "※");
        //今見ているタグのノードオブジェクトを親に追加
        GameObject parentGameObject = GameObject.Find(modelNametemp);
        // rootDisting is assigned only when that node exists; for a top-level model it is not set
        // here.
        if (parentGameObject == null) { } else {
            nodeObject.rootDisting = modelName;
            nodeObject.addChild( parentGameObject, seatchNodeObject(nodeObjectArray, modelNametemp));
        }
    }

    //"※"は"・"からタグ作る時の仕様です"
    public void typeNodeCreate(Hashtable spriteHt, Hashtable currentHt, string modelName){
        // Node names keep their "※" prefix so typeRootCreate can find them; only "※金額枠" gets the
        // model name as prefix, e.g. "A:※金額枠".
        objectName = (string)currentHt["name"];
        if (objectName == "※金額枠") {
			objectName = (string)currentHt["modelName"] + ":" + objectName;
		}
		
        GameObject parentObject = new GameObject();
        NodeObject nodeObject = new NodeObject();

		parentObject.AddComponent(typeof(MeshRenderer));
		
		nodeObjectArray.Add(nodeObject);

		nodeObject.self = parentObject;

        nodeObject.objectName = objectName;
		parentObject.name = objectName;
		
        translation = (float[])currentHt["translation"];
        nodeObject.translation = translation;
        nodeObject.setTranslationGameObject();


        type = (string)currentHt["type"];
        nodeObject.type = type;

        visible = (bool)currentHt["visible"];
        nodeObject.visible = visible;

        nodeObject.addVisible();
        if (!nodeObject.visible) {
            nodeObject.childVisibleSet(false);
        }

        rectAngle = (float[])currentHt["rectangle"];
        nodeObject.rectangle = rectAngle;

        parent = (string)currentHt["parent"];
        if (parent == "・商品枠")
        {
            parent = (string)currentHt["modelName"] + ":" + parent;
        }
        nodeObject.parent = parent;
        nodeObject.rootDisting = modelName;
    }

    //spriteをnewPrefabsのパス指定を使ってcreateGameObjectします。
    public void createGameObjectAuto(Hashtable spriteHt, string modelName, bool visibleFlg) {
        // Only Hashtable values are parts, so the "path" list is skipped. Hashtable order is
        // unspecified, so parts and embedded models are built in no fixed order, and parents are
        // joined later by appliesHierarchy rather than during creation.
        Hashtable currentHt = null;
        currentHt = getHashtableValue(spriteHt, modelName);
        foreach (object obj in currentHt) {
            if (obj.GetType() == typeof(DictionaryEntry)) {
                DictionaryEntry entryHt = (DictionaryEntry)obj;
                if (entryHt.Value.GetType() == typeof(Hashtable)) {
                    Hashtable tempHt = (Hashtable)entryHt.Value;
                    if (tempHt["type"].ToString().Equals("root")) {
                        //createかけるObjectはrootだけ。
                        typeRootCreate(spriteHt, tempHt, modelName);
                    } else if (tempHt["type"].ToString().Equals("node")) {
                        typeNodeCreate(spriteHt, tempHt, modelName);

                            //nodeの場合はさらに処理をしてあげる必要がある
                            //ここで「※」「・」変換作業。
                            //nodeの名称についている特殊文字
                            string modelNameRes = tempHt["name"].ToString().Replace("※","・");
                            //Nodeがspriteに入っていればnodeのモジュールが有るので再起関数をコールする。
                            bool modelNameFlg = HashtableUtil.getHastableValue(spriteHt, modelNameRes);
                            // When the flag is set, the embedded model is built by recursion into
                            // the same nodeObjectArray; e.g. node "※Price" leads to model
                            // "・Price".
                            if(modelNameFlg){
                                createGameObjectAuto(spriteHt, modelNameRes, visibleFlg);
                            }
                    } else if (tempHt["type"].ToString().Equals("cell")) {
                        typeCellCreate(spriteHt, tempHt, modelName, visibleFlg);
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Attaches each NodeObject whose parent is neither "noParent" nor null to the GameObject and
    /// NodeObject found under that name. The list passed in is only iterated; the lookups use this
    /// instance's nodeObjectArray.
    /// </summary>
    public void appliesHierarchy(ArrayList nodeObjectHt)
    {
        foreach (object nodeObjects in nodeObjectHt)
        {
            NodeObject nodeObject = (NodeObject)nodeObjects;
            if (nodeObject.parent != "noParent" && nodeObject.parent != null)
            {
				//Rootのセットだけ特殊

				if (nodeObject.parent == "root") {
                    // Roots are registered as "name:model", so a parent recorded as "root" is
                    // looked up with rootDisting appended; e.g. in model "Menu" it becomes
                    // "root:Menu".
                    string parentNameReal = nodeObject.parent + ":" + nodeObject.rootDisting;
                    GameObject pare = GameObject.Find(parentNameReal);
                    NodeObject parenteNodeObje = seatchNodeObject(nodeObjectArray, parentNameReal);
                    nodeObject.addChild(pare, parenteNodeObje);
                } else {
                    // GameObject.Find returns only active objects, so a parent that is already
                    // inactive is not found by this call.
                    GameObject pare = GameObject.Find(nodeObject.parent);
                    NodeObject parenteNodeObje = seatchNodeObject(nodeObjectArray, nodeObject.parent);
                    nodeObject.addChild(pare, parenteNodeObje);
                }
            }
        }
    }

    /// <summary>
    /// Replaces the model's running motion list. A running timer on the first MotionValue is
    /// removed, the frame position is reset to 0, and the new controls are installed before the
    /// timer restarts, so the restarted timer uses the new list.
    /// </summary>
    void setMoveMotionsToMotionModel(MotionModel motionModel, System.Collections.Generic.List<MotionControl> moveMotions){
		MotionValue value = motionModel.m_ValueArray[0];

		if (value.index != MotionValue.INDEX_NONE) {
			//motionの再生中だったら既存のmotionをremove
			value.removeMotionTimer(value.index);
		}
		 
		//エラーハンドリングで初期化を行う事もあるので、初期化をする
		value.framePosition = 0.0f;

		value.moveMotions = moveMotions;

		//アニメーションするモーションをmotionModelにセットしてからタイマーを発火させる
		value.setMotionTimer();
	}

    /// <summary>
    /// Builds one MotionControl per non-null joint, binding all of them to newBindName instead of
    /// each joint's own bind name, and starts the model's timer with them. The returned list is the
    /// same list stored on the MotionValue.
    /// </summary>
    public System.Collections.Generic.List<MotionControl> setMotionGameObjectWithNewBindName (MotionModel motionModel, ArrayList nodeObjectArray, string newBindName){
		System.Collections.Generic.List<MotionControl> moveMotions = new System.Collections.Generic.List<MotionControl>();

        //ファインドするのではなく
        //キーフレームを含めたモーションに書き換えて、新しいnodeObjectをnode構造につけてあげていて
        foreach (MotionJoint joint in motionModel.m_JointArray){
            if (joint != null)
            {
				MotionControl motionControl = new MotionControl();
				motionControl.m_Value = motionModel.m_ValueArray;
				motionControl.bindName = newBindName;
				motionControl.modelName = motionModel.modelName;
				motionControl.curves = joint.curves;
				motionControl.nodeObjectArray = nodeObjectArray;
				motionControl.AotoChangFlg = true;
				motionControl.setMotion();

				moveMotions.Add(motionControl);
            }
        }

		setMoveMotionsToMotionModel(motionModel, moveMotions);

		return moveMotions;
	}

    /// <summary>
    /// Works like setMotionGameObjectWithNewBindName, but each control also gets the size array of
    /// the NodeObject that ArrayUtil.getNodeObject finds under "NEW"; that lookup must return a
    /// node, or reading its size throws.
    /// </summary>
    public System.Collections.Generic.List<MotionControl> setMotionGameObjectWithSize (MotionModel motionModel, ArrayList nodeObjectArray, string newBindName)
    {
        System.Collections.Generic.List<MotionControl> moveMotions = new System.Collections.Generic.List<MotionControl>();

        //ファインドするのではなく
        //キーフレームを含めたモーションに書き換えて、新しいnodeObjectをnode構造につけてあげていて
        foreach (MotionJoint joint in motionModel.m_JointArray){
            if (joint != null)
            {
                MotionControl motionControl = new MotionControl();
                motionControl.m_Value = motionModel.m_ValueArray;
                motionControl.bindName = newBindName;
                motionControl.modelName = motionModel.modelName;
                motionControl.curves = joint.curves;
                motionControl.nodeObjectArray = nodeObjectArray;

				//size index 変更の場所
				NodeObject size = ArrayUtil.getNodeObject(nodeObjectArray, "NEW");
                motionControl.sizeArray = size.size;

				motionControl.AotoChangFlg = true;
                motionControl.setMotion();

                moveMotions.Add(motionControl);
            }
        }

        setMoveMotionsToMotionModel(motionModel, moveMotions);
        
        return moveMotions;
    }

    /// <summary>
    /// Restarts from frame 0 with the current moveMotions and sets movedFlg. Unlike
    /// setMoveMotionsToMotionModel, it also clears timeBuf but does not remove an existing timer
    /// first.
    /// </summary>
    public void setMotionTimer(MotionModel motionModel){
		MotionValue value = motionModel.m_ValueArray[0];

		//エラーハンドリングで初期化を行う事もあるので、初期化をする
		value.framePosition = 0.0f;
		value.timeBuf = 0.0f;

		//アニメーションするモーションをmotionModelにセットしてからタイマーを発火させる
		value.setMotionTimer();

		value.movedFlg = true;
	}

	/// <summary>
	/// Stops the first MotionValue's timer by its stored index and clears movedFlg.
	/// </summary>
	public void removeMotionTimer(MotionModel motionModel){
		MotionValue value = motionModel.m_ValueArray[0];
		value.removeMotionTimer(value.index);
		value.movedFlg = false;
	}
    
	//commu以外の演出に使っているメソッド。
	//どこかで複数のモーションがおきているもの
    public void createMotionControl(MotionModel motionModel, ArrayList nodeObjectArray)
	{
		//一つのmodelが持っているmotionの配列長さを回す
		//commu以外の演出に使っているメソッド。
		//どこかで複数のモーションがおきているもの

        System.Collections.Generic.List<MotionControl> motionControlAry = new System.Collections.Generic.List<MotionControl>();
        // Keeps each joint's own bindName and does not call setMotion, so the controls are only
        // stored; nothing here starts the timer, which setMotionTimer can do later.
        foreach (MotionJoint joint in motionModel.m_JointArray) {
            if (joint != null) {

                MotionControl motionControl = new MotionControl();
				//motionTimeモーションのタイマー
                motionControl.m_Value = motionModel.m_ValueArray;
				//bindNameで現在対象のbind名（ 独自配列では無く
                motionControl.bindName = joint.bindName;
				//iTweenのノードを配列に登録
                motionControl.curves = joint.curves;
				//iTweenの位置にあるゲームオブジェクトの配列
                motionControl.nodeObjectArray = nodeObjectArray;
				
                motionControlAry.Add(motionControl);
            }
        }
		//現在のモーションタイマーをとって
        MotionValue motionValue = motionModel.m_ValueArray[0];
		//motionAry（モーション配列にそのタイマーいれてる）（少なくとも一つのモーションはモーションモデルタイマーに登録されている状態
        motionValue.moveMotions = motionControlAry;

	}


	//commu以外の演出に使っているメソッド。
	//どこかで複数のモーションがおきているもの
	public void createMotionControlWithSetMotion(MotionModel motionModel, ArrayList nodeObjectArray)
	{
		//一つのmodelが持っているmotionの配列長さを回す
		//commu以外の演出に使っているメソッド。
		//どこかで複数のモーションがおきているもの
		
		System.Collections.Generic.List<MotionControl> motionControlAry = new System.Collections.Generic.List<MotionControl>();
		foreach (MotionJoint joint in motionModel.m_JointArray) {
			if (joint != null) {
				
				MotionControl motionControl = new MotionControl();
				//motionTimeモーションのタイマー
				motionControl.m_Value = motionModel.m_ValueArray;
				//bindNameで現在対象のbind名（ 独自配列では無く
				motionControl.bindName = joint.bindName;
				//iTweenのノードを配列に登録
				motionControl.curves = joint.curves;
				//iTweenの位置にあるゲームオブジェクトの配列
				motionControl.nodeObjectArray = nodeObjectArray;
				// Unlike createMotionControl, this calls setMotion on each control before storing
				// it; the timer is still not started here.
				motionControl.setMotion();
				motionControlAry.Add(motionControl);
			}
		}
		//現在のモーションタイマーをとって
		MotionValue motionValue = motionModel.m_ValueArray[0];
		//motionAry（モーション配列にそのタイマーいれてる）（少なくとも一つのモーションはモーションモデルタイマーに登録されている状態
		motionValue.moveMotions = motionControlAry;
		
	}
}

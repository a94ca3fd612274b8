/*
 * Runs a paged catalogue screen that shows six entries per page, a detail popup for one entry and
 * two completion celebrations. Awake builds the layout, the detail pieces and six renamed
 * thumbnail slots from the layout data, binds motions, draws the completion rate and sets flags
 * for the tutorial, the completion events and the first page. Update runs at most one step
 * sequence at a time through m_InnerExec and picks the next one by priority from flags that
 * Scene_mode02_MouseClick sets through the public properties and the public step-advance methods.
 * Entry numbers come from serial = 1 + pageNum*6 + slot, and the detail view draws its parts
 * through NamekoMeshManager, scaled each frame by the detail object's scale.
 */
using UnityEngine;
using System.Xml;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 図鑑
/// </summary>
public class Scene_mode02 : MonoBehaviour
{
    // イベント処理コールバック
    private delegate bool InnerExec();
	/// <summary>
	/// The running sequence: Update calls it once per frame until it returns false and then clears
	/// it, and no new sequence is picked from the flags while it is set.
	/// </summary>
	private InnerExec m_InnerExec = null;

	/// <summary>
	/// Sprite definitions for the layout, either parsed fresh in Awake or taken from
	/// gameData.cacheHashtable when the layout XML is already cached.
	/// </summary>
	public Hashtable spriteHt;

	/// <summary>
	/// Suffixes added to "なめこ_N" to find the parts of slot N; updatePageNow toggles index 1 for
	/// name visibility and index 3 for the NEW mark.
	/// </summary>
	string[] thumbnailNamekoName = { ":サムネイル:本体", ":名前", ":番号", ":NEW" };
	/// <summary>
	/// The same parts without the NEW mark; updatePageNow retextures these, giving index 0 a
	/// quarter-size sub-UV and the rest the whole texture.
	/// </summary>
	string[] thumbnailChangeTextureName = { ":サムネイル:本体", ":名前", ":番号" };
	string[] detailsDisplayName = { "・詳細枠:名前", "・詳細枠:本体", "・詳細枠:説明", "・詳細枠:金額" };
	/// <summary>
	/// Index 0 is the left arrow and index 1 the right arrow; the previous-page sequence uses 0 and
	/// the next-page sequence uses 1, matching arrowSelectedObjectName.
	/// </summary>
	string[] arrowObjectName = { "・←:有効", "・→:有効" };
	string[] arrowSelectedObjectName = { "・←:選択", "・→:選択" };
	string[] backButtonName = { "・戻る:有効" };
	string[] backButtonSelectedName = { "・戻る:選択" };

	string keyOne = string.Empty;
	SceneWorkUtil sceneWork;
	GameObject numberObject;
	GameObject tutorialTexture;
	/// <summary>
	/// Last zero-based page index, 4 before the first completion flag is set and 9 after it, so
	/// pageMax+1 pages are shown.
	/// </summary>
	int pageMax = 0;
	/// <summary>
	/// Current zero-based page; Awake sets it to -1 before updatePage so the first draw is never
	/// skipped, even for page 0.
	/// </summary>
	int pageNum = 0;
	/// <summary>
	/// Value read from gameData.cropFlag for the opened entry and drawn as digits inside the detail
	/// mesh.
	/// </summary>
	int cropNum = 0;
	/// <summary>
	/// Step counters for the sequences; the page, detail and tag sequences return theirs to 0 when
	/// they finish so they can run again.
	/// </summary>
	int cmTagMode = 0;
	int prevMode = 0;
	int nextMode = 0;
	int detailMode = 0;
	int compMode = 0;
	int fullCompMode = 0;
	MotionModel mm;
	MotionValue mv;
	EffectUtil effect;
	/// <summary>
	/// Target id stored by compClickNum and read once, then cleared, by step 6 of the
	/// full-completion sequence.
	/// </summary>
	int clicktype = 0;

	/// <summary>
	/// Digit objects made by compRateDisplayUpdate; OnDestroy destroys them because they are
	/// created outside the layout node list.
	/// </summary>
	List<GameObject> m_goCompRateList = null;

	private SocialConnecterManager m_snsManage = null;

	/// <summary>
	/// Mesh state for the detail view: meshActive guards drawing and re-initialising, CTR counts
	/// the used ENTRY slots, SCL is the scale copied from meshGo and MeshIns holds the three
	/// texture instance names indexed by a MeshData id.
	/// </summary>
	bool meshActive = false;
	int CTR = 0;
	float SCL = 0.0f;
	GameObject meshGo = null;
	string[] MeshIns = new string[3];


	// 外部参照
	public ArrayList nodeObjectArray { get; set; }
	public ArrayList motionItems { get; set; }
	public ArrayList moveMotions { get; set; }
	public GameData gameData { get; set; }
	public int selectedTagId { get; set; }
	public bool leftArrowFlg { get; set; }
	public bool rightArrowFlg { get; set; }
	public bool cmTagFlg { get; set; }
	public bool detailFlg { get; set; }
	public bool pageNumFlg { get; set; }
	public bool pageMaxFlag { get; set; }
	public bool cropNumberFlag { get; set; }
	public bool thumbnailClickFlag { get; set; }
	public bool startTutorialFlg { get; set; }
	public bool tutorialInFlg { get; set; }
	public bool tutorialOutFlg { get; set; }
	public bool compEventFlg { get; set; }
	public bool fullCompEventFlg { get; set; }
	public bool[] pageActive { get; set; }

	/// <summary>
	/// Resets every working field to its start value; Awake calls it after fitting the camera and
	/// before anything reads the fields.
	/// </summary>
	void init ()
	{
		sceneWork = new SceneWorkUtil();
		nodeObjectArray = new ArrayList();
		effect = new EffectUtil();
		moveMotions = new ArrayList();
		spriteHt = null;
		keyOne = string.Empty;
		pageMax = 0;
		pageNum = 0;
		selectedTagId = 0;
		cropNum = 0;
		detailMode = 0;
		cmTagMode = 0;
		prevMode = 0;
		nextMode = 0;
		leftArrowFlg = false;
		rightArrowFlg = false;
		cmTagFlg = false;
		detailFlg = false;
		pageNumFlg = true;
		pageMaxFlag = true;
		cropNumberFlag = false;
		thumbnailClickFlag = true;
		startTutorialFlg = false;
		tutorialInFlg = false;
		tutorialOutFlg = false;
		compMode = 0;
		fullCompMode = 0;
		// One flag per thumbnail slot, set by updatePageNow to whether that slot's entry is
		// discovered.
		pageActive = new bool[6];
		clicktype = 0;

		m_goCompRateList = new List<GameObject>();
	}

	//--------------------------------
	//  Awake
	//--------------------------------
	void Awake()
	{
		DebugUtil.debugLog("[mode02] Awake Begin", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);

		// モーションの初期化
		GetComponent<MotionTimer>().init();

		// 単純正射影に対してxy軸の情報をスクリーン座標へフィッティング
		RaCameraOrthoUtil.InitParam tRaCameraOrthoUtilInitParam = new RaCameraOrthoUtil.InitParam();
		// The layout is authored for a 640 by 960 screen centred on the camera, so all positions
		// in this class use that space.
		tRaCameraOrthoUtilInitParam.appWidth  = 640;
		tRaCameraOrthoUtilInitParam.appHeight = 960;
		tRaCameraOrthoUtilInitParam.posAlign  = RaCameraOrthoUtil.ALIGN_ENUM.A_CENTER_MIDDLE;
		RaCameraOrthoUtil.fit( GetComponent<Camera>(), tRaCameraOrthoUtilInitParam );

		init ();

        // コンポーネントにサウンドを設定する
        SoundUtil.createComponentAudioSource();

		// 各種数値描画(Title,mode01共通)
		// モード間で同じ数字を使いまわす場合
		// 数値オブジェクトをstaticで作っていると、シーンが切り替わった時点でオブジェクトが削除されて
		// 画面に残っているオブジェクトの数値が描画されないので、staticを使わず都度生成して描画させる
		List<PMNumberManager.InitParam> initTableList = new List<PMNumberManager.InitParam>();
		PMNumberManager.InitParam initTable;
		TextAsset animJson;
		initTable = new PMNumberManager.InitParam();
		initTable.name = "REP_01";
		initTable.shader = (Shader)Resources.Load("Shader/RaTransVerCol", typeof(Shader)); 
		animJson	    = (TextAsset)Resources.Load("common_number", typeof(TextAsset));    
		initTable.animData = new RaAnimData();                               
		initTable.animData.initializeFromJson(animJson.text, 2.0f);          
		Texture numberTexture = (Texture)Resources.Load (LocalizeUtil.localizeApp ("common/common"), typeof(Texture));
		initTable.texture = numberTexture;
		initTableList.Add(initTable) ;
		// The number textures are built per scene rather than kept in statics, so they still exist
		// after a scene change.
		PMNumberManager.initialize(-200, initTableList);

		// ゲーム中の情報
		gameData = GameData.getInstance();

		// FadeOut用のブロッカーを生成する
		sceneWork.createBlackMatSprite();
		
		// フェードイン
		GetComponent<Scene_mode_base>().seqFadeIn(true);

		// スプライト情報を取得する
		string xmlPath = "layout/layout_mode02";
		TextAsset xmlTa = gameData.cacheXML.get( xmlPath );
		ReadProcessXml xml = new ReadProcessXml();
		// Without a cached TextAsset the layout file is parsed and both sprites and motions are
		// read; with one, the cached sprite table is reused and only motions are read from the
		// TextAsset.
		if( null == xmlTa ){
			spriteHt = new Hashtable();
			XmlElement root = xml.parseXml(xmlPath);
			xml.readSpriteModel("mode02/",spriteHt,root);
			xml.readMotionModel(root);
			motionItems = xml.motionItems;
		} else {
			spriteHt = gameData.cacheHashtable.get( xmlPath );
			motionItems = xml.readMotionModelTextAsset( xmlTa );
		}
		xml = null; 

		// 共通で使用する項目を生成する
		// (0) レイアウト
		keyOne = "レイアウト";
		// Creates the layout objects; nodeObjectArray is then taken from sceneWork and later used
		// for motion binding and position adjustment.
		sceneWork.createGameObjectAuto(spriteHt, keyOne, true);

		// 追加した項目を登録する
		nodeObjectArray = sceneWork.nodeObjectArray;

		// (2) 親子関係を適用する
		sceneWork.appliesHierarchy(nodeObjectArray);

		// (3) 詳細のピース
		keyOne = "詳細";
		sceneWork.createGameObjectAuto(spriteHt, keyOne, true);
		ArrayList detailsArray = sceneWork.nodeObjectArray;
		sceneWork.appliesHierarchy(detailsArray);
		// Renaming the detail parts here matters because each thumbnail set also creates objects
		// named like "名前", and changeNamekoDictObjectName finds them by plain name; unrenamed
		// detail parts could be picked up instead.
		detailsDisplaySet();

		// シェーダ
		CreateGameObject.changeShader(Shader.Find("Unlit/Texture"),new string[]{"・背景"});
		CreateGameObject.changeShader(Shader.Find("UnlitTransparent/RGBA"),new string[]{"・コンプリート","・フルコンプ"});

		// Parenting the detail root under the frame makes it move and scale along with the frame.
		GameObject.Find("root:詳細").transform.parent = GameObject.Find("・詳細枠").transform;

		// (4) サムネイル
		keyOne = "サムネイル";
		// Each pass creates one thumbnail set with generic names and renames it with its slot
		// prefix before the next pass, so GameObject.Find only ever meets the newest set.
		for(int p=0;p<6;p++){
			keyOne = "サムネイル";
			sceneWork.createGameObjectAuto(spriteHt, keyOne, true);
			changeNamekoDictObjectName(p);
		}

		// モーションを割り当てる
		foreach(MotionModel mmodel in motionItems){
			sceneWork.createMotionControlWithSetMotion(mmodel, nodeObjectArray);
		}

		// newマークの座標を各なめこに割り当て
		for(int i=0;i<6;i++){
			int visibleCount = i+1;
			string bindName = "なめこ_"+visibleCount+":NEW";
			MotionModel tm = sceneWork.searchAndCloneMotionItems(motionItems,"NEW点滅");
			MotionJoint tj = tm.m_JointArray[0];
			tj.bindName = bindName;
			sceneWork.setMotionGameObjectWithSize(tm, nodeObjectArray, bindName);
		}

		// 完成度
		compRateDisplayUpdate();

		// newマークの設定
		MotionModel mm = sceneWork.searchMotionItems(motionItems,"NEW点滅");
		// The blink motion is rewound to frame 0 and registered with the timer so the marks blink
		// from the start.
		MotionValue mv = mm.m_ValueArray[0];
		mv.framePosition = 0.0f;
		sceneWork.setMotionTimer(mm);
		GameObject detailObject = GameObject.Find("・詳細");
		detailObject.GetComponent<Renderer>().enabled = false;

		// 登場前の値に戻しておく
		mm = sceneWork.searchMotionItems(motionItems,"詳細登場");
		// The entry motion is rewound, registered and removed at once so the detail starts in its
		// pre-entry state without playing.
		mv = mm.m_ValueArray[0];
		mv.framePosition = 0.0f;
		// なめこの描画非表示をしないと、widthを0にしても描画されてしまう
		sceneWork.setMotionTimer(mm);
		sceneWork.removeMotionTimer(mm);
		visibleFalse(detailsDisplayName);

		GameObject.Find("・詳細枠").GetComponent<Renderer>().enabled = false;
		// The detail object starts hidden at zero scale; the detail sequence's entry motion grows
		// it back.
		detailObject.transform.position = new Vector3(0.0f, 0.0f, -100.0f);
		detailObject.transform.localScale = new Vector3(0.0f,0.0f,0.0f);

		// AdMobのバナー
		AbMobManager.getInstance().showBannerView();
		
		// 図鑑コンプリート
		if (gameData.isBornComplete() && gameData.gemeFlagAtIndex(4) < 1) {
			compEventFlg = true;
		}
		
		// 図鑑フルコンプ
		if (gameData.isFillComplete() && gameData.gemeFlagAtIndex(4) == 2) {
			fullCompEventFlg = true;
		}
		
		// チュートリアル
		if (gameData.gemeFlagAtIndex(3) == 0) {
			startTutorialFlg = true;
		}
		
		// コンプ後か判定
		if (gameData.gemeFlagAtIndex(4) == 0) {
			pageMax = 4;
		} else {
			pageMax = 9;
		}

		int goal = 0;
		// 登録なめこへの遷移か
		if (gameData.isClickNewSpeciesDiscoverButton 
		    && 0 < gameData.newSpeciesDiscoverIndex 
		    && uint.MaxValue > gameData.newSpeciesDiscoverIndex) {
			// 登録したばかりのなめこがあるページの算出
			goal = (int)(gameData.newSpeciesDiscoverIndex - 1) / 6;
			// フラグの初期化
			gameData.isClickNewSpeciesDiscoverButton = false;
			gameData.newSpeciesDiscoverIndex = uint.MaxValue;
		}


		// Forces updatePage to redraw even when goal is 0.
		pageNum = -1;
		updatePage(goal);

		// カメラを動かした分、描画位置を再調整する
		GetComponent<Scene_mode_base>().AdjustPositionSomeObject(GetComponent<Camera>(), nodeObjectArray);

		// なめこ配置の2回目のAdjustPositionSomeObjectによるずれを修正
		GameObject goN = GameObject.Find("※なめこ配置");
		if ( null != goN )
		{
			Vector3 tV = goN.transform.position;
			tV.y += 32.0f;
			goN.transform.position = tV;
		}


        // SNS起動を作成
		m_snsManage = new SocialConnecterManager();
		m_snsManage.init();
		m_snsManage.isVisble(false);


		DebugUtil.debugLog("[mode02] Awake End", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);
	}

	//--------------------------------
	//  OnDestroy
	//--------------------------------
	void OnDestroy (){
		int dataCnt = 0;
		int iCnt = 0;

		// The rate digits are destroyed one by one, skipping entries already cleared, and then the
		// list is dropped.
		if ( null != m_goCompRateList )
		{
			dataCnt = m_goCompRateList.Count;
			for(iCnt=0; iCnt<dataCnt; iCnt++) {
				if ( null == m_goCompRateList[iCnt] )
				{
					continue;
				}
				GameObject.Destroy(m_goCompRateList[iCnt]);
				m_goCompRateList[iCnt] = null;
			}
			m_goCompRateList.Clear();
			m_goCompRateList = null;
		}
	}

	void OnApplicationQuit()
	{
		// データ保存のクラスを作る
		DataSave saveClass = new DataSave();
		// Data is saved when the application quits, and in OnApplicationPause only when pausing,
		// not when resuming.
		saveClass.save();
	}
	
	void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			// データ保存のクラスを作る
			DataSave saveClass = new DataSave();
			saveClass.save();
		}
	}
	
	//--------------------------------
	//  
	//--------------------------------
	void Update ()
	{
		DebugUtil.debugLog("[mode02] Update", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE);

		// Numbers are redrawn every frame before any sequence runs, so the page counter stays
		// current during transitions.
		gameData.secUpDate(null);

		// 各種数値描画
		numericDisplayUpdate();
		
		// A return of 3 from the fade-in step turns on clicks, and a return of 3 from the fade-out
		// step tells the click handler to move on.
		if (3 == GetComponent<Scene_mode_base>().seqFadeIn(false)) {
			GetComponent<Scene_mode02_MouseClick>().mouseClickOn = true;
		}
		if (3 == GetComponent<Scene_mode_base>().seqFadeOut(false)) {
			GetComponent<Scene_mode02_MouseClick>().nextFlg = true;
		}

		if(GetComponent<Scene_mode_base>().IsExecFadeOut()){
			// フェードアウト中は暫くスキップ
			return;
		}

		// A sequence picked in this branch starts running on the next frame; when it returns false
		// it is cleared and the flags are checked again.
		if (null != m_InnerExec) {
			if( !m_InnerExec() ){
				m_InnerExec = null;
			}
			
		} else if (startTutorialFlg && GetComponent<Scene_mode02_MouseClick>().mouseClickOn  && !compEventFlg && !fullCompEventFlg) {
			GetComponent<Scene_mode02_MouseClick>().startTutorial();
			startTutorialFlg = false;
			
		} else if (compEventFlg) {
			m_InnerExec = prvExec_CompEvent;
			
		} else if (fullCompEventFlg) {
			m_InnerExec = prvExec_FullCompEvent;
			
		} else if (leftArrowFlg) {
			m_InnerExec = prvExec_SeqPrevPage;

		} else if(cmTagFlg){
			m_InnerExec = prvExec_SeqCMTag;

	    } else if (rightArrowFlg) {
			m_InnerExec = prvExec_SeqNextPage;

	    } else if (detailFlg) {
			m_InnerExec = prvExec_SeqDetail;

	    }
		
	} // end Update


	#region シーケンス

	/// <summary>
	/// Turns on the detail part renderers and gives them prefixed names; it must run after the
	/// detail pieces are created and before the first thumbnail set.
	/// </summary>
	void detailsDisplaySet(){
		GameObject.Find("名前").GetComponent<Renderer>().enabled = true;
		GameObject.Find("名前").name = "・詳細枠:名前";
		GameObject.Find("詳細:本体").GetComponent<Renderer>().enabled = true;
		GameObject.Find("詳細:本体").name = "・詳細枠:本体";
		GameObject.Find("説明").GetComponent<Renderer>().enabled = true;
		GameObject.Find("説明").name = "・詳細枠:説明";
		GameObject.Find("金額").GetComponent<Renderer>().enabled = true;
		GameObject.Find("金額").name = "・詳細枠:金額";
	}
	
	/// <summary>
	/// Renames the freshly created thumbnail parts with the one-based slot prefix, parents them
	/// under the renamed root and places the root in a 3 by 2 grid: x = -160, 0, 160 and y = 120
	/// for slots 0–2, -120 for slots 3–5.
	/// </summary>
	void changeNamekoDictObjectName(int num){
		int visibleCount = num+1;
		// 親のオブジェクト
		GameObject svRootObj = GameObject.Find("root:サムネイル");
		GameObject.Find("root:サムネイル").name = "なめこ_"+visibleCount+":root:サムネイル";
		
		// NEWマーク
		GameObject.Find("NEW").name = "なめこ_"+visibleCount+":NEW";
		GameObject.Find("なめこ_"+visibleCount+":NEW").transform.parent = GameObject.Find("なめこ_"+visibleCount+":root:サムネイル").transform;
		
		// サムネイル本体
		GameObject.Find("サムネイル:本体").name = "なめこ_"+visibleCount+":サムネイル:本体";
		GameObject.Find("なめこ_"+visibleCount+":サムネイル:本体").transform.parent = GameObject.Find("なめこ_"+visibleCount+":root:サムネイル").transform;
		
		// サムネイル名前
		GameObject.Find("名前").name = "なめこ_"+visibleCount+":名前";
		GameObject.Find("なめこ_"+visibleCount+":名前").transform.parent = GameObject.Find("なめこ_"+visibleCount+":root:サムネイル").transform;
		
		// サムネイル番号
		GameObject.Find("番号").name = "なめこ_"+visibleCount+":番号";
		GameObject.Find("なめこ_"+visibleCount+":番号").transform.parent = GameObject.Find("なめこ_"+visibleCount+":root:サムネイル").transform;

		// なめこごとの座標設定
		switch(num){
		case 0:{
			Vector3 tem = new Vector3(-160.0f,120.0f,-100.0f);
			svRootObj.transform.position = tem;
			break;
		}
		case 1:{
			Vector3 tem = new Vector3(0.0f,120.0f,-100.0f);
			svRootObj.transform.position = tem;
			break;
		}
		case 2:{
			Vector3 tem = new Vector3(160.0f,120.0f,-100.0f);
			svRootObj.transform.position = tem;
			break;
		}
		case 3:{
			Vector3 tem = new Vector3(-160.0f,-120.0f,-100.0f);
			svRootObj.transform.position = tem;
			break;
		}
		case 4:{
			Vector3 tem = new Vector3(0.0f,-120.0f,-100.0f);
			svRootObj.transform.position = tem;
			break;
		}
		case 5:{
			Vector3 tem = new Vector3(160.0f,-120.0f,-100.0f);
			svRootObj.transform.position = tem;
			break;
		}
		default: break;
		}
		// Parenting keeps the world position set above, so the root ends at its grid spot under
		// its "※なめこ_N" holder; a num outside 0–5 is reparented without being placed.
		svRootObj.transform.parent = GameObject.Find("※なめこ_"+visibleCount).transform;
	}

	void changeThumbnailTexture(int num, string texturePath){
		string changeTexture = "なめこ_"+num;
		foreach(string str in thumbnailNamekoName)
		{
			//GameObjectの検索
			GameObject go = GameObject.Find(changeTexture + str);
			// 画像変更
			CreateGameObject.changeTextur(go,texturePath);
		}

	}

	/// <summary>
	/// Counts entries 1 to 60 with a nonzero born flag and returns a truncated percentage over 30
	/// before flag 4 is set or over 60 after it, e.g. 7 of 30 gives 23 and 45 of 60 gives 75.
	/// </summary>
	int completePer(){
		int cnt = 0;

		for(int i = 1;i<61;i++){
			if(gameData.bornFlagAtIndex(i) != 0){
				cnt++;
			}
		}

		// ２回目完成前
		if ( gameData.gemeFlagAtIndex(4) == 0 )
		{
			return (int)((cnt*100.0f)/30.0f);
		}

		return (int)((cnt*100.0f)/60.0f);
	}

	/// <summary>
	/// Turns on the renderer of each named object; visibleFalse below turns them off.
	/// </summary>
	void visibleTrue(string[] targetArray){
		foreach(string target in targetArray){
			GameObject.Find(target).GetComponent<Renderer>().enabled = true;
		}
	}

	void visibleFalse(string[] targetArray){
		foreach(string target in targetArray){
			GameObject.Find(target).GetComponent<Renderer>().enabled = false;
		}
	}

	// 矢印オブジェクトを更新
	void updateArrow(){
		GameObject leftArrow = GameObject.Find("・←:有効");
		GameObject leftArrowSelected = GameObject.Find("・←:選択");
		GameObject rightArrow = GameObject.Find("・→:有効");
		GameObject rightArrowSelected = GameObject.Find("・→:選択");
		
		leftArrow.GetComponent<Renderer>().enabled = true;
		leftArrowSelected.GetComponent<Renderer>().enabled = false;
		rightArrow.GetComponent<Renderer>().enabled = true;
		rightArrowSelected.GetComponent<Renderer>().enabled = false;
	}
	
	// ページめくり
	void updatePage(int nowPageNum){
        if (pageNum == nowPageNum)
        {
            return;
        }

		pageNum = nowPageNum;
		
		updatePageNow();
	}
	
	#endregion // シーケンス
	

	/// <summary>
	/// Counts through four frames and clears cmTagFlg on the fifth call, returning false then; it
	/// draws nothing itself.
	/// </summary>
	private bool prvExec_SeqCMTag()
	{
		bool bLoop = true;
		
		switch(cmTagMode){
		case 0:
			cmTagMode++;
			break;
		case 1:
			cmTagMode++;
			break;
		case 2:
			cmTagMode++;
			break;
		case 3:
			cmTagMode++;
			break;
		case 4:
			cmTagFlg = false;
			cmTagMode = 0;
			
			bLoop = false;
			break;
		}

		return bLoop;

	}

	/// <summary>
	/// 前のページへ送る(アニメーション再生からページ送りの開始を行う)
	/// </summary>
	private bool prvExec_SeqPrevPage()
	{
		bool bLoop = true;
		
		// 少なくも有効ボタンが消える move_1でやりたかったが
		// それだと加速入るので、その上にボタンの描画を作った
		GameObject.Find(arrowSelectedObjectName[0]).GetComponent<Renderer>().enabled = true;	// ボタン：前
		GameObject.Find(arrowObjectName[0]).GetComponent<Renderer>().enabled = false;			// ボタン：前
		switch(prevMode){
		case 0:
			effect.pushWaitWithSecond(0.1f);	// チラつき防止
			prevMode++;
			break;
		case 1:
			if (effect.checkWaitWithSecond()) {
				prevMode++;
			}
			break;
		case 2:
			if (0 < pageNum) {
				updatePage(pageNum - 1);
			} else {
				updatePage(pageMax);
			}
			leftArrowFlg = false;
			GetComponent<Scene_mode02_MouseClick>().arrowBusyFlag = false;
			prevMode = 0;
			
			Resources.UnloadUnusedAssets();
			DebugUtil.debugLog("[mode02] PrevPage UnloadUnusedAssets", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);
			System.GC.Collect();
			DebugUtil.debugLog("[mode02] PrevPage GC", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);
			
			bLoop = false;
			break;
		}
		
		return bLoop;
		
	} // end prvExec_SeqPrevPage

	/// <summary>
	/// 次のページへ送る(アニメーション再生からページ送りの開始を行う)
	/// </summary>
	private bool prvExec_SeqNextPage()
	{
		bool bLoop = true;
		
		// 少なくも有効ボタンが消える move_1でやりたかったが
		// それだと加速入るので、その上にボタンの描画を作った
		GameObject.Find(arrowSelectedObjectName[1]).GetComponent<Renderer>().enabled = true;	// ボタン：次
		GameObject.Find(arrowObjectName[1]).GetComponent<Renderer>().enabled = false;			// ボタン：次
		switch(nextMode){
		case 0:
			effect.pushWaitWithSecond(0.1f);
			nextMode++;
			break;
		case 1:
			if (effect.checkWaitWithSecond()) {
				nextMode++;
			}
			break;
		case 2:
			if (pageNum < pageMax) {
				updatePage(pageNum + 1);
			} else {
				updatePage(0);
			}
			rightArrowFlg = false;
			GetComponent<Scene_mode02_MouseClick>().arrowBusyFlag = false;
			nextMode = 0;
			
			Resources.UnloadUnusedAssets();
			DebugUtil.debugLog("[mode02] NextPage UnloadUnusedAssets", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);
			System.GC.Collect();
			DebugUtil.debugLog("[mode02] NextPage GC", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);
			
			bLoop = false;
			break;
		}
		
		return bLoop;
		
	} // end prvExec_SeqNextPage

	/// <summary>
	/// 詳細を表示する
	/// </summary>
	private bool prvExec_SeqDetail()
	{
		bool bLoop = true;
		
		switch(detailMode){
		case 0:
			// E.g. page 2, slot 3 gives serial 16; serial indexes cropFlag and the born flags
			// directly.
			int serial = 1 + (pageNum*6) + selectedTagId;
			
			cropNum = gameData.cropFlag[serial];
			
			string texturePath = string.Empty;
			string localizedText = LocalizeUtil.localizeSelectString();
			string serialNum = string.Empty;
			// 通し番号9まで
			if(9 >= serial){
				if(serial == 1){
					serialNum = "0"+serial+"a";
				}else{
					serialNum = "0"+serial;
				}
				texturePath = "nameko/"+localizedText+"/nameko"+serialNum+"_"+localizedText;
			} else {
				texturePath = "nameko/"+localizedText+"/nameko"+serial+"_"+localizedText;
			}
			
			// 詳細オープン
			// サイズ修正
			GameObject po = GameObject.Find("・詳細");
			po.transform.localScale = new Vector3(0.0f,0.0f,0.0f);
			MotionModel mm = sceneWork.searchMotionItems(motionItems,"詳細登場");
			MotionValue mv = mm.m_ValueArray[0];
			mv.framePosition = 0.0f;
			// なめこの描画非表示をしないと、widthを0にしても描画されてしまう
			sceneWork.setMotionTimer(mm);
			
			// Builds the mesh parts before the popup grows; meshGo is the popup object, whose
			// scale the mesh follows.
			MeshDetailInit( texturePath, cropNum, po );
			
			po.GetComponent<Renderer>().enabled = false;
			
			pageNumFlg = false;
			pageMaxFlag = false;
			
			visibleFalse(arrowObjectName);
			GetComponent<Scene_mode02_MouseClick>().removeColliderArrows();
			
			// 戻るボタン
			GameObject.Find("・戻る:有効").GetComponent<Renderer>().enabled = true;
			
			// NEW外し
			// サムネイルの座標がすべて同じながで区別できるように、new,nameko6体×3で
			// mode01を参考に生成しmeshからselectedTagIdで座標を割り出して最終的には画像を消しているので
			// 順番に対応してないと間違って消してしまう
			int bornflag = gameData.bornFlagAtIndex(serial);
			// A born flag of 1 marks an unseen entry; opening it sets the flag to 2 and hides that
			// slot's NEW mark, and the slot number must match selectedTagId for the right mark to
			// go.
			if(bornflag == 1){
				gameData.setBornFlagAtIndex(serial,2);
				
				int visibleCount = selectedTagId+1;
				
				string newObjectName = "なめこ_"+visibleCount+":NEW";
				
				GameObject.Find(newObjectName).GetComponent<Renderer>().enabled = false;
			}

			detailMode ++;
			
			break;
		case 1:

			// ポップアッコ終了待ち
			mm = sceneWork.searchMotionItems(motionItems, "詳細登場");
			mv = mm.m_ValueArray[0];
			// The back button and sharing come only after the entry motion has reached its last
			// frame.
			if (mv.framePosition >= mv.maxPositon) {
				sceneWork.removeMotionTimer(mm);

				// 戻るボタンのクリック判定を作る
				GetComponent<Scene_mode02_MouseClick>().setColliderBackButton();
				GetComponent<Scene_mode02_MouseClick>().backButtonWaitFlg = true;

				// SNS起動
				m_snsManage.isVisble(true);

				detailMode++;
			}
			break;
		// Stays here, updating sharing, until onBackButtonClick raises detailMode to 3.
		case 2:

			updateSns();
			break;
			
		case 3:
			// 戻るボタンを押した処理
			if(effect.checkWaitWithSecond()){
				visibleFalse(backButtonName);
				visibleFalse(backButtonSelectedName);
				detailMode ++;
			}
			
			break;
		case 4:
			// ポップアッコ退場
			mm = sceneWork.searchMotionItems(motionItems, "詳細退場");
			mv = mm.m_ValueArray[0];
			mv.framePosition = 0.0f;
			sceneWork.setMotionTimer(mm);
			
			GetComponent<Scene_mode02_MouseClick>().backButtonWaitFlg = false;
			GetComponent<Scene_mode02_MouseClick>().backButtonFlg = false;
			
			// SNS停止
			m_snsManage.isVisble(false);

			detailMode ++;
			break;
		case 5:
			
			// ポップアッコ終了待ち
			mm = sceneWork.searchMotionItems(motionItems, "詳細退場");
			mv = mm.m_ValueArray[0];
			// Teardown waits for the exit motion to end so the mesh does not vanish before the
			// popup has shrunk.
			if (mv.framePosition >= mv.maxPositon) {
				
				// 詳細ピースを削除
				MeshDetailDestroy();
				
				// nameko退場の大きさ変更を終えたら、本体のmotionTimerを削除する
				sceneWork.removeMotionTimer(mm);
				
				// 詳細を閉じた
				pageNumFlg = true;
				pageMaxFlag = true;
				
				// 詳細遷移中非表示にしていた分
				visibleTrue(arrowObjectName);
				GetComponent<Scene_mode02_MouseClick>().setColliderArrows();
				
				thumbnailClickFlag = true;
				detailFlg = false;
				
				detailMode = 0;
				
				bLoop = false;
			}
			break;
		}
		
		// Runs on every step so the mesh follows the popup's scale during both the entry and exit
		// motions.
		MeshDetailUpdate();
		
		return bLoop;
		
	} // end prvExec_SeqDetail

	/// <summary>
	/// Called by the click handler during detail step 2; it shows the pressed look, removes the
	/// button's collider, pushes a 0.1 second wait and moves detailMode on to step 3.
	/// </summary>
	public void onBackButtonClick()
	{
		visibleTrue(backButtonSelectedName);
		visibleFalse(backButtonName);
		
		GetComponent<Scene_mode02_MouseClick>().removeColliderBackButton();
		
		effect.pushWaitWithSecond(0.1f);	// チラつき防止
		
		detailMode++;
	}
	
	// 完成度数表示
	void compRateDisplayUpdate(){
		// ファイル名の設定
		string spName = LocalizeUtil.localizeApp("mode02/mode02");
		
		int cpt = completePer();
		char[] numChar = cpt.ToString().ToCharArray();

		int iLoop = 0;
		int iMax = numChar.Length;

		// 配列データの方向がずれているので、反転を行う
		System.Array.Reverse( numChar );

		// 1文字のサイズ
		float charWidth = 32.0f;
		float charHeight = 44.0f;

		// テクスチャー資とUV
		float uv_s = 0.0f;
		float uv_t = 0.0f;
		float uv_w = 0.015625f;
		float uv_h = 0.021484375f;

		GameObject obj;
		for(iLoop=0;iLoop<iMax;iLoop++){
			obj = CreateGameObject.createObjectAuto("CompParNum_"+iLoop.ToString(),
		                                      spName, true,
		                                      charWidth, charHeight,
		                                      0.0f, -charWidth*0.5f, -charHeight*0.5f,
		                                      uv_s + (numChar[iLoop]-48)*uv_w, uv_t, uv_w, uv_h,
		                                      new float[3]{224.0f-iLoop*15*2,-264.0f,-100.0f},0.0f);
			m_goCompRateList.Add(obj);
		}

	}
	
	// 各種数値描画(Title,mode01共通)
	void numericDisplayUpdate(){
 		PMNumberManager.getInstance().removeAll();
		
		// 数値オブジェクトを作る前に初期化
		float startPosX = 0.0f;
		float margin = 0.0f;
		int visibleCount = 0;
		
		// 現在のページ数
		pageNumFlg = true;
		if(pageNumFlg)
		{
			// 描画値の調整
			int pageNumDigit = pageNum + 1;
			// int型をchar型にキャストしています
			char[] pNDigit = pageNumDigit.ToString().ToCharArray();
			visibleCount = pNDigit.Length;
			margin = 10.0f;
			// Digits are centred on a base x that is then doubled, e.g. page 10 gives startPosX =
			// -13 - 5 = -18, putting the digits at -36 and -16.
			startPosX = -13.0f -((visibleCount-1) * (margin * 0.5f));
			// 「B」でページ数を描画する
			for(int cnt = 0;cnt<visibleCount;cnt++){
				PMNumberManager.getInstance().add("B_"+pNDigit[cnt],
				                                  new Vector2((startPosX+margin*cnt)*2.0f,344.0f),
				                                  -100.0f,
				                                  0.9f);
			}
		}
		
		// 全ページ数
		pageMaxFlag = true;
		if(pageMaxFlag)
		{
			// 描画値の調整
			int maxDigit = pageMax + 1;
			// int型をchar型にキャストしています
			char[] mDigit = maxDigit.ToString().ToCharArray();
			visibleCount = mDigit.Length;
			margin = 14.0f;
			// E.g. a page count of 5 gives one digit at x = 14, and 10 gives digits at 0 and 28.
			startPosX = 7.0f -((visibleCount-1) * (margin * 0.5f));
			// 「C」で各ページ最大数を描画する
			for(int cnt = 0;cnt<visibleCount;cnt++){
				PMNumberManager.getInstance().add("C_"+mDigit[cnt],
				                                  new Vector2((startPosX+margin*cnt)*2.0f,306.0f),
				                                  -100.0f,
				                                  0.9f);
			}
		}
		
		// 数値描画の2フレーム解消
		PMNumberManager.getInstance().update ((Time.deltaTime*0.6f));

	} // end numericDisplayUpdate


	/// <summary>
	/// コンプ演出開始
	/// </summary>
	private bool prvExec_CompEvent()
	{
		bool bLoop = true;
		
		switch(compMode){
		case 0:
			AbMobManager.getInstance().stopBannerView();
			GetComponent<Scene_mode02_MouseClick>().compClickOn();
			GetComponent<Scene_mode02_MouseClick>().removeColliderThumbnail();
			
			
			// 「・コンプリート」
			mm = sceneWork.searchMotionItems(motionItems,"コンプリート登場");
			mv = mm.m_ValueArray[0];
			// Entry starts from the motion's minimum frame with alpha 0, so the banner fades in
			// from invisible.
			mv.framePosition = mv.minPositon;
			sceneWork.setMotionTimer(mm);
			
			//color値初期化
			(GameObject.Find ("・コンプリート").GetComponent<Renderer>().material.color) = new Color (1.0f, 1.0f, 1.0f, 0.0f);
			(GameObject.Find ("・コンプリート")).GetComponent<Renderer>().enabled  = true;
			compMode++;
			break;
		case 1:
			if (mv.framePosition >= mv.maxPositon) {
				sceneWork.removeMotionTimer(mm);
				
				// 「・コンプリート」セピア色
				mm = sceneWork.searchMotionItems(motionItems,"コンプリートセピア");
				mv = mm.m_ValueArray[0];
				mv.framePosition = 0.0f;
				sceneWork.setMotionTimer(mm);
				
				// メッセージをだす
				string compMessage = TextUtil.getTargetString("mode02.なめコンプリート");
				// 引数：横位置・縦位置・横位置調整・縦位置調整・背景テクスチャサイズ・メッセージテキスト
				GetComponent<Scene_mode_base>().seqDialogProcess(2,2,1,2,compMessage);
				compMode++;
			}
			break;
			
		// Waits here until compModeNext raises compMode to 3.
		case 2:
			// OKを押したらメッセージの処理に移る
			break;
			
		case 3:
			// コンプリートを下に下げて消す
			mm = sceneWork.searchMotionItems(motionItems,"コンプリート退場");
			mv = mm.m_ValueArray[0];
			mv.framePosition = 0.0f;
			sceneWork.setMotionTimer(mm);
			compMode++;
			break;
		case 4:
			// マテリアルを時間で変更する座標変更が始まり次第
			if (mv.framePosition >= mv.maxPositon) {
				sceneWork.removeMotionTimer(mm);
				
				// 「・コンプリート」の消去
				mm = sceneWork.searchMotionItems(motionItems,"コンプリートセピア");
				mv = mm.m_ValueArray[0];
				sceneWork.removeMotionTimer(mm);
				GameObject.Find ("・コンプリート").GetComponent<Renderer>().enabled = false;
				
				compMode++;
			}
			break;
		// The last step shows the second message, sets flag 4 to 2 and gives back the thumbnails
		// and the ad banner; compMode is left at 6.
		case 5:
			// メッセージを終えたら
			string message = TextUtil.getTargetString("mode02.解放");
			// 引数：横位置・縦位置・横位置調整・縦位置調整・背景テクスチャサイズ・メッセージテキスト
			GetComponent<Scene_mode_base>().seqDialogProcess(2,2,2,2,message);
			compMode++;
			compEventFlg = false;
			GetComponent<Scene_mode02_MouseClick>().setColliderThumbnail();
			// ゲームフラグを変更
			gameData.setGameFlagAtIndex(4, 2);
			
			AbMobManager.getInstance().showBannerView();
			
			bLoop = false;
			break;
		}
		return bLoop;
		
	} // end prvExec_CompEvent

	/// <summary>
	/// フルコンプ演出開始
	/// </summary>
	private bool prvExec_FullCompEvent()
	{
		bool bLoop = true;
		
		switch(fullCompMode){
		case 0:
			{
				AbMobManager.getInstance().stopBannerView();
				GetComponent<Scene_mode02_MouseClick>().compClickOn();
				GetComponent<Scene_mode02_MouseClick>().removeColliderThumbnail();
				
				
				// 「・フルコンプ」
				mm = sceneWork.searchMotionItems(motionItems,"フルコンプ登場");
				mv = mm.m_ValueArray[0];
				mv.framePosition = 0.0f;
				sceneWork.setMotionTimer(mm);
				
				//color値初期化
				(GameObject.Find ("・フルコンプ").GetComponent<Renderer>().material.color) = new Color (1.0f, 1.0f, 1.0f, 0.0f);
				(GameObject.Find ("・フルコンプ")).GetComponent<Renderer>().enabled  = true;
				
				{
					// The pressed banner is prepared half-transparent and hidden; step 6 shows it
					// when the banner is clicked.
					GameObject go = GameObject.Find ("・図鑑クリアバナー:選択");
					(go.GetComponent<Renderer>().material.color) = new Color (1.0f, 1.0f, 1.0f, 0.5f);
					(go.GetComponent<Renderer>().enabled)  = false;
				}

				fullCompMode++;
			}
			break;
		case 1:
			if (mv.framePosition >= mv.maxPositon) {
				sceneWork.removeMotionTimer(mm);
				
				// 「・フル」
				mm = sceneWork.searchMotionItems(motionItems,"フルコンプセピア");
				mv = mm.m_ValueArray[0];
				mv.framePosition = 0.0f;
				sceneWork.setMotionTimer(mm);
				
				// メッセージをだす
				string message = TextUtil.getTargetString("mode02.フルコンプリート");
				// 引数：横位置・縦位置・横位置調整・縦位置調整・背景テクスチャサイズ・メッセージテキスト
				GetComponent<Scene_mode_base>().seqDialogProcess(2,2,1,2,message);

				fullCompMode++;
			}
			break;
			
		// While waiting for fullCompModeNext, the enabled banner is kept visible at alpha 0 so
		// step 3 can fade it.
		case 2:
			// OKを押したらメッセージの処理に移る
			{
				GameObject go = GameObject.Find ("・図鑑クリアバナー:有効");
				(go.GetComponent<Renderer>().material.color) = new Color (1.0f, 1.0f, 1.0f, 0.0f);
				(go.GetComponent<Renderer>().enabled)  = true;
			}
			break;
			
		case 3:
			// OKを押したらメッセージの処理に移る
			{
				GameObject go = GameObject.Find ("・図鑑クリアバナー:有効");
				Color col =(go.GetComponent<Renderer>().material.color);
				// Alpha rises by 0.05 per frame, so the fade from 0 takes 20 frames.
				col += new Color (0.0f, 0.0f, 0.0f, 0.05f);
				(go.GetComponent<Renderer>().material.color) = col;
				
				if(col.a >= 1.0f){
					fullCompMode++;
				}
			}
			break;
		case 4:
			{
				GameObject go = GameObject.Find ("・フルコンブ戻る有効");
				(go.GetComponent<Renderer>().enabled)  = true;
				
				GetComponent<Scene_mode02_MouseClick>().setColliderMouseTargetComp2();
				
				fullCompMode++;
			}
			break;
		case 5:
			// OKを押したらメッセージの処理に移る
			break;
			
		case 6:
			// The click type is consumed once: 1 is the banner and 3 the back button, and any
			// other value keeps the sequence polling in step 6.
			int clickedType = clicktype;
			clicktype = 0;
			
			switch(clickedType){
			case 1:
				{
					GameObject go = GameObject.Find ("・図鑑クリアバナー:選択");
					(go.GetComponent<Renderer>().enabled)  = true;
					effect.pushWaitWithSecond(0.1f);	// チラつき防止
					fullCompMode++;
					break;
				}
			case 3:
				{
					// 「・フルコンプ」セピア色
					sceneWork.removeMotionTimer(mm);
					mm = sceneWork.searchMotionItems(motionItems,"フルコンプセピア");
					mv = mm.m_ValueArray[0];
					sceneWork.removeMotionTimer(mm);
					mm = sceneWork.searchMotionItems(motionItems,"フルコンプ退場");
					mv = mm.m_ValueArray[0];
					mv.framePosition = 0.0f;
					sceneWork.setMotionTimer(mm);

					{
						GameObject go = GameObject.Find ("・フルコンブ戻る選択");
						(go.GetComponent<Renderer>().enabled)  = true;
					}

					{
						GameObject go = GameObject.Find ("・フルコンブ戻る有効");
						(go.GetComponent<Renderer>().enabled)  = false;
					}

					fullCompMode = 8;

					break;
				}
			default:
				break;
			}

			break;
		case 7:
			{
				if(effect.checkWaitWithSecond()){
					// Opens the banner's external page once the 0.1 second flash wait ends, then
					// waits a further second before restoring the banner.
					Application.OpenURL("https://play.google.com/store/search?q=melrorex&c=apps");
					effect.pushWaitWithSecond(1.0f);	// チラつき防止
					fullCompMode = 71;
				}
			}
			break;
		case 71:
			{
				if(effect.checkWaitWithSecond()){
					
					GameObject go = GameObject.Find ("・図鑑クリアバナー:選択");
					(go.GetComponent<Renderer>().enabled)  = false;
					GetComponent<Scene_mode02_MouseClick>().setColliderMouseTargetComp2();
					// Goes back to the waiting step with the colliders restored, so the banner can
					// be clicked again.
					fullCompMode = 5;
					
				}
			}
			break;

		case 8:
			// バナーのα合わせを行う
			{
				// The banner and back buttons copy the fading title's colour each frame so they
				// fade out together with it.
				GameObject.Find ("・図鑑クリアバナー:有効").GetComponent<Renderer>().material.color = GameObject.Find ("・フルコンプ").GetComponent<Renderer>().material.color;
				GameObject.Find ("・フルコンブ戻る有効").GetComponent<Renderer>().material.color     = GameObject.Find ("・フルコンプ").GetComponent<Renderer>().material.color;
				GameObject.Find ("・フルコンブ戻る選択").GetComponent<Renderer>().material.color     = GameObject.Find ("・フルコンプ").GetComponent<Renderer>().material.color;
				
				if (mv.framePosition >= mv.maxPositon) 
				{
					sceneWork.removeMotionTimer(mm);
					
					GameObject.Find ("・図鑑クリアバナー:有効").GetComponent<Renderer>().enabled = false;
					GameObject.Find ("・フルコンブ戻る有効").GetComponent<Renderer>().enabled = false;
					GameObject.Find ("・フルコンブ戻る選択").GetComponent<Renderer>().enabled = false;
					
					fullCompMode = 9;
				}
			}
			break;

		// The last step clears the event flag, redraws the current page, gives back thumbnail
		// clicks and sets flag 4 to 3 so the event does not start again.
		case 9:
			// 以下を最後に処理させたいので、フルも一拍置く
			fullCompMode ++;
			
			fullCompEventFlg = false;
			
			doUpdatePage();
			
			GetComponent<Scene_mode02_MouseClick>().setColliderThumbnail();
		
			GetComponent<Scene_mode02_MouseClick>().compClickOff();
			
			GetComponent<Scene_mode02_MouseClick>().backButtonFlg = false;
			
			// ゲームフラグを変更
			gameData.setGameFlagAtIndex(4, 3);
			
			AbMobManager.getInstance().showBannerView();
			
			bLoop = false;
			
			break;
		}
		return bLoop;
		
	} // end prvExec_FullCompEvent

	
	/// <summary>
	/// Called from outside to move the completion sequence on from a waiting step, e.g. from 2 to
	/// 3.
	/// </summary>
	public void compModeNext (){
		compMode ++;
	}
	
	public void fullCompModeNext (){
		fullCompMode ++;
	}
	// クリック
	public void compClickNum (int n){
		clicktype = n;
	}


	/// <summary>
	/// Redraws the current page without the same-page check that updatePage makes.
	/// </summary>
	public void doUpdatePage()
	{
		updatePageNow();
	}
	
	// 左右ボタンを押した時のページ処理
	void updatePageNow(){
		// 左右ボタンを更新する
		updateArrow();

		string localizedText = LocalizeUtil.localizeSelectString();
		
		for(int i = 0;i<6;i++)
		{
			//通し番号の作り方
			int serial = 1 + (pageNum*6) + i;
			// なめこ_[] の数値
			int visibleCount = i+1;
			string svNamekoName = "なめこ_"+visibleCount;
			string texturePath = string.Empty;
			
			// 通し番号9まで
			if(9 >= serial){
				string serialNum = string.Empty;
				if(serial == 1){
					serialNum = "0"+serial+"a";
				}else{
					serialNum = "0"+serial;
				}
				texturePath = "nameko/"+localizedText+"/nameko"+serialNum+"_"+localizedText;
			} else {
				texturePath = "nameko/"+localizedText+"/nameko"+serial+"_"+localizedText;
			}

			// 発見済み・未発見の差を判定し画像の差し替えを行う
			// ブラ下げている判定
			int bornflag = gameData.bornFlagAtIndex(serial);
			if(bornflag != 0){
				// なめこの本体
				string svNamekoObjName = string.Empty;
				for(int dc = 0;dc < thumbnailChangeTextureName.Length;dc ++){
					svNamekoObjName = svNamekoName + thumbnailChangeTextureName[dc];
					
					if(0 == dc){
						CreateGameObject.changeTexturSizeUV(GameObject.Find(svNamekoObjName),
						                                    texturePath,
						                                    0.0f,0.0f,
						                                    0.25f,0.25f);
					}else{
						CreateGameObject.changeTextur(GameObject.Find(svNamekoObjName),texturePath);
					}
				}
				
				pageActive[i]=true;

				// 名前類も見えるにする
				svNamekoObjName = svNamekoName + thumbnailNamekoName[1];
				GameObject.Find(svNamekoObjName).GetComponent<Renderer>().enabled = true;

				// The NEW mark shows only for born flag 1; the detail sequence changes it to 2
				// once the entry is opened.
				if(bornflag == 1){
					// 新しい種類を見つけた用のアニメーションテクスチャを表示する
					svNamekoObjName = svNamekoName + thumbnailNamekoName[3];
					GameObject.Find(svNamekoObjName).GetComponent<Renderer>().enabled = true;
				} else {
					// 新しい種類を見つけた用のアニメーションテクスチャを非表示する
					svNamekoObjName = svNamekoName + thumbnailNamekoName[3];
					GameObject.Find(svNamekoObjName).GetComponent<Renderer>().enabled = false;
				}
				
			} else {
				string svNamekoObjName = string.Empty;
				for(int dc = 0;dc < thumbnailChangeTextureName.Length;dc ++){
					svNamekoObjName = svNamekoName + thumbnailChangeTextureName[dc];
					if(0 == dc){
						CreateGameObject.changeTexturSizeUV(GameObject.Find(svNamekoObjName),
						                                    texturePath,
						                                    0.25f,0.25f,
						                                    0.25f,0.25f);
					}else{
						CreateGameObject.changeTextur(GameObject.Find(svNamekoObjName),texturePath);
					}
				}
				
				// サムネイルの名前を非表示にする
				svNamekoObjName = svNamekoName + thumbnailNamekoName[1];
				GameObject.Find(svNamekoObjName).GetComponent<Renderer>().enabled = false;

				// 新しい種類を見つけた用のアニメーションテクスチャを非表示する
				svNamekoObjName = svNamekoName + thumbnailNamekoName[3];
				GameObject.Find(svNamekoObjName).GetComponent<Renderer>().enabled = false;

				pageActive[i]=false;

			} // end boornflag
			
			
		} // end for
		
	} // end updatePageNow

	/// <summary>
	/// SNS処理更新
	/// </summary>
	void updateSns()
	{
		m_snsManage.update();
		
		// シェア開始(カメラフェイド中は起動させない)
		if ( MathUtil.safeEquals(GetComponent<Scene_mode_base>().getFadeAlpha(), 0.0f, 0.001f) )
		{
			// A hit starts a share with the text and link looked up from the "mode02.SNS_And" and
			// "mode02.SNS_URL_And" keys.
			if (m_snsManage.isHit())
			{
				string ucword;
				string shareUri;

				ucword = "mode02.SNS_";
				shareUri = "mode02.SNS_URL_";

				ucword	+= "And";
				shareUri+= "And";

				string mozi   = TextUtil.getTargetString( ucword );
				string shUrl  = TextUtil.getTargetString( shareUri );

				m_snsManage.startShare(mozi,shUrl);
			}


			//SNSの予期せぬ開閉に対する処理
			switch ( m_snsManage.getState() )
			{
			case  SocialConnecterManager.SNS_STATE.NONE:	break;
			case  SocialConnecterManager.SNS_STATE.WAITE:	//停止処理
				GetComponent<Scene_mode02_MouseClick>().rayOff();
				
				break;
			case  SocialConnecterManager.SNS_STATE.END:		//開始処理
				GetComponent<Scene_mode02_MouseClick>().rayOn();
				
				break;
			}
		}
	}

	
	/// <summary>
	/// 詳細ピースの初期化
	/// </summary>
	private void MeshDetailInit ( string fnm, int crop, GameObject g ) {
		initMesh(fnm, crop);
		meshGo = g;
	}
	
	/// <summary>
	/// 詳細ピースの更新
	/// </summary>
	private void MeshDetailUpdate () {
		meshDraw();
	}
	
	/// <summary>
	/// 詳細ピースの開放
	/// </summary>
	private void MeshDetailDestroy () {
		exitMesh();
		meshGo = null;
	}




	//==========================================================================
	// 詳細画面に含まれる常時アクティブなパーツ
	//==========================================================================
    static public NamekoMeshManager.MeshData[] DETAIL_DATA = {
        // ID,         BeginU, EndU,   BeginV, EndV,       W = base,  H = base
        new NamekoMeshManager.MeshData( 2, 0.500000f, 0.515625f, 0.890625f, 0.906250f, 16.0f, 16.0f, 32.0f, 32.0f ),	//なめ仮
        new NamekoMeshManager.MeshData( 2, 0.515625f, 0.531250f, 0.890625f, 0.906250f, 16.0f, 16.0f, 32.0f, 32.0f ),	//なめ仮
        new NamekoMeshManager.MeshData( 2, 0.531250f, 0.546875f, 0.890625f, 0.906250f, 16.0f, 16.0f, 32.0f, 32.0f ),	//なめ仮
        new NamekoMeshManager.MeshData( 2, 0.546875f, 0.562500f, 0.890625f, 0.906250f, 16.0f, 16.0f, 32.0f, 32.0f ),	//なめ仮
        new NamekoMeshManager.MeshData( 2, 0.562500f, 0.578125f, 0.890625f, 0.906250f, 16.0f, 16.0f, 32.0f, 32.0f ),	//なめ仮
        new NamekoMeshManager.MeshData( 2, 0.578125f, 0.593750f, 0.890625f, 0.906250f, 16.0f, 16.0f, 32.0f, 32.0f ),	//なめ仮
        new NamekoMeshManager.MeshData( 2, 0.593750f, 0.609375f, 0.890625f, 0.906250f, 16.0f, 16.0f, 32.0f, 32.0f ),	//なめ仮
        new NamekoMeshManager.MeshData( 2, 0.609375f, 0.625000f, 0.890625f, 0.906250f, 16.0f, 16.0f, 32.0f, 32.0f ),	//なめ仮
        new NamekoMeshManager.MeshData( 2, 0.625000f, 0.640625f, 0.890625f, 0.906250f, 16.0f, 16.0f, 32.0f, 32.0f ),	//なめ仮
        new NamekoMeshManager.MeshData( 2, 0.640625f, 0.656250f, 0.890625f, 0.906250f, 16.0f, 16.0f, 32.0f, 32.0f ),	//なめ仮

		new NamekoMeshManager.MeshData( 0, 0.000f, 0.250000f,  0.671875f, 0.9296875f, 256.0f, 264.0f, 512.0f, 528.0f ),
		new NamekoMeshManager.MeshData( 1, 0.500f, 1.000000f,  0.500000f, 1.000000f, 188.0f, 160.0f, 256.0f, 256.0f ),
		new NamekoMeshManager.MeshData( 1, 0.500f, 0.687500f,  0.437500f, 0.500000f, -80.0f, 100.0f,  96.0f,  32.0f ),
		new NamekoMeshManager.MeshData( 1, 0.000f, 0.812500f,  0.281250f, 0.375000f, 212.0f, 244.0f, 416.0f,  48.0f ),
		new NamekoMeshManager.MeshData( 1, 0.000f, 0.8984375f, 0.015625f, 0.250000f, 232.0f,-122.0f, 460.0f, 120.0f ),
    };
    /// <summary>
    /// One drawn part: meshNo indexes DETAIL_DATA, meshID is the handle returned by
    /// NamekoMeshManager.add, and x, y and alpha are used when drawing it.
    /// </summary>
    public struct MeshCtrl
    {
        public int meshNo;
        public int meshID;
        public float x;
        public float y;
		public float alpha;
        public MeshCtrl ( int meshNo, int meshID, float x, float y, float alpha ) {
            this.meshNo  = meshNo;
            this.meshID  = meshID;
            this.x       = x;
            this.y       = y;
			this.alpha   = alpha;
        }
    }
	/// <summary>
	/// Twenty slots exist, but only the first CTR (ten) are filled and drawn.
	/// </summary>
	MeshCtrl[] ENTRY = new MeshCtrl[20];
    /// <summary>
    /// DETAIL_DATA rows 0–9 are digit cells of texture id 2, each 0.015625 wide in U, so a row
    /// number equals its digit; rows 10–14 are fixed parts of ids 0 and 1. Rows 0–4 here only
    /// reserve five digit slots that initMesh then overwrites.
    /// </summary>
    int[] ent_list = new int[] {
		0,1,2,3,4,    10,11,12,13,14	//詳細の散らばり要の共通
    };


	/// <summary>
	/// テクスチャを用意し、NamekoMeshManagerを初期化
	/// </summary>
	void initMesh ( string fnm, int cropNum ) {
		if (meshActive) exitMesh();
		List<NamekoMeshManager.InitParam> initList = new List< NamekoMeshManager.InitParam>();
		NamekoMeshManager.InitParam  NPARAM1 = new NamekoMeshManager.InitParam();
		NamekoMeshManager.InitParam  NPARAM2 = new NamekoMeshManager.InitParam();
		NamekoMeshManager.InitParam  NPARAM3 = new NamekoMeshManager.InitParam();
		
		// ファイル名の設定
		string localizeString = LocalizeUtil.localizeSelectString();
		string modeTexturePath   = "mode02/mode02_"   + localizeString;
		string commonTexturePath = "common/common_" + localizeString;

		// テクスチャ===================================================
		Texture baseTex = CreateGameObject.GetCacheTexture(modeTexturePath);
		NPARAM1.texture  = baseTex;			// テクスチャ納品
		NPARAM1.name     = "base";
		MeshIns[0] = NPARAM1.name;
		initList.Add( NPARAM1 );

		Texture namekoTex =CreateGameObject.GetCacheTexture(fnm);
		NPARAM2.texture  = namekoTex;			// テクスチャ納品
		NPARAM2.name     = "nameko";
		MeshIns[1] = NPARAM2.name;
		initList.Add( NPARAM2 );
		
		Texture numTex   = CreateGameObject.GetCacheTexture(commonTexturePath);
		NPARAM3.texture  = numTex;	// テクスチャ納品
		NPARAM3.name     = "number";
		MeshIns[2] = NPARAM3.name;
		initList.Add( NPARAM3 );
		
		Shader shader = (Shader)Resources.Load("Shader/RaTransVerCol", typeof(Shader));
        
        // インスタンスの初期化
        NamekoMeshManager.initialize( shader, initList, -300, 999999 );
		
		// エントリー番号によるパーツの制御教育
		CTR=0;
		for ( int i=0; i<ent_list.Length; i++ ) {
			int no = ent_list[i];
			ENTRY[i].meshNo = no;
	        // Each part is added from the instance matching its row's id, so the first five slots
	        // get number-texture handles, and swapping their meshNo to another digit row keeps the
	        // right texture.
	        ENTRY[i].meshID = NamekoMeshManager.getInstance(0).add( MeshIns[ DETAIL_DATA[no].id ] );
			ENTRY[i].x      = DETAIL_DATA[no].centerX;
			ENTRY[i].y      = DETAIL_DATA[no].centerY;
			ENTRY[i].alpha  = 1.0f;

			CTR ++;
		}
		
		//数値の文字変換
		string crops = cropNum.ToString();
		int crops_len = crops.Length;
		// Integer maths before the float multiply: three digits give 3*12/2 = 18, times 2 is 36,
		// so -146 + 36 = -110, and each later digit's x is 24 lower.
		float crops_centerX = -146 + crops_len*12/2 * 2.0f;
		float crops_centerY = -38;//個別
		
		for ( int i=0; i<5; i++ ) {
			if ( i<crops_len ) {
				string ss = crops.Substring( i,1 );
				int cropsNum = int.Parse( ss );
				ENTRY[i].meshNo = cropsNum;
				ENTRY[i].x      = crops_centerX-(i*12*2);
				ENTRY[i].y      = crops_centerY;
				ENTRY[i].alpha  = 1.0f;
			} else {
				ENTRY[i].meshNo = 0;
				ENTRY[i].x      = 1200;
				ENTRY[i].y      = 1200;
				ENTRY[i].alpha  = 0.0f;
			}
		}
	

		// 下駄
		SCL = 0.0f;
		meshActive = true;
	}
	
    /// <summary>
    ///  メッシュ解体
    /// </summary>
    void exitMesh () {
		NamekoMeshManager.getInstance(0).destroy();
		meshActive=false;
	}
	
    /// <summary>
    ///  メッシュ更新/描画
    /// </summary>
    void meshDraw () {
		if (!meshActive) return;

		if (null != meshGo) {
			Vector3 v = meshGo.transform.localScale;
			SCL = v.x;
		}
		
		// 更新パラメータ配列
		List<NamekoMeshManager.UpdateParam>  UPARAM = new List<NamekoMeshManager.UpdateParam>();
		NamekoMeshManager.UpdateParam  upara = null;
		
		for ( int i=0; i<CTR; i++ ) {
			NamekoMeshManager.MeshData  mdat = DETAIL_DATA[ ENTRY[i].meshNo ];
			// 更新情報
			upara = new NamekoMeshManager.UpdateParam();
			upara.handle  = ENTRY[i].meshID;
			
			upara.beginU  = mdat.beginU;
			upara.endU    = mdat.endU;
			upara.beginV  = mdat.beginV;
			upara.endV    = mdat.endV;
			upara.centerX = ENTRY[i].x;
			upara.centerY = ENTRY[i].y;
			upara.posX    = 0.0f;
			upara.posY    = 0.0f;
			upara.posZ    = mdat.id * -10;
			upara.sclX    = SCL;
			upara.sclY    = SCL;
			upara.width   = mdat.width;
			upara.height  = mdat.height;
			upara.alpha   = ENTRY[i].alpha;
			
			UPARAM.Add( upara );
		}
		
		NamekoMeshManager.getInstance(0).update( UPARAM );
	}

	/*
	 * @brief SNS通信終了判定
	 */
	public void iosCallbackSnsEnd(string tmp)
	{
		m_snsManage.iosCallbackSnsEnd ();
	}

} // end Scene_mode02

/*
 * Builds the nameko cultivation room and runs it each frame. Awake loads the layout and motions
 * from cache or XML and restores every saved slot, settling any harvest that was in progress; it
 * also skins the wood and equipment and creates the effects. Start then rebinds the slots that
 * Awake flagged with restart. Each LateUpdate gates the dialogs, SNS and new-species button on a
 * finished fade, then calls prvUpdateFrame. prvUpdateFrame advances the slot modes (0 growing, 1
 * grown, 2 harvesting) and rebuilds the static nmENTRY/nmentCTR draw list that prvDrawNameko turns
 * into two mesh batches. Awake must run before Start and LateUpdate, which use the effect list,
 * the NSD controller and sceneWork it creates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// メインシーン.
/// なめこ栽培室のシーンです.
/// </summary>
public class Scene_mode00 : MonoBehaviour
{
	/// データ
	/// <summary>
	/// スプライト群を格納する連想配列.
	/// </summary>
	public Hashtable spriteHt;
	/// <summary>
	/// モーション群を格納するリスト.
	/// </summary>
	public ArrayList motionItems	{get;set;}
	/// <summary>
	/// 再生するモーション群を格納するリスト.
	/// </summary>
	public ArrayList moveMotions	{get;set;}
	/// <summary>
	/// ゲーム共通のデータ.
	/// </summary>
	public GameData gameData	{get;set;}
	/// <summary>
	/// チュートリアルフラグ.
	/// </summary>
	public bool startTutorialFlg	{get;set;}
	/// <summary>
	/// 新種図鑑ダイアログ表示フラグ.
	/// </summary>
	public bool newDictFlg	{get;set;}
	/// <summary>
	/// 新種図鑑ダイアログ表示終了フラグ.
	/// </summary>
	public bool newDictEndFlg	{get;set;}
	/// <summary>
	/// 最後の画像読み込み完了を示すフラグ
	/// </summary>
	public bool renderOnFlg	{get;set;}
	/// <summary>
	/// XML解析.
	/// </summary>
	private ReadProcessXml mpx = null;
	/// <summary>
	/// Builds the node objects from the sprite table; Awake copies its nodeObjectArray, and every
	/// later lookup by node name goes through seatchNodeObject on that list.
	/// </summary>
	private SceneWorkUtil sceneWork;
	/// <summary>
	/// チュートリアルに必要な画像.
	/// </summary>
	private GameObject tutorialTexture;
	/// <summary>
	/// カビのモーション格納用
	/// </summary>
	private List<MotionModel> moldMotionModel;

	/**
	 * スペシャルエフェクト
	 */
	private ArrayList m_SpecialEffectList = null;

	/// <summary>
	/// Returns null before Awake and after OnDestroy. Entries are added in slot order, but only for
	/// slots whose bind node was found, so a position matches a slot index only when every node
	/// exists.
	/// </summary>
	public ArrayList GetSpecialEffectList()
	{
		return this.m_SpecialEffectList;
	}

	/// <summary>
	/// 新種カードのエフェクトコントローラー
	/// </summary>
	private EffectNewSpeciesDiscoverController m_EffectNSD = null;

	/// <summary>
	/// 装置に追加するエフェクト
	/// </summary>
	private List<GameObject> m_AddEquipmentEffectGameObjectList = null;

	/// <summary>
	/// 装置に追加するエフェクト（暖房）
	/// </summary>
	private static readonly Dictionary<int, string> EFF_HEATER_MAP = null;

	/// <summary>
	/// 装置に追加するエフェクト（加湿器）
	/// </summary>
	private static readonly Dictionary<int, string> EFF_HUMIDIFIER_MAP = null;

	/// <summary>
	/// 装置に追加するエフェクト（照明）
	/// </summary>
	private static readonly Dictionary<int, string> EFF_LIGHT_MAP = null;

	/**
	 * Staticコンストラクタ
	 */
	static Scene_mode00()
	{
		// The maps are readonly statics, so this is the only place they can be filled; they are
		// built once and shared by every instance of the scene.
		EFF_HEATER_MAP = null;
		EFF_HUMIDIFIER_MAP = null;
		EFF_LIGHT_MAP = null;
		
		// Keys are the grade index that Awake passes, heatType - 24 + 1: heatType 24 gives 1 and
		// "hi_eff00", and heatType 33 gives 10 and "hi_eff09".
		EFF_HEATER_MAP = new Dictionary<int, string>();
		EFF_HEATER_MAP.Add(1, "hi_eff00");
		EFF_HEATER_MAP.Add(2, "hi_eff01");
		EFF_HEATER_MAP.Add(3, "hi_eff02");
		EFF_HEATER_MAP.Add(4, "hi_eff03");
		EFF_HEATER_MAP.Add(5, "hi_eff04");
		EFF_HEATER_MAP.Add(6, "hi_eff05");
		EFF_HEATER_MAP.Add(7, "hi_eff06");
		EFF_HEATER_MAP.Add(8, "hi_eff07");
		EFF_HEATER_MAP.Add(9, "hi_eff08");
		EFF_HEATER_MAP.Add(10, "hi_eff09");
		
		// Keys start at 3, so humiType 4 or 5 (index 1 or 2) finds no key, and
		// prvCreateEquipmentEffect returns without creating an effect.
		EFF_HUMIDIFIER_MAP = new Dictionary<int, string>();
		EFF_HUMIDIFIER_MAP.Add(3, "hu_eff00");
		EFF_HUMIDIFIER_MAP.Add(4, "hu_eff01");
		EFF_HUMIDIFIER_MAP.Add(5, "hu_eff02");
		EFF_HUMIDIFIER_MAP.Add(6, "hu_eff03");
		EFF_HUMIDIFIER_MAP.Add(7, "hu_eff04");
		EFF_HUMIDIFIER_MAP.Add(8, "hu_eff05");
		EFF_HUMIDIFIER_MAP.Add(9, "hu_eff06");
		EFF_HUMIDIFIER_MAP.Add(10, "hu_eff07");
		
		// Keyed by lightType - 14 + 1; for example lightType 23 gives 10, which maps to "l_eff09".
		EFF_LIGHT_MAP = new Dictionary<int, string>();
		EFF_LIGHT_MAP.Add(1, "l_eff00");
		EFF_LIGHT_MAP.Add(2, "l_eff01");
		EFF_LIGHT_MAP.Add(3, "l_eff02");
		EFF_LIGHT_MAP.Add(4, "l_eff03");
		EFF_LIGHT_MAP.Add(5, "l_eff04");
		EFF_LIGHT_MAP.Add(6, "l_eff05");
		EFF_LIGHT_MAP.Add(7, "l_eff06");
		EFF_LIGHT_MAP.Add(8, "l_eff07");
		EFF_LIGHT_MAP.Add(9, "l_eff08");
		EFF_LIGHT_MAP.Add(10, "l_eff09");
	}

	/// <summary>
	/// なめことその他の装飾NodeObjectの群
	/// </summary>
	public ArrayList nodeObjectArray	{get;set;}

	/// <summary>
	/// なめこプロジェクト変数宣言
	/// </summary>
	private GameDataNameko namekoObject;
	public ArrayList namekoItems	{get;set;}
	/// <summary>
	/// Mesh handles filled per slot in Awake from the GROW and HARVEST managers. The size of 27
	/// matches MAX_NAMEKO_VERTEX_NUM in prvDrawNameko, so namekoItems must hold at most 27 slots or
	/// the Awake fill loop overruns the array.
	/// </summary>
	private static int[] NamekoGrowMeshID = new int[27];
	private static int[] NamekoHarvestMeshID = new int[27];
	/// <summary>
	/// The draw list: a plain slot index for grow-sprite entries, and slot + 256 for harvest-sprite
	/// entries. nmentCTR counts the used entries; both are static, reset in Start and rebuilt on
	/// every prvUpdateFrame that runs at zero fade.
	/// </summary>
	private static int[] nmENTRY = new int[27];
	private static int nmentCTR = 0;
	/// カビモーション用
	private static string[] moldname = new string[]{"・カビ_1:本体","・カビ_2:本体","・カビ_3:本体"};
	/// <summary>
	/// The mold step last applied to the wood texture; prvUpdateFrame rebuilds the wood only when
	/// gameData.moldStep differs from it.
	/// </summary>
	private int moldStep;

	/// <summary>
	/// ＳＮＳ処理用
	/// </summary>
	SocialConnecterManager m_snsManage = null;

	/**
	 * 数字同士のスペース
	 */
	private float numberSpacing = 20;

	/// <summary>
	/// 初期化処理.
	/// </summary>
	void init(){
		// Called from Awake after the mesh managers are set up. newDictEndFlg starts true (no
		// new-species dialog pending), and Awake clears it when game flag 4 is 1.
		sceneWork = new SceneWorkUtil();
		nodeObjectArray = new ArrayList();

		// モーション系
		moveMotions = new ArrayList();

		spriteHt = null;
		startTutorialFlg = false;
		newDictFlg = false;
		newDictEndFlg = true;
		renderOnFlg = false;

		mpx = null;

		//新種図鑑用
		GameData.getInstance().newSpeciesDiscoverIndex = uint.MaxValue;
		GameData.getInstance().isClickNewSpeciesDiscoverButton = false;
		
	}
	/// <summary>
	/// プログラムで使用するインスタンスを生成し,ゲームオブジェクトを作成する.
	/// </summary>
	void Awake(){
		// The steps run in a fixed order. Managers and the camera come first, then the layout and
		// motions, then slot restoration. Mesh handles, textures, effects, the money digits, the
		// pending dialog flags, shaders, collider z values and SNS setup follow. renderOnFlg is
		// set last.
		DebugUtil.debugLog("[mode00] Awake Begin",DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);

		GetComponent<MotionTimer>().init();
		// Fits the orthographic camera to a 640x960 layout, centred.
		RaCameraOrthoUtil.InitParam initParam = new RaCameraOrthoUtil.InitParam();
		initParam.appWidth = 640;
		initParam.appHeight = 960;
		initParam.posAlign = RaCameraOrthoUtil.ALIGN_ENUM.A_CENTER_MIDDLE;
		RaCameraOrthoUtil.fit(GetComponent<Camera>(),initParam);
		MathUtil.calcCameraOffsetY(GetComponent<Camera>(),true);
		SoundUtil.createComponentAudioSource();

		/// //////////////////////////////////////////
		/// PMNumber初期化
		/// //////////////////////////////////////////
		List<PMNumberManager.InitParam> numberInitParamList = new List<PMNumberManager.InitParam>();
		// Digit sprites for the money display; PMNumberManager must be initialized here, before
		// the add and update calls near the end of Awake and in prvUpdateFrame.
		PMNumberManager.InitParam numberInitParam = new PMNumberManager.InitParam();
		
		numberInitParam.name = "common_number";
		numberInitParam.shader = Resources.Load("Shader/RaTransVerCol", typeof(Shader)) as Shader;
		TextAsset numberAnimJson = Resources.Load("common_number", typeof(TextAsset)) as TextAsset;
		numberInitParam.animData = new RaAnimData();
		numberInitParam.animData.initializeFromJson(numberAnimJson.text, 2.0f);
		Texture numberTexture = Resources.Load(LocalizeUtil.localizeApp("common/common"), typeof(Texture)) as Texture;
		numberInitParam.texture = numberTexture;
		
		numberInitParamList.Add(numberInitParam);
		PMNumberManager.initialize(-50, numberInitParamList);

		/// なめこメッシュ初期化
		List<NamekoMeshManager.InitParam> namekoInitParamList = new List<NamekoMeshManager.InitParam>();
		// Mesh batches that draw every slot. They must be initialized before the per-slot add
		// calls that fill NamekoGrowMeshID and NamekoHarvestMeshID.
		NamekoMeshManager.InitParam namekoInitParam = new NamekoMeshManager.InitParam();

		Texture namekoTexture = CreateGameObject.GetCacheTexture("nameko/funghi");
		namekoInitParam.texture = namekoTexture;
		namekoInitParam.name = "nameko";
		namekoInitParamList.Add(namekoInitParam);
		Shader namekoShader = Resources.Load("Shader/RaTransVerCol", typeof(Shader)) as Shader;
		NamekoMeshManager.initialize(namekoShader, namekoInitParamList, -50, -150);

		// 初期化
		init ();
		/// <summary>
		/// ゲームデータの取得
		/// </summary>
		gameData = GameData.getInstance ();
		// seqFadeIn(true) starts the fade; LateUpdate then polls seqFadeIn(false) and enables
		// clicks when it returns 3.
		sceneWork.createBlackMatSprite();
		GetComponent<Scene_mode_base>().seqFadeIn(true);
		string key = "layout/layout_mode00";
		TextAsset textAsset = gameData.cacheXML.get(key);
		
		mpx = new ReadProcessXml();

		
		spriteHt = new Hashtable();
		
		// Without a cached text asset, the XML is parsed under the key and both sprites and
		// motions are read from it. Otherwise the sprite table comes from cacheHashtable,
		// replacing the empty Hashtable above, and the motions are read from the cached asset.
		if(textAsset == null)
		{
			XmlElement rd = mpx.parseXml(key);
			mpx.readSpriteModel("mode00/",spriteHt,rd);
			mpx.readMotionModel(rd);
			motionItems = mpx.motionItems;
		}else
		{
			spriteHt = gameData.cacheHashtable.get(key);
			motionItems = mpx.readMotionModelTextAsset(textAsset);
		}
		mpx = null;

		///////////////////////////////////////////////////////////////////////////
		/// カビモーション
		//////////////////////////////////////////////////////////////////////////
		moldMotionModel = new List<MotionModel>();
		// Three separate clones of the mold idle motion, one per mold node. prvUpdateFrame binds
		// each one the first time that mold appears.
		for(int cnt=0; cnt<3; cnt++)
		{
			MotionModel mtModel = sceneWork.searchAndCloneMotionItems(motionItems,"・カビ待機");
			moldMotionModel.Add(mtModel);
		}

		///
		/// まずは、スプライトハッシュテーブルの確認
		///
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		// Dumps the sprite table to the debug log only; nothing below reads sb.
		sb = ObjectDumper.Parse_kai(spriteHt, sb, 0, string.Empty);
		RaLogUtil.debugLog(sb);

		//ベースとなる下層から積んでいくモード用のObjectを作成する
		sceneWork.createGameObjectAuto(spriteHt,"レイアウト",true);
		// Every node lookup from here on uses this list, including the one in each GameDataNameko.
		nodeObjectArray = sceneWork.nodeObjectArray;
		//ツリーの付け根を繋げる
		sceneWork.appliesHierarchy(nodeObjectArray);
		//モーションをなめことその他の装飾にくっつける
		foreach(MotionModel motionMd in motionItems){
			// Only the first joint's bindName is checked; motions bound to 本体 or ・原木 get no motion
			// control here.
			MotionJoint motionJoint = motionMd.m_JointArray[0];
			
			if(motionJoint.bindName != "本体" &&
				motionJoint.bindName != "・原木"){
				//なめこは云わない。
				sceneWork.createMotionControl(motionMd,nodeObjectArray);
			}
		}

		//******************************************************************************************
		//GameDataのなめこ
		//******************************************************************************************
		//GameDataを保持
		namekoItems = gameData.namekoItems;

		// エフェクトルート
		GameObject effectRoot = new GameObject("Effect Root");
		m_SpecialEffectList = new ArrayList();

		string namekoNodeName = null;
		GameObject namekoNode = null;
		GameObject namekoEffect = null;
		// Slots of type 0 are empty and are hidden at scale 0. A slot saved in mode 2 is settled
		// immediately: money, born flag, crop count and dead(null). It is then hidden for good
		// with restart false. Any other live slot is flagged restart, which Start picks up.
		for(int cnt = 0; cnt < namekoItems.Count; cnt++){
			namekoObject = (GameDataNameko)namekoItems[cnt];
			namekoObject.nodeObjectArray = nodeObjectArray;
			namekoObject.setGameObjectIntoSelf();
			if(namekoObject.type != 0){
				if(namekoObject.mode != 2){
					//変わってないものも含める
					prvSetNamekoItemIntoGameObject(cnt);
					namekoObject.restart = true;
				} else {
					//変わってたものは消す
					namekoObject.removeNamekoHarvest();
					//それぞれの特性から儲かりを算出
					gameData.setMoney(gameData.money + GameDataNameko.priceWithType(namekoObject.type,namekoObject.effect));
					// Unlike the harvest path in prvUpdateFrame, this settlement neither shows the
					// new-species effect nor sets newSpeciesDiscoverIndex.
					if(gameData.bornFlagAtIndex(namekoObject.type) == 0){
						gameData.setBornFlagAtIndex(namekoObject.type,1);
					}
					//栽培回数を増加
					gameData.incCropFlagAtIndex(namekoObject.type);
					namekoObject.dead(null);
					namekoObject.restart = false;		//モードが２になったら半永久的にこの子は死んでいる！
					namekoObject.cgid = 0;
					namekoObject.sort = 0;
					namekoObject.self.transform.localScale = new Vector3 (0, 0, 1);
				}
			}else{
				namekoObject.restart = false;		//少なくとも画像表示はしない
				namekoObject.cgid = 0;
				namekoObject.sort = 0;
				namekoObject.self.transform.localScale = new Vector3 (0, 0, 1);
			}
			// The slot's own renderer stays off because prvDrawNameko draws every slot through the
			// mesh managers. That method reads the position, scale and material alpha from self.
			namekoObject.self.GetComponent<Renderer>().enabled = false;	//一行で表示したくないので、false指定しておく。
			
			// 胞子エフェクト作成
			namekoNodeName = GameDataNameko.getBindGameObjectName(cnt);
			namekoNode = GameObject.Find(namekoNodeName);
			if(null != namekoNode){
				namekoEffect = Object.Instantiate(Resources.Load("prefabs/eff_04/pf_eff_04")) as GameObject;
				namekoEffect.name = "effect_nameko_" + cnt.ToString();
				namekoEffect.transform.position = new Vector3(namekoNode.transform.position.x, namekoNode.transform.position.y, namekoEffect.transform.position.z) ;
				namekoEffect.transform.SetParent(effectRoot.transform);
				namekoEffect.SetActive(false);
				
				m_SpecialEffectList.Add(namekoEffect);
			}
		}
		//ALLOT数をGameDataのなめこの配列数と合わせる
		for(int ALLOT = namekoItems.Count, j = 0; j < ALLOT; j++) {
			NamekoGrowMeshID[j] = NamekoMeshManager.getInstance(NamekoMeshManager.TYPE_ENUM.GROW).add("nameko");
			NamekoHarvestMeshID[j] = NamekoMeshManager.getInstance(NamekoMeshManager.TYPE_ENUM.HARVEST).add("nameko");
		}
		
		///
		/// カビにより、原木のテクスチャーを変更するが
		/// テクスチャーの対象のnodeObjectを取ります
		moldStep = gameData.moldStep;
		// The wood texture suffix is a when moldStep <= 0 and b otherwise; woodType 0 gives
		// "p_wood_01a". With mold present and no mold dialog shown yet, rayRange is set to 10.
		string pfr;
		GameObject wood;
		int nmTYPE = gameData.woodType;
		if(0 >= moldStep) {
			pfr = "mode00/plant/p_wood_0" + (nmTYPE + 1) + "a";
		} else {
			if(!gameData.moldDialgFlg) {
				GetComponent<Scene_mode00_MouseClick>().rayRange = 10;
			}
			pfr = "mode00/plant/p_wood_0" + (nmTYPE + 1) + "b";
		}
		wood = GameObject.Find("画像");
		CreateGameObject.changeTextur(wood, pfr);

		// 装置のエフェクトを作成
		m_AddEquipmentEffectGameObjectList = new List<GameObject>();
		
		// 暖房
		int heatType = gameData.heatType;
		// The grade index heatType - 24 + 1 gets a "0" pad unless heatType is 33: heatType 26
		// gives "p_heater_03", and 33 gives "p_heater_10". The same index selects the effect,
		// raised 67 in y.
		if(33 != heatType)
		{
			pfr = "mode00/plant/p_heater_0" + (heatType-24+1).ToString();
		}
		else
		{
			pfr = "mode00/plant/p_heater_" + (heatType-24+1);
		}
		wood = GameObject.Find("・保温器");
		CreateGameObject.changeTextur(wood, pfr);
		prvCreateEquipmentEffect(wood, EFF_HEATER_MAP, heatType - 24 + 1, 67.0f);
		
		// 加湿器
		int humiType = gameData.humiType;
		// Same scheme as the heater with base 4: humiType 6 gives "p_humidifier_03", and 13 gives
		// "p_humidifier_10".
		if(13 != humiType)
		{
			pfr = "mode00/plant/p_humidifier_0" + (humiType-4+1).ToString();
		}
		else
		{
			pfr = "mode00/plant/p_humidifier_" + (humiType-4+1);
		}
		wood = GameObject.Find("・加湿器");
		CreateGameObject.changeTextur(wood, pfr);
		prvCreateEquipmentEffect(wood, EFF_HUMIDIFIER_MAP, humiType - 4 + 1, 0.0f);

		// 照明
		int lightType = gameData.lightType;
		// Same scheme with base 14: lightType 15 gives "p_light_02", and 23 gives "p_light_10".
		if(23 != lightType)
		{
			pfr = "mode00/plant/p_light_0" + (lightType-14+1).ToString();
		}
		else
		{
			pfr = "mode00/plant/p_light_" + (lightType-14+1);
		}
		wood = GameObject.Find("・照明器");
		CreateGameObject.changeTextur(wood, pfr);
		prvCreateEquipmentEffect(wood, EFF_LIGHT_MAP, lightType - 14 + 1, 0.0f);
		
		///
		/// プロテインを持っている時にその画像を差し替える.
		///
		if(gameData.drugType == 35) {
			GameObject pro = GameObject.Find("・ドリンク");
			CreateGameObject.changeSizeUV(pro, 13.0f / 16.0f, 4.5f / 16.0f, 1.0f / 64.0f, 2.0f / 64.0f);
		}

		///	///
		/// 数字を作る
		///
		
		GameObject numberObj = GameObject.Find("_common_number");//移動させるだけ
		numberObj.transform.position = new Vector3 (-96,-156,-50);

		// The digits are reversed so that i = 0 is the ones digit, drawn at x 0, with higher
		// digits to the left. For 1234 the string becomes "4321", putting '4' at 0, '3' at -40,
		// '2' at -80 and '1' at -120.
		int money = gameData.money;
		char[] moneyStr = money.ToString().ToCharArray();
		System.Array.Reverse(moneyStr);				//なめこを右詰めで表示したいので逆順させる
		
		// All digits are removed before re-adding, so a shorter amount leaves no old digits
		// behind.
		PMNumberManager.getInstance().removeAll();
		
		for(int i=0; i<moneyStr.Length; i++)
		{
			PMNumberManager.getInstance().add("D_" + moneyStr[i], new Vector2(-(i * numberSpacing) * 2, 0), 0, 1);
		}
		
		const float maxDelatTime = 0.6f;
		PMNumberManager.getInstance().update(Time.deltaTime * maxDelatTime);

		AbMobManager.getInstance().showBannerView();



		/// 新種図鑑
		if(1 == gameData.gemeFlagAtIndex(4))
		{
			GetComponent<Scene_mode00_MouseClick>().rayRange = 10;
			newDictFlg = true;
			newDictEndFlg = false;
		}

		
		///
		/// チュートリアル
		///
		if(0 == gameData.gemeFlagAtIndex(1))
		{
			// チュートリアルテクスチャを作る
			startTutorialFlg = true;
		}
		
		//画像読み込み完了後にシェーダを差し替える。
		CreateGameObject.changeShader(Shader.Find("Unlit/Texture"),new string[] 
		                              {"・背景"});

		CreateGameObject.changeShader(Shader.Find("UnlitTransparent/RGBA"),new string[] 
		                              {"・ゲージ枠",
			"画像",
			"・保温器",
			"・加湿器",
			"・照明器",
			"・カビ_1:本体",
			"・カビ_1:胞子",
			"・カビ_2:本体",
			"・カビ_2:胞子",
			"・カビ_3:本体",
			"・カビ_3:胞子"});
		GetComponent<Scene_mode_base>().AdjustPositionSomeObject(GetComponent<Camera>(),nodeObjectArray);
		
		// 新種発見演出用オブジェクト
		m_EffectNSD = new EffectNewSpeciesDiscoverController();
		// The controller is updated in Start and in every LateUpdate, shown on a first harvest,
		// and destroyed in OnDestroy.
		m_EffectNSD.Initialize(GameObject.Find("・モード").transform.position.y);

		//
		// 衝突判定Ｚ値修正
		//
		{
			// Sets a fixed world z on the click targets below, skipping any that are not found:
			// wood 85, humidifier 90, heater 80 and light 90.
			GameObject objKibanebi;
			GameObject objKaetuHumidifier;
			GameObject objKaetHeater;
			GameObject objKaetuLight;
			objKibanebi = GameObject.Find("※原木");
			objKaetuHumidifier = GameObject.Find("・加湿器");
			objKaetHeater = GameObject.Find("・保温器");
			objKaetuLight = GameObject.Find("・照明器");
			if(null != objKibanebi)
			{
				Vector3 pos = objKibanebi.transform.position;
				pos.z = 85;
				objKibanebi.transform.position = pos;
			}
			if(null != objKaetuHumidifier)
			{
				Vector3 pos = objKaetuHumidifier.transform.position;
				pos.z = 90;
				objKaetuHumidifier.transform.position = pos;
			}
			if(null != objKaetHeater)
			{
				Vector3 pos = objKaetHeater.transform.position;
				pos.z = 80;
				objKaetHeater.transform.position = pos;
			}
			if(null != objKaetuLight)
			{
				Vector3 pos = objKaetuLight.transform.position;
				pos.z = 90;
				objKaetuLight.transform.position = pos;
			}
		}

		///
		/// SNS対応
		///
		m_snsManage = new SocialConnecterManager();
		// LateUpdate calls update on this manager every frame after the fade-out check.
		m_snsManage.init();

		{
			// Places the SNS button offY below ・モード, where offY is the height of the ※お店 node. For
			// example, a mode y of 400 and a shop height of 96 give y 304. The SNS node's height h
			// does not enter the position.
			GameObject objSNSButton = GameObject.Find("※ＳＮＳ");
			if(null != objSNSButton)
			{
				//SNS表示
				NodeObject sns = sceneWork.seatchNodeObject(this.nodeObjectArray, "※ＳＮＳ");
				float h = sns.rectangle[(int)RECTANGLE_ARRAY_ENUM.HEIGHT];
				//お店表示
				NodeObject shop = sceneWork.seatchNodeObject(this.nodeObjectArray, "※お店");
				float offY = shop.rectangle[(int)RECTANGLE_ARRAY_ENUM.HEIGHT];
				//
				GameObject parent = GameObject.Find("・モード");
				Vector3 parentPos = parent.transform.position;
				Vector3 pos = objSNSButton.transform.position;
				pos.y = parentPos.y - offY;
				objSNSButton.transform.position = pos;
			}
		}

		// Set only after the whole setup; OnApplicationPause clears it while paused.
		renderOnFlg = true;
		DebugUtil.debugLog("[mode00] Awake End",DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);
	}

	/// <summary>
	/// 装置のエフェクトを生成する
	/// </summary>
	/// <param name="io_Parent">親</param>
	/// <param name="i_Map">装置の辞書型マップ</param>
	/// <param name="i_Index">インデックス</param>
	/// <param name="i_OffsetPosY">Y位置オフセット</param>
	private void prvCreateEquipmentEffect(GameObject io_Parent, Dictionary<int , string> i_Map, int i_Index, float i_OffsetPosY)
	{
		// 商品マスタにエフェクトの登録がされているか
		if(false == i_Map.ContainsKey(i_Index))
		{
			return;
		}
		
		// プレファブが登録されているか
		string effectName = i_Map[i_Index];
		if(null == effectName)
		{
			return;
		}

		// エフェクトオブジェクト生成
		Object prefabObj = Resources.Load("prefabs/eff_" + effectName + "/" + effectName);
		if(null == prefabObj)
		{
			return;
		}
		
		GameObject effectobj = Object.Instantiate(prefabObj) as GameObject;
		if(null == effectobj)
		{
			return;
		}
		
		effectobj.name = effectName;
		
		// 親をセットし、位置補正
		effectobj.transform.SetParent(io_Parent.transform);
		// The effect sits at local (0, offset, -3) under its equipment. Adding it to the list lets
		// OnDestroy destroy it with the scene.
		effectobj.transform.localPosition = new Vector3(0.0f, i_OffsetPosY , -3.0f);
		
		// リストに追加
		m_AddEquipmentEffectGameObjectList.Add(effectobj);
	}
	
	
	void OnApplicationQuit(){
		DataSave ds = new DataSave ();
		// Saves on quit through a new DataSave each time.
		ds.save ();
	}
	void OnApplicationPause(bool pause){
		// On pause the game is saved. On resume one frame update runs at once rather than waiting
		// for the next LateUpdate.
		if (pause) {
			renderOnFlg = false;
			DataSave ds = new DataSave ();
			ds.save ();
		} else {
			renderOnFlg = true;
			prvUpdateFrame ();
		}
	}

	/// <summary>
	/// シーン遷移で破棄されます.
	/// </summary>
	void OnDestroy(){
		DebugUtil.debugLog("[mode00] Destroy Begin",DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);

		// Destroys the equipment and spore effects and nulls each entry and list, then destroys
		// the NSD controller. GetSpecialEffectList returns null afterwards.
		int count = 0;
		int index = 0;
		GameObject effectGameObject = null;

		// 装置のエフェクト
		if(null != m_AddEquipmentEffectGameObjectList)
		{
			count = m_AddEquipmentEffectGameObjectList.Count;
			for(index = 0;index < count; index++)
			{
				effectGameObject = m_AddEquipmentEffectGameObjectList[index] as GameObject;
				if(null != effectGameObject)
				{
					Destroy(effectGameObject);
				}
				m_AddEquipmentEffectGameObjectList[index] = null;
			}
			
			m_AddEquipmentEffectGameObjectList = null;
		}
		
		
		// スペシャルエフェクト
		if(null != m_SpecialEffectList)
		{
			count = m_SpecialEffectList.Count;
			for(index = 0;index < count; index++)
			{
				effectGameObject = m_SpecialEffectList[index] as GameObject;
				if(null != effectGameObject)
				{
					Destroy(effectGameObject);
				}
				m_SpecialEffectList[index] = null;
			}
			
			m_SpecialEffectList = null;
		}
		
		// 新種カードのエフェクト
		if(null != m_EffectNSD)
		{
			m_EffectNSD.Destroy();
			m_EffectNSD = null;
		}
		
		
		DebugUtil.debugLog("[mode00] Destroy End",DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);
	}

	/// <summary>
	/// analyze用に外だしします
	/// </summary>
	void Start()
	{
		DebugUtil.debugLog("[mode00] Start Begin",DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);
		// Only slots that Awake flagged restart are handled, from last to first, and the flag is
		// cleared. Mode 0 restarts growth if the grow motion has not moved. Mode 1 goes straight
		// to idle, gets clicks and full opacity, and joins the draw list.
		nmentCTR = 0;
		namekoItems = gameData.namekoItems;
		for(int cnt = namekoItems.Count-1; cnt > -1; cnt--)
		{
			namekoObject = namekoItems[cnt] as GameDataNameko;
			if(namekoObject.restart){
				namekoObject.restart = false;
				if(namekoObject.mode == 0 )
				{
					namekoObject.bindGameObject();
					MotionValue motionValue = namekoObject.getMotionValueWithName("生える");
					if(!motionValue.movedFlg){
						namekoObject.bindGameObject();
						namekoObject.namekoGrow();
						namekoObject.cgid = 0;
						namekoObject.self.transform.localScale = new Vector3 (0, 0, 1);
						//エフェクト指定用物体が作られた後の場合、エフェクト付け加える
						if(namekoObject.effect == 1)
						{
							// The effect list is indexed by the slot's own index field, not by
							// cnt.
							GameObject e = m_SpecialEffectList[namekoObject.index] as GameObject;
							if(!e.activeSelf)
							{
								e.SetActive(true);
							}
						}
					}
				}else if(namekoObject.mode == 1 )
				{
					if(namekoObject.effect == 1)
					{
						GameObject e = m_SpecialEffectList[namekoObject.index] as GameObject;
						if(!e.activeSelf)
						{
							e.SetActive(true);
						}
					}
					namekoObject.bindGameObject();
					MotionValue itemIdol = namekoObject.getMotionValueWithName("アイドル");
					namekoObject.namekoIdol();
					// The starting frame of the idle motion is drawn from its min..max range.
					itemIdol.framePosition = MathUtil.generateRandumInt((int)itemIdol.minPositon,(int)itemIdol.maxPositon);//なめこを生やすので0フレームは無い
					GetComponent<Scene_mode00_MouseClick>().namekoClickOn(cnt);
					namekoObject.self.GetComponent<Renderer>().material.color = new Color(1.0f,1.0f,1.0f,1.0f);
					// Entries added here are plain grow entries. The first prvUpdateFrame at zero
					// fade rebuilds the list from scratch.
					nmENTRY[nmentCTR++] = cnt;
				}
			}

		}

		m_EffectNSD.Update();

		///
		/// 最初はカビ達を非表示にする。
		///
		for(int index=0; index<3; index++)
		{
			NodeObject moldNodeObject = sceneWork.seatchNodeObject(this.nodeObjectArray,moldname[index]);
			moldAlphaLink(moldNodeObject,true,0);
		}
		DebugUtil.debugLog("[mode00] Start End",DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);
	}

	/// <summary>
	/// 遅ければ遅いほうがいいからLateUpdateにしている
	/// </summary>
	void LateUpdate()
	{
		// Runs in order: fade polling, then an early return during fade-out, the new-species
		// dialog, SNS, the new-species button, the tutorial, prvUpdateFrame and finally the mold
		// dialog.
		DebugUtil.debugLog("[mode00] LateUpdate",DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE);
		if(3 == GetComponent<Scene_mode_base>().seqFadeIn(false)){
			GetComponent<Scene_mode00_MouseClick>().mouseClickOn = true;
		}

		if(3 == GetComponent<Scene_mode_base>().seqFadeOut(false)){
			GetComponent<Scene_mode00_MouseClick>().nextFlg = true;
		}
		// While fade-out runs, nothing below runs, not even prvUpdateFrame.
		if(GetComponent<Scene_mode_base>().IsExecFadeOut())
		{
			return;
		}
		// 新種図鑑ダイアログ
		if(newDictFlg && GetComponent<Scene_mode00_MouseClick>().mouseClickOn)
		{
			GetComponent<Scene_mode00_MouseClick>().startNewDictDialog();
			newDictFlg = false;
		}

		// Stays true unless SNS is waiting; when false it blocks the new-species button this
		// frame.
		bool temp_doClick = true;

		///
		///	ＳＮＳアラート表示中はクリック無効
		///
		m_snsManage.update();
		
		// The fade counts as finished when its alpha is within 0.001 of 0.
		if( MathUtil.safeEquals( GetComponent<Scene_mode_base>().getFadeAlpha() , 0 , 0.001f) )
		{
			bool checkSNSCondition = 
				(newDictEndFlg && //新種図鑑表示終了
				 !GetComponent<Scene_mode_base>().dialogEventFlg &&	//ダイアログ表示中じゃない
				 !GetComponent<Scene_mode00_MouseClick>().feedDialogFlg && //えさダイアログ処理中じゃない
				 !GetComponent<seqToTutorial>().tutorial_active()
				 );

			if(checkSNSCondition)
			{
				if(m_snsManage.isHit()){
					// The keys always end in "And", giving "mode00.SNS_And" and
					// "mode00.SNS_URL_And".
					string sendMessage = "mode00.SNS_";
					string sendURL = "mode00.SNS_URL_";
					{
						sendMessage += "And";
						sendURL += "And";
					}
					string message = TextUtil.getTargetString(sendMessage);
					string url = TextUtil.getTargetString(sendURL);
					m_snsManage.startShare(message,url);
				}
				
				// While SNS waits, all clicks are off; at END they come back on.
				if(m_snsManage.getState() == SocialConnecterManager.SNS_STATE.WAITE){
					GetComponent<Scene_mode00_MouseClick>().allClickOff();
					temp_doClick = false;
				}else if(m_snsManage.getState() == SocialConnecterManager.SNS_STATE.END){
					GetComponent<Scene_mode00_MouseClick>().allClickOn();
					temp_doClick = true;
				}
			}
		}

		m_EffectNSD.Update();
		// The new-species button works only at zero fade, with no dialogs open, SNS not waiting
		// and newDictEndFlg true. A hit switches to mode 2 and returns, skipping the tutorial,
		// prvUpdateFrame and the mold dialog this frame.
		if( MathUtil.safeEquals( GetComponent<Scene_mode_base>().getFadeAlpha() , 0 , 0.001f) &&
		    newDictEndFlg && 
		    !GetComponent<Scene_mode_base>().dialogEventFlg &&	//ダイアログ表示中じゃない
		    !GetComponent<Scene_mode00_MouseClick>().feedDialogFlg && //えさダイアログ処理中じゃない
			temp_doClick &&	//SNSダイアログで消えているか
			m_EffectNSD.IsHitButton()
			)
		{
			m_EffectNSD.ShowSelectButton();
			GameData.getInstance().isClickNewSpeciesDiscoverButton = true;
			GetComponent<Scene_mode00_MouseClick>().modeChange(2);
			return;
		}

		if(startTutorialFlg && GetComponent<Scene_mode00_MouseClick>().mouseClickOn && newDictEndFlg)
		{
			GetComponent<Scene_mode00_MouseClick>().startTutorial();

			startTutorialFlg = false;
		}

		prvUpdateFrame();

		// Shown once: setting both moldDialgFlg and game flag 5 stops this from firing again.
		if(
			( MathUtil.safeEquals( GetComponent<Scene_mode_base>().getFadeAlpha() , 0 , 0.001f) ) &&
			( gameData.moldStep != 0 ) &&
			newDictEndFlg && 
			!GetComponent<Scene_mode_base>().dialogEventFlg &&	//ダイアログ表示中じゃない
			!GetComponent<Scene_mode00_MouseClick>().feedDialogFlg && //えさダイアログ処理中じゃない
			!gameData.moldDialgFlg &&	//フラグがまだたっていない
			gameData.gemeFlagAtIndex(5) == 0
			)
		{
			GetComponent<Scene_mode00_MouseClick>().startMoldDialog();
			gameData.moldDialgFlg = true;

			//表示フラグを立てる
			gameData.setGameFlagAtIndex(5,1);
		}
	}
	/// <summary>
	/// なめいプロジェクトより
	/// </summary>
	void prvDrawNameko() {
		//////////////////////////////////////////////////////////////
		// なめこメッシュの更新データを作る
		//////////////////////////////////////////////////////////////
		List<NamekoMeshManager.UpdateParam> upList1 = new List<NamekoMeshManager.UpdateParam>();
		// Builds exactly 27 params for each mesh. A draw-list position i below nmentCTR takes its
		// slot from the low 8 bits. Bit 0x100 sends it to the HARVEST list via type_free, and its
		// absence sends it to the GROW list via type_plant. For example, nmENTRY[i] = 258 is slot
		// 2 in the HARVEST list.
		List<NamekoMeshManager.UpdateParam> upList2 = new List<NamekoMeshManager.UpdateParam>();

		NamekoMeshManager.UpdateParam p1;
		NamekoMeshManager.UpdateParam p2;
		const int MAX_NAMEKO_VERTEX_NUM = 27;
		for(int i = 0; i < MAX_NAMEKO_VERTEX_NUM; i++) {
			p1 = null;
			p2 = null;
			
			if(i < nmentCTR) {
				bool mode = true;
				int entry = nmENTRY[i] & 0xff;
				namekoObject = namekoItems[entry] as GameDataNameko;
				NamekoMeshManager.MeshData data;
				if((nmENTRY[i] & 0x100) == 0) {
					data = namekoObject.type_plant(namekoObject.cgnum);
					mode = true;
				}
				else {
					data = namekoObject.type_free(namekoObject.cgnum);
					mode = false;
				}
				Vector3 v = namekoObject.self.transform.position;
				Vector3 scale = namekoObject.self.transform.localScale;
				NamekoMeshManager.UpdateParam p = new NamekoMeshManager.UpdateParam();
				// The handle follows draw position i, not the slot index.
				p.handle = NamekoGrowMeshID[i];
				p.beginU = data.beginU;
				p.endU = data.endU;
				p.beginV = data.beginV;
				p.endV = data.endV;
				// Centre, width and height from the mesh data are doubled; position and scale come
				// from the slot's transform, and depth from sort.
				p.centerX = data.centerX * 2;
				p.centerY = data.centerY * 2;
				p.posX = v.x;
				p.posY = v.y;
				p.posZ = namekoObject.sort;
				p.sclX = scale.x;
				p.sclY = scale.y;
				p.width = data.width * 2;
				p.height = data.height * 2;
				// Alpha comes from the slot's material, so Start's opaque colour and any later
				// changes reach the mesh.
				p.alpha = namekoObject.self.GetComponent<Renderer>().material.color.a;
				
				if(mode == true) {
					p1 = p;
				}
				else {
					p2 = p;
				}
			}
			// Any unused or other-list entry becomes a hidden placeholder with scale 0 and alpha 0
			// at (300, 300), which keeps both lists at 27 entries.
			if(p1 == null) {
				p1 = new NamekoMeshManager.UpdateParam();
				p1.handle = NamekoGrowMeshID[i];
				p1.beginU = 0;
				p1.endU = 0.1f;
				p1.beginV = 0;
				p1.endV = 0.1f;
				p1.centerX = 0.1f;
				p1.centerY = 0.1f;
				p1.posX = 300;
				p1.posY = 300;
				p1.posZ = 0;
				p1.sclX = 0;
				p1.sclY = 0;
				p1.width = 1;
				p1.height = 1;
				p1.alpha = 0;
			}
			if(p2 == null) {
				p2 = new NamekoMeshManager.UpdateParam();
				p2.handle = NamekoGrowMeshID[i];
				p2.beginU = 0;
				p2.endU = 0.1f;
				p2.beginV = 0;
				p2.endV = 0.1f;
				p2.centerX = 0.1f;
				p2.centerY = 0.1f;
				p2.posX = 300;
				p2.posY = 300;
				p2.posZ = 0;
				p2.sclX = 0;
				p2.sclY = 0;
				p2.width = 1;
				p2.height = 1;
				p2.alpha = 0;
			}
			upList1.Add(p1);
			upList2.Add(p2);
		}
		NamekoMeshManager.getInstance(NamekoMeshManager.TYPE_ENUM.GROW).update(upList1);
		NamekoMeshManager.getInstance(NamekoMeshManager.TYPE_ENUM.HARVEST).update(upList2);
		//////////////////////////////////////////////////////////////
	}

	/// <summary>
	/// なめいプロジェクトより
	/// </summary>
	void prvDrawMold(){
		// Redraws each mold from moldItemAtIndex: a value above 0 shows it with that alpha, and 0
		// or less turns the renderer off.
		for(int i=0; i<3; i++) {
			float arri = gameData.moldItemAtIndex(i);
			//カビ画像を表示させる。
			NodeObject nodeObj = null;
			nodeObj = sceneWork.seatchNodeObject(this.nodeObjectArray,moldname[i]);
			if(arri > 0) {
				nodeObj.self.GetComponent<Renderer>().enabled = true;
				moldAlphaLink(nodeObj,true,arri);
			} else {
				nodeObj.self.GetComponent<Renderer>().enabled = false;
			}
		}
	}

	/// <summary>
	/// ＤＢを有効化したいがために追加しました
	/// </summary>
	/// <param name="index">Index.</param>
	private void prvSetNamekoItemIntoGameObject(int index)
	{
		//nodeObjectArrayと連結させる
		GameDataNameko tempgdn = (GameDataNameko)namekoItems[index];
		// Links the slot to the scene's node list so it can find its nodes by name.
		tempgdn.nodeObjectArray = nodeObjectArray;
	}

	/// <summary>
	/// カビの透明度を設定する
	/// </summary>
	private void moldAlphaLink(NodeObject nodeObj,bool visibleFlg,float moldFloat){
		// Keeps the material's RGB. visibleFlg true uses moldFloat as alpha, false forces 0, so
		// Start's call with true and 0 also hides the mold.
		if(visibleFlg){
			Color color = new Color(nodeObj.self.GetComponent<Renderer>().material.color.r,
			                        nodeObj.self.GetComponent<Renderer>().material.color.g,
			                        nodeObj.self.GetComponent<Renderer>().material.color.b,
			                        moldFloat);
			nodeObj.self.GetComponent<Renderer>().material.color = color;
		} else {
			Color color = new Color(nodeObj.self.GetComponent<Renderer>().material.color.r,
			                        nodeObj.self.GetComponent<Renderer>().material.color.g,
			                        nodeObj.self.GetComponent<Renderer>().material.color.b,
			                        0.0f);
			nodeObj.self.GetComponent<Renderer>().material.color = color;
		}
	}

	private void prvUpdateFrame()
	{
		// Slot state, the draw list, mold growth and the wood texture advance only at zero fade.
		// Drawing, the gauge, the item icons and the money below run on every call.
		if(MathUtil.safeEquals(GetComponent<Scene_mode_base>().getFadeAlpha() , 0 , 0.001f))
		{
			///
			/// なめこデータの更新
			/// 
			gameData.secUpDate(m_SpecialEffectList);

			
			namekoItems = gameData.namekoItems;
			////////////////////////////////////////////////////////////////
			/// なめこの判定
			/// なめこの状態
			/// 0：生え始め
			/// 1：生え切った状態
			/// 2：収穫中
			/// 3以上：描画しない
			////////////////////////////////////////////////////////////////
			nmentCTR = 0;
			// Slots of type 0 or mode 3 and above are not drawn; every other slot runs its mode
			// step below.
			for(int cnt = namekoItems.Count-1; cnt > -1; cnt--){
				namekoObject = namekoItems[cnt] as GameDataNameko;
				//なめこかつ生きていればデータを更新する
				if(namekoObject.type == 0 || namekoObject.mode >= 3){
					namekoObject.draw = false;
				}else{
					namekoObject.draw = true;
					switch(namekoObject.mode){
					case 0://生え始めだったら待機状態に移行する
						bool e_ck = true;
						MotionValue motionValue = namekoObject.getMotionValueWithName("生える");
						// While the grow motion has not moved, growth is restarted with the grow
						// sprite, and the spore effect is turned on for effect 1.
						if(!motionValue.movedFlg){
							namekoObject.bindGameObject();
							namekoObject.namekoGrow();
							namekoObject.cgid = 0;
							//エフェクト指定物に生えているなめこがくっついた場合、エフェクト付け加える
							if(e_ck && namekoObject.effect == 1)
							{
								GameObject e = m_SpecialEffectList[namekoObject.index] as GameObject;
								if(!e.activeSelf)
								{
									e.SetActive(true);
								}
							}
						}
						// When growth reaches its last frame, the grow motion is swapped for idle,
						// the mode becomes 1 and the slot becomes clickable.
						if(motionValue.framePosition >= motionValue.maxPositon ){
							//生え始めから生えてから生え切るまでのモーションを
							//削除し、Idleモーションに変更する
							if(!e_ck && namekoObject.effect == 1)
							{
								GameObject e = m_SpecialEffectList[namekoObject.index] as GameObject;
								if(!e.activeSelf)
								{
									e.SetActive(true);
								}
							}
							namekoObject.removeGrowMotion();
							motionValue = namekoObject.getMotionValueWithName("アイドル");
							namekoObject.namekoIdol();
							namekoObject.mode = 1;
							GetComponent<Scene_mode00_MouseClick>().namekoClickOn(cnt);
						}
						break;
					case 1:
						break;
					case 2://モードが２だったら財産を増やして,収穫を終える
						MotionValue handcrop = namekoObject.getMotionValueWithName("収穫");
						// After frame 25 of the harvest, the slot switches to the harvest sprite
						// (cgid 1), moving it into the +256 entries. At frame 70 and later, sound
						// 5 plays once, because soundFlg is then cleared.
						if(handcrop.framePosition > 25){
							namekoObject.cgid = 1;
						}
						if(70 <= handcrop.framePosition && namekoObject.soundFlg) {
							SoundUtil.soundPlayOnShotNamekoSE(5);
							namekoObject.soundFlg = false;
						}

						// At the end of the harvest, money is added from the type and effect. A
						// type harvested for the first time gets its born flag, shows the
						// new-species effect and is recorded for the dictionary. The crop count
						// then rises and the slot dies.
						if(handcrop.framePosition >= handcrop.maxPositon)
						{
							namekoObject.removeNamekoHarvest();
							int type = namekoObject.type;

							gameData.setMoney(gameData.money + GameDataNameko.priceWithType(type,namekoObject.effect));
							//なめこ新規栽培回収
							if(gameData.bornFlagAtIndex(type) == 0){
								gameData.setBornFlagAtIndex(type,1);

								//新種発見表示
								m_EffectNSD.Show();

								//新種図鑑に通知
								gameData.newSpeciesDiscoverIndex = (uint)type;
							}

							//栽培回数加算
							gameData.incCropFlagAtIndex(type);

							//なめこの状態を４にする人生の終了
							namekoObject.dead(m_SpecialEffectList);
						}

						break;
					}
				}
				// The reverse pass adds cgid 0 slots and the forward pass adds cgid 1 slots as cnt
				// + 256, so grow entries always come first. For slots 0..2 with slot 1 on cgid 1,
				// the list is [2, 0, 257] and nmentCTR is 3.
				if(namekoObject.draw)
				if(namekoObject.cgid == 0) {
					nmENTRY[nmentCTR++] = cnt;
				}
			}
			for(int cnt = 0; cnt < namekoItems.Count; cnt++){
				namekoObject = namekoItems[cnt] as GameDataNameko;
				if(namekoObject.draw)
				if(namekoObject.cgid == 1) {
					nmENTRY[nmentCTR++] = cnt + 256;
				}
			}
			///////////////カビ用
			for(int index=0; index<3; index++)
			{
				// A visible mold's stored value rises by 0.01 per update while the pre-increment
				// value is used as alpha, so 0.5 is drawn now and 0.51 next time. The first time
				// it appears, with no BoxCollider yet, it gets click handling and its cloned idle
				// motion.
				float arri = gameData.moldItemAtIndex(index);//alpa値として利用
				string nodefname = string.Empty;
				NodeObject nmNode = null;
				nmNode = sceneWork.seatchNodeObject(this.nodeObjectArray,moldname[index]);
				nodefname = moldname[index];
				
				if (arri > 0) {
					gameData.setMoldItemIndex(index, arri + 0.01f);
					nmNode.visible = true;
					nmNode.self.GetComponent<Renderer>().enabled = true;
					moldAlphaLink(nmNode,true,arri);
					if(nmNode.self.GetComponent<BoxCollider>() == null)
					{
						GetComponent<Scene_mode00_MouseClick>().moldClickOn(index);
						MotionModel mtModel = moldMotionModel[index];
						sceneWork.setMotionGameObjectWithNewBindName(mtModel,nodeObjectArray,nodefname);
					}
				} else {
					// A mold at 0 or below is hidden and loses its click handling if it had a
					// collider.
					nmNode.visible = false;
					nmNode.self.GetComponent<Renderer>().enabled = false;
					moldAlphaLink(nmNode,false,arri);
					if(nmNode.self.GetComponent<BoxCollider>() != null)
					{
						GetComponent<Scene_mode00_MouseClick>().moldClickOff(index);
					}
				}
			}
			// 原木の見た目更新
			if(gameData.moldStep != moldStep)
			{
				// The wood is rebuilt only when the mold step changes, reusing the old node's
				// rectangle and size. The node's self is then replaced by the new object.
				moldStep = gameData.moldStep;
				
				int nmlTYPE = gameData.woodType;
				string nm_textureSUFFIX = string.Empty;

				if(moldStep > 0) {
					nm_textureSUFFIX = "b";
				} else {
					nm_textureSUFFIX = "a";
				}


				string wood_pfr = "mode00/plant/p_wood_0" + (1 + nmlTYPE) + nm_textureSUFFIX;
				
				NodeObject woodNodeObject = sceneWork.seatchNodeObject(this.nodeObjectArray , "画像");
				float[] woodRect = woodNodeObject.rectangle;
				float[] woodSize = woodNodeObject.size;
				GameObject wood = CreateGameObject.createTexturAgain(woodNodeObject.self,wood_pfr,true,
				                                                     woodRect[(int)RECTANGLE_ARRAY_ENUM.WIDTH],woodRect[(int)RECTANGLE_ARRAY_ENUM.HEIGHT],0,
				                                                     woodRect[(int)RECTANGLE_ARRAY_ENUM.X],woodRect[(int)RECTANGLE_ARRAY_ENUM.Y],
				                                                     woodSize[0],woodSize[1],woodSize[2],woodSize[3]);
				woodNodeObject.self = wood;
			}

		}
		////////////////////////////////////////////////////////////////
		/// なめこの描画
		////////////////////////////////////////////////////////////////
		prvDrawNameko();

		////////////////////////////////////////////////////////////////
		/// カビのスプライトを重ねて表示させる。
		////////////////////////////////////////////////////////////////
		prvDrawMold();


		///
		/// ゲージに変化を与える
		///
		System.TimeSpan elapsedTime = gameData.goneDate - gameData.feedDate;
		double allSecond = elapsedTime.TotalSeconds;
		elapsedTime = gameData.goneDate - gameData.thisDate;
		double nowSecond = elapsedTime.TotalSeconds;
		int nowTime = (int)(nowSecond * 156 / allSecond);
		GetComponent<GoGauge>().nowValue = nowTime;

		if( nowTime <= 0 )
		{
			GetComponent<Scene_mode00_MouseClick>().resetFeedButton();
		}

		///
		/// ドリンクと生命維持装置の表示切替
		///
		NodeObject protei = ArrayUtil.getNodeObject(this.nodeObjectArray, "・ドリンク");
		// The drink and life-support sprites are shown only while drugTime or keepTime is above
		// zero.
		if(gameData.drugTime > 0.0d) {
			protei.self.GetComponent<Renderer>().enabled = true;
		} else {
			protei.self.GetComponent<Renderer>().enabled = false;
		}
		
		NodeObject life = ArrayUtil.getNodeObject(this.nodeObjectArray, "・生命維持装置");
		if(gameData.keepTime > 0.0d) {
			life.self.GetComponent<Renderer>().enabled = true;
		} else {
			life.self.GetComponent<Renderer>().enabled = false;
		}

		// The money is redrawn on every call with the same right-aligned layout as Awake; the last
		// add argument is 0.9f here instead of 1.
		int money = gameData.money;
		char[] moneyStr = money.ToString().ToCharArray();
		System.Array.Reverse(moneyStr);				//なめこを右詰めで表示したいので逆順させる
		
		PMNumberManager.getInstance().removeAll();
		
		for(int i=0; i<moneyStr.Length; i++)
		{
			PMNumberManager.getInstance().add("D_" + moneyStr[i], new Vector2(-(i * numberSpacing) * 2, 0), 0, 0.9f);
		}
		
		const float maxDelatTime = 0.6f;
		PMNumberManager.getInstance().update(Time.deltaTime * maxDelatTime);
	}

	public void iosCallbackSnsEnd(string tmp)
	{
		// The string argument is ignored; the end notice is passed on to the SNS manager.
		m_snsManage.iosCallbackSnsEnd();
	}
}

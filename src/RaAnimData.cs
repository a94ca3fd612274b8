/*
 * Loads animation data from JSON text into sequences keyed by name, each holding a list of layers,
 * and each layer a map from frame number to a mesh or event entry. initializeFromJson clears
 * earlier data, copies the string list under "si", then walks the keys of "ci" that also appear in
 * "ai". It also records the largest layer count of any sequence, which getNeedLayer returns and
 * the mesh manager uses to reserve sprite slots. The getters return the stored objects themselves,
 * and they return null before a load.
 */
using System.Collections;
using System.Collections.Generic;
using System;

public class RaAnimData {
	// ローカルデータ
	// ローカル変数
	string[] m_SystmInfo;			// システム予約情報エリア
	Dictionary<string, AnimSeq> m_Data;         // アニメーション情報
    /// <summary>
    /// Largest layer count of any sequence; it stays 0 until a load completes.
    /// </summary>
    int m_NeedLayerNum;

    //==============================================================
    /*!
	 * @brief	コンストラクタ
	*/
	public RaAnimData(){
	}
	
	//==============================================================
	/*!
	 * @brief デストラクタ
	*/
	~RaAnimData(){
	}

	//==============================================================
	/*!
	 * @brief json文字列からデータ生成をする
	*/
	public void initializeFromJson(string i_JsonText, float i_ScreenRate){
		// Because data is cleared first, a parse that throws leaves only what was built before the
		// exception, and m_NeedLayerNum stays 0 because it is assigned only at the end.
		destroy();
		Hashtable jsonHL = (Hashtable)RaJsonUtil.decode(i_JsonText, true);
		Hashtable header = (Hashtable)jsonHL["h"];
		ArrayList systmInfoAL = (ArrayList)jsonHL["si"];
		Hashtable animInfo = (Hashtable)jsonHL["ai"];
		Hashtable cellsInfo = (Hashtable)jsonHL["ci"];

        int needLayerNum = 0;
		// The foreach casts each element to string, so a non-string entry throws
		// InvalidCastException; without "si" the info stays null.
		if( null != systmInfoAL ) {
			int sLoop = 0;
			m_SystmInfo = new string[systmInfoAL.Count];
			foreach (string str in systmInfoAL) {
				// ステータス情報のメモリを準備
				m_SystmInfo[sLoop] = str;
				sLoop++;
			}
		}

		m_Data = new Dictionary<string, AnimSeq>();
		// A key with no entry in "ai" or a null cell list is skipped, while a missing "ci" or "ai"
		// table throws.
		foreach( string aKey in cellsInfo.Keys ) {
			Hashtable aAnimInfo = (Hashtable)animInfo[aKey];
			ArrayList aCellsInfoAL = (ArrayList)cellsInfo[aKey];
			if( null == aAnimInfo || null == aCellsInfoAL ) {
				continue;
			}
			
			AnimSeq aSeq = new AnimSeq();
            int aLayerInd = 0;
            // 一番レイヤー数が多いセルの数を保存
            if (aCellsInfoAL.Count > needLayerNum) {
                needLayerNum = aCellsInfoAL.Count;
            }
			aSeq.animKey = aKey;
			// The decoder's numbers are unboxed as float first, because unboxing must match the
			// boxed type; the header rate is inverted, so 30 gives about 0.0333.
			aSeq.fms = 1.0f / (float)header["fr"];
			aSeq.frameMax = (int)(float)aAnimInfo["f"];
			// One dictionary per layer, in the order the layers appear in the list.
			aSeq.frameList = new Dictionary<int, FrameParamBase>[aCellsInfoAL.Count];
			foreach( Hashtable aDrawinfo in aCellsInfoAL ) {
				Dictionary<int, FrameParamBase> aFrameInfo = new Dictionary<int, FrameParamBase>();
				foreach( string frame in aDrawinfo.Keys ) {
					ArrayList paramInfo = (ArrayList)aDrawinfo[frame];
					FrameParamBase paramData = null;
					// The first list element picks the entry kind; any other kind throws and stops
					// the load.
					string type = (string)paramInfo[0];
					switch( type ) {
						case "M":
						{
							paramData = new FrameParamMesh();
							FrameParamMesh paramMesh = (FrameParamMesh)paramData;
							paramMesh.isEnable = ( (int)(float)paramInfo[1] == 0 ) ? false : true;
							if( paramMesh.isEnable ) {
								// Corners are scaled by i_ScreenRate but UVs are not: with a rate
								// of 2, a stored 10 becomes 20. A disabled entry keeps its default
								// corners, UVs and zero alpha.
								paramMesh.vertexLT = new UnityEngine.Vector2( (float)paramInfo[2] * i_ScreenRate, (float)paramInfo[3] * i_ScreenRate );
								paramMesh.vertexRT = new UnityEngine.Vector2( (float)paramInfo[4] * i_ScreenRate, (float)paramInfo[5] * i_ScreenRate );
								paramMesh.vertexLB = new UnityEngine.Vector2( (float)paramInfo[6] * i_ScreenRate, (float)paramInfo[7] * i_ScreenRate );
								paramMesh.vertexRB = new UnityEngine.Vector2( (float)paramInfo[8] * i_ScreenRate, (float)paramInfo[9] * i_ScreenRate );
								paramMesh.beginU = (float)paramInfo[10];
								paramMesh.endU = (float)paramInfo[11];
								paramMesh.beginV = (float)paramInfo[12];
								paramMesh.endV = (float)paramInfo[13];
								// Alpha is stored as a percentage, so 50 becomes 0.5.
								paramMesh.alpha = (float)paramInfo[14] / 100.0f;
							}
							break;
						}
						case "E":
						{
							paramData = new FrameParamEvent();
							FrameParamEvent paramEvent = (FrameParamEvent)paramData;
							paramEvent.eventID = (string)paramInfo[1];
							// Event positions are not scaled by i_ScreenRate, unlike mesh corners.
							paramEvent.pos = new UnityEngine.Vector2( (float)paramInfo[2], (float)paramInfo[3] );
							break;
						}
						default:
							throw new Exception("RaAnimData::initializeFromJson() データタイプが不正 "+type);
					}
					if( null != paramData ) {
						// A non-numeric frame key throws FormatException, and keys such as "1" and
						// "01" parse to the same number, so Add throws.
						aFrameInfo.Add(int.Parse(frame), paramData);
					}
				}
				aSeq.frameList[aLayerInd] = aFrameInfo;
				aLayerInd++;
			}
			m_Data.Add( aKey, aSeq );
		}

		m_NeedLayerNum = needLayerNum;
	}
	
	//==============================================================
	/*!
	 * @brief	メモリ解放
	*/
	public void destroy(){
		if( null != m_Data ) {
			m_Data.Clear();
			m_Data = null;
		}
		m_SystmInfo = null;
        m_NeedLayerNum = 0;
    }
	
	//==============================================================
	/*!
	 * @brief データ取得
	*/
	public string[] getSystemInfo() {
		return m_SystmInfo;
	}

	//==============================================================
	/*!
	 * @brief データ取得
	*/
	public Dictionary<string, AnimSeq> getData() {
		return m_Data;
	}
	
	//==============================================================
	/*!
	 * @brief アニメシーケンスデータ取得
	*/
	public AnimSeq getSeqData( string i_AnimKey ) {
		AnimSeq ret = null;
		// m_Data is null before initializeFromJson, so this call throws then; a key that is not
		// found returns null.
		if( m_Data.TryGetValue(i_AnimKey, out ret) ) {
		}
		return ret;
	}


	//==============================================================
	/*!
	 * @brief 最高レイヤー数を取得
	*/
    public int getNeedLayer() {
        return m_NeedLayerNum;
    }

    // === フレームデータ関連
	//==============================================================
	/*!
	 * @brief フレームデータベースクラス
	*/
	public class FrameParamBase {
		public enum TYPE {
			T_MESH,
			T_EVENT
		}
		/// <summary>
		/// Each subclass constructor sets this, so callers can test the kind before casting.
		/// </summary>
		public readonly TYPE classType;

		//==============================================================
		/*!
		 * @brief	小分けcellの頂点情報構造体
		*/
		public FrameParamBase( TYPE i_Type ) {
			classType = i_Type;
		}
	}

	//==============================================================
	/*!
	 * @brief	cellの描画情報構造体
	*/
	public class FrameParamMesh : FrameParamBase {
		//==============================================================
		/*!
		 * @brief	データの格納
		*/
		public FrameParamMesh() :
			base( TYPE.T_MESH ) {
		}
		public bool isEnable{
			get;
			set;
		}
		public UnityEngine.Vector2 vertexLT {
			get;
			set;
		}
		public UnityEngine.Vector2 vertexRT {
			get;
			set;
		}
		public UnityEngine.Vector2 vertexLB {
			get;
			set;
		}
		public UnityEngine.Vector2 vertexRB {
			get;
			set;
		}
		public float beginU {
			get;
			set;
		}
		public float endU {
			get;
			set;
		}
		public float beginV {
			get;
			set;
		}
		public float endV {
			get;
			set;
		}
		public float alpha {
			get;
			set;
		}
	}

	public class FrameParamEvent : FrameParamBase {
		//==============================================================
		/*!
		 * @brief	データの格納
		*/
		public FrameParamEvent() :
			base( TYPE.T_EVENT ) {
		}
		public string eventID {
			get;
			set;
		}
		public UnityEngine.Vector2 pos {
			get;
			set;
		}
	}


	public class AnimSeq {
		public AnimSeq() {
		}
		public string animKey {
			get;
			set;
		}
		public float fms {
			get;
			set;
		}
		public int frameMax {
			get;
			set;
		}
		/// <summary>
		/// Indexed by layer; each dictionary holds only the frames listed in the JSON, so other
		/// frame numbers have no entry.
		/// </summary>
		public Dictionary<int, FrameParamBase>[] frameList {
			get;
			set;
		}
	}
}

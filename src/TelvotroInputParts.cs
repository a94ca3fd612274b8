/*
 * Builds and manages a six-box entry form: three numeric ID boxes (up to 3 digits each) above
 * three alphanumeric password boxes (up to 4 characters each). It also places '.' separators
 * between the ID boxes and '-' separators between the password boxes. Initialize instantiates
 * every object from Resources prefabs and must run first, because UpdateScale,
 * CreateUidAndPassword and prvGetText index the stored objects without checking them. All boxes
 * and separators start with zero Y scale and stay flat until UpdateScale grows them from a scale
 * the caller passes in. Destroy releases everything and does nothing for objects that were never
 * created or were already released.
 */
using UnityEngine;
using UnityEngine.UI;

//-----------------------------------------------------------------------
/*! IDとパスワードの入力パーツクラス
*/
//-----------------------------------------------------------------------
public class TelvotroInputParts
{
	//==============================================
	//!@name 定数
	//---
	private const float	FIELD_WIDTH		= 128.0f;	//!< IDとパス毎の入力欄の横幅
	/// <summary>
	/// Both values become every FieldBody's sizeDelta. The width also drives separator placement in
	/// Initialize, so changing it moves the dots and hyphens too.
	/// </summary>
	private const float	FIELD_HEIGHT	= 56.0f;	//!< IDとパス毎の入力欄の縦幅

	//==============================================
	//!@name パーツ初期配置パラメーター
	//---
	private static readonly CPartsParam[] PARTS_INIT_PARAM	= new CPartsParam[]
	{
		//---------------------------------------
		new CPartsParam(
			"InputField_ID1",					//!< 名称
			-160,								//!< X位置
			 72,								//!< Y位置
			InputField.ContentType.IntegerNumber,//!< コンテンツタイプ
			3									//!< 文字制限数
		),
		//---------------------------------------
		new CPartsParam(
			"InputField_ID2",					//!< 名称
			   0,								//!< X位置
			  72,								//!< Y位置
			InputField.ContentType.IntegerNumber,//!< コンテンツタイプ
			3									//!< 文字制限数
		),
		//---------------------------------------
		new CPartsParam(
			"InputField_ID3",					//!< 名称
			 160,								//!< X位置
			  72,								//!< Y位置
			InputField.ContentType.IntegerNumber,//!< コンテンツタイプ
			3									//!< 文字制限数
		),
		//---------------------------------------
		new CPartsParam(
			"InputField_PASS1",					//!< 名称
			-160,								//!< X位置
			 -80,								//!< Y位置
			InputField.ContentType.Alphanumeric,//!< コンテンツタイプ
			4									//!< 文字制限数
		),
		//---------------------------------------
		new CPartsParam(
			"InputField_PASS2",					//!< 名称
			   0,								//!< X位置
			 -80,								//!< Y位置
			InputField.ContentType.Alphanumeric,//!< コンテンツタイプ
			4									//!< 文字制限数
		),
		//---------------------------------------
		new CPartsParam(
			"InputField_PASS3",					//!< 名称
			 160,								//!< X位置
			 -80,								//!< Y位置
			InputField.ContentType.Alphanumeric,//!< コンテンツタイプ
			4									//!< 文字制限数
		),
		//---------------------------------------------------------------
	};

	//==============================================
	//!@name パーツインデックス
	//---
	private enum ENUM_PARTS_INDEX
	{
		/// <summary>
		/// The order must match PARTS_INIT_PARAM. Each value is used directly as an index into that
		/// array and into m_goParts, and the separator code reads entries 0 to 5 by position.
		/// </summary>
		PI_ID1,			//!< ID入力欄1
		PI_ID2,			//!< ID入力欄2
		PI_ID3,			//!< ID入力欄3
		PI_PASS1,		//!< パス入力欄1
		PI_PASS2,		//!< パス入力欄2
		PI_PASS3,		//!< パス入力欄3
		/// <summary>
		/// PI_MAX is the count (6). It sizes m_goParts and bounds every loop, so a new box needs
		/// both an enum value and a PARTS_INIT_PARAM entry.
		/// </summary>
		PI_MAX
	}

	//==============================================
	//!@name メンバー
	//---

	private	GameObject		m_goParent;		//!< 親オブジェクト
	/// <summary>
	/// Box roots indexed by ENUM_PARTS_INDEX. Each root holds a child named FieldBody that carries
	/// the InputField and RectTransform. Null before Initialize and after Destroy.
	/// </summary>
	private	GameObject[]	m_goParts;
	/// <summary>
	/// Separator canvases. Unlike the boxes, these are parented to the dialog object, not to
	/// m_goParent.
	/// </summary>
	private GameObject		m_goTextDot1;
	private GameObject		m_goTextDot2;
	private GameObject		m_goTextHyphen1;
	private GameObject		m_goTextHyphen2;

	/**********************************************************/
	/* パブリック関数群												*/
	/**********************************************************/
	//-----------------------------------------------------------------------
	/*! 入力パーツ初期化関数
		@param	i_Camera				カメラ
		@param	io_DialogObject			ダイアログのオブジェクト
		
		@retval	なし
	*/
	//-----------------------------------------------------------------------
	public void Initialize( Camera i_Camera, GameObject io_DialogObject )
	{
		// Loaded once and instantiated six times. The prefab needs a Canvas on its root and a
		// FieldBody child with RectTransform and InputField, or the lookups below throw.
		GameObject	prefabTableInput	= (GameObject)Resources.Load( "prefabs/InputField/InputFieldRoot" );
		
		//==============================================
		//!	親オブジェクトの生成
		//---
		m_goParent			= new GameObject();
		// A separate root that lets the six boxes be released together. It is not attached to the
		// dialog.
		m_goParent.name		= "InputPartsSet";
		
		//==============================================
		//!	パーツの生成
		//---
		int								partsNum	= (int)ENUM_PARTS_INDEX.PI_MAX;
		int								partsIndex	= 0;
		CPartsParam						partsParam	= null;
		GameObject						tmpGameObject	= null;
		RectTransform					tmpRectTfm		= null;
		GameObject						goFieldBody		= null;
		UnityEngine.UI.InputField		tmpInputField	= null;

		//---------------------------------------------------------------
		//!	初期化
		//---
		m_goParts	= new GameObject[ partsNum ];

		//---------------------------------------------------------------
		for( partsIndex=0; partsIndex<partsNum; partsIndex++ )
		{
			//-------------------------------------------
			partsParam		= PARTS_INIT_PARAM[ partsIndex ];
			
			//-------------------------------------------------------
			//!	インプットフィールドの管理クラス実体化
			//---
			tmpGameObject						= UnityEngine.Object.Instantiate( prefabTableInput );
			tmpGameObject.transform.SetParent( m_goParent.transform );
			tmpGameObject.name					= partsParam.m_Name;
			// Each box is its own canvas and is given the caller's camera.
			tmpGameObject.GetComponent<Canvas>().worldCamera		= i_Camera;
			goFieldBody							= tmpGameObject.transform.FindChild( "FieldBody" ).gameObject;
			tmpRectTfm							= goFieldBody.GetComponent<RectTransform>();
			tmpRectTfm.sizeDelta				= new Vector2( FIELD_WIDTH, FIELD_HEIGHT );
			// IDs sit at x -160, 0 and 160 with y 72, and passwords use the same columns at y -80.
			// Centres 160 apart with 128-wide boxes leave a 32-unit gap.
			tmpRectTfm.transform.localPosition	= new Vector3( partsParam.m_PosX, partsParam.m_PosY, 0 );
			// Zero Y scale keeps the box collapsed until UpdateScale gives it a visible scale.
			tmpRectTfm.transform.localScale		= new Vector3( 1, 0, 1 );

			//-------------------------------------------------------
			//!	インプットフィールドの設定
			//---
			tmpInputField					= goFieldBody.GetComponent<UnityEngine.UI.InputField>();
			// Cleared so every new set opens empty. characterLimit and contentType then restrict
			// typing to digits for IDs and to letters and digits for passwords.
			tmpInputField.text				= string.Empty;
			tmpInputField.characterLimit	= partsParam.m_CharacterLimit;
			tmpInputField.contentType		= partsParam.m_ContentType;
			
			//-------------------------------------------------------
			//!	記録
			//---

			m_goParts[ partsIndex ]		= tmpGameObject;

			//-------------------------------------------
			//!	特殊処理：アスペクトが特殊な処理
			//---
			if( GameData.checkAspect( i_Camera.aspect ) )
			{
				// Algebraically longHeight = Screen.width * 1136 / Screen.height, so the reference
				// width is set to make the screen height correspond to 1136 units. Example:
				// 1125x2436 gives actualHeight about 1372.4, longWidth about 780.7 and longHeight
				// about 524.6.
				float	height			= Screen.height;
				float	screenWidth		= Screen.width;
				float	actualHeight	= height / 1136.0f * 640.0f;
				float	longWidth		= actualHeight * 640.0f / screenWidth;
				float	longHeight		= 640.0f / longWidth * 640.0f;

				// Only the reference X changes and Y keeps the prefab value. This is applied per
				// box, since each box has its own CanvasScaler.
				var		canvasScaler		= tmpGameObject.GetComponent<CanvasScaler>();
				Vector2	referenceResolution	= canvasScaler.referenceResolution;
				referenceResolution.x		= longHeight;
				canvasScaler.referenceResolution	= referenceResolution;
			}
		}

		//---------------------------------------------------------------
		//!	区切り文字を生成する
		//---
		GameObject	goPrefabCanvas	= Resources.Load<GameObject>( "prefabs/canvas/canvas" );
		
		//-------------------------------------------
		Vector3	orgLocalScale		= io_DialogObject.transform.localScale;
		float	width				= 0;
		float	sx					= 0;
		// The dialog is held at unit scale while the separators are parented and placed, then
		// restored from orgLocalScale at the end. SetParent keeps world transforms by default, so
		// this keeps the derived local values independent of the dialog's current scale.
		io_DialogObject.transform.localScale	= new Vector3( 1, 1, 1 );
		
		//-------------------------------------------
		//! ドット１
		m_goTextDot1	= UnityEngine.Object.Instantiate( goPrefabCanvas );
		m_goTextDot1.name	= "TextCanvas_Dot1";
		// Unit scale before parenting. It is overwritten with zero Y scale once the separator is
		// placed.
		m_goTextDot1.transform.localScale	= new Vector3( 1, 1, 1 );
		
		TextUtil.setCanvasText( m_goTextDot1, "." );
		m_goTextDot1.transform.SetParent( io_DialogObject.transform );
		// Centre of the span from box 0's left edge to box 1's right edge: sx = -160 - 64 = -224,
		// width = 0 + 64 + 224 = 288, and sx = -224 + 144 = -80, midway between the two boxes.
		sx	= PARTS_INIT_PARAM[ 0 ].m_PosX - FIELD_WIDTH / 2;
		width	= PARTS_INIT_PARAM[ 1 ].m_PosX + FIELD_WIDTH / 2 - sx;
		sx		+= width / 2;
		// X comes from the calculation, but Y 58 and Z -10 are fixed, so moving the ID row in
		// PARTS_INIT_PARAM does not move the dots.
		m_goTextDot1.transform.localPosition	= new Vector3( sx, 58, -10 );
		m_goTextDot1.transform.localScale		= new Vector3( 1, 0, 1 );

		//-------------------------------------------
		//! ドット2
		m_goTextDot2	= UnityEngine.Object.Instantiate( goPrefabCanvas );
		m_goTextDot2.name	= "TextCanvas_Dot2";
		m_goTextDot2.transform.localScale	= new Vector3( 1, 1, 1 );
		
		TextUtil.setCanvasText( m_goTextDot2, "." );
		m_goTextDot2.transform.SetParent( io_DialogObject.transform );
		// The same span calculation for boxes 1 and 2: sx = -64 and width = 288, giving x = 80.
		sx	= PARTS_INIT_PARAM[ 1 ].m_PosX - FIELD_WIDTH / 2;
		width	= PARTS_INIT_PARAM[ 2 ].m_PosX + FIELD_WIDTH / 2 - sx;
		sx		+= width / 2;
		m_goTextDot2.transform.localPosition	= new Vector3( sx, 58, -10 );
		m_goTextDot2.transform.localScale		= new Vector3( 1, 0, 1 );

		//-------------------------------------------
		//! ハイフン１
		m_goTextHyphen1	= UnityEngine.Object.Instantiate( goPrefabCanvas );
		m_goTextHyphen1.name	= "TextCanvas_Hyphen1";
		m_goTextHyphen1.transform.localScale	= new Vector3( 1, 1, 1 );
		
		TextUtil.setCanvasText( m_goTextHyphen1, "-" );
		m_goTextHyphen1.transform.SetParent( io_DialogObject.transform );
		// Password boxes share the ID columns, so this gives the same x of -80 as the first dot. Y
		// -80 matches the password row.
		sx	= PARTS_INIT_PARAM[ 3 ].m_PosX - FIELD_WIDTH / 2;
		width	= PARTS_INIT_PARAM[ 4 ].m_PosX + FIELD_WIDTH / 2 - sx;
		sx		+= width / 2;
		m_goTextHyphen1.transform.localPosition	= new Vector3( sx, -80, -10 );
		m_goTextHyphen1.transform.localScale	= new Vector3( 1, 0, 1 );

		//-------------------------------------------
		//! ハイフン２
		m_goTextHyphen2	= UnityEngine.Object.Instantiate( goPrefabCanvas );
		m_goTextHyphen2.name	= "TextCanvas_Hyphen2";
		m_goTextHyphen2.transform.localScale	= new Vector3( 1, 1, 1 );
		
		TextUtil.setCanvasText( m_goTextHyphen2, "-" );
		m_goTextHyphen2.transform.SetParent( io_DialogObject.transform );
		// Boxes 4 and 5 give x = 80, the same as the second dot.
		sx	= PARTS_INIT_PARAM[ 4 ].m_PosX - FIELD_WIDTH / 2;
		width	= PARTS_INIT_PARAM[ 5 ].m_PosX + FIELD_WIDTH / 2 - sx;
		sx		+= width / 2;
		m_goTextHyphen2.transform.localPosition	= new Vector3( sx, -80, -10 );
		m_goTextHyphen2.transform.localScale	= new Vector3( 1, 0, 1 );
		
		//-------------------------------------------
		io_DialogObject.transform.localScale	= orgLocalScale;
	}

	//-----------------------------------------------------------------------
	/*! 破棄
		@param	なし
		@retval	なし
	*/
	//-----------------------------------------------------------------------
	public void Destroy()
	{
		//==============================================
		//!	破棄
		//---
		if( m_goParts != null )
		{
			// Each slot is checked for null before release. The array is dropped after the loop,
			// so a later call skips this block.
			int			partsNum	= (int)ENUM_PARTS_INDEX.PI_MAX;
			int			partsIndex	= 0;
			
			for( partsIndex=0; partsIndex<partsNum; partsIndex++ )
			{
				if( null != m_goParts[ partsIndex ] )
				{
					// Object.Destroy takes effect at the end of the frame. Nulling the reference
					// stops this class from using the object again.
					UnityEngine.Object.Destroy( m_goParts[ partsIndex ] );
					m_goParts[ partsIndex ]		= null;
				}
			}
			m_goParts	= null;
		}
		//---
		if( null != m_goTextDot1 )
		{
			// The separators are children of the dialog, not of m_goParent, so each one is
			// released here on its own.
			UnityEngine.Object.Destroy( m_goTextDot1 );
			m_goTextDot1	= null;
		}
		//---
		if( null != m_goTextDot2 )
		{
			UnityEngine.Object.Destroy( m_goTextDot2 );
			m_goTextDot2	= null;
		}
		//---
		if( null != m_goTextHyphen1 )
		{
			UnityEngine.Object.Destroy( m_goTextHyphen1 );
			m_goTextHyphen1	= null;
		}
		//---
		if( null != m_goTextHyphen2 )
		{
			UnityEngine.Object.Destroy( m_goTextHyphen2 );
			m_goTextHyphen2	= null;
		}

		if( null != m_goParent )
		{
			// Released last, after its six children were destroyed one by one above.
			UnityEngine.Object.Destroy( m_goParent );
			m_goParent	= null;
		}
	}

	//-----------------------------------------------------------------------
	/*! 更新
		@param	なし
		@retval	なし
	*/
	//-----------------------------------------------------------------------
	public void UpdateScale( Vector3 i_Scale )
	{
		//==============================================
		//!	更新
		//---
		int			partsNum		= (int)ENUM_PARTS_INDEX.PI_MAX;
		int			partsIndex		= 0;
		GameObject	child			= null;
		GameObject	goFieldBody		= null;
		RectTransform	tmpRectTfm	= null;
		Vector3	scale				= i_Scale;

		//-------------------------------------------
		scale.x	-= 0.5f;
		// Each axis becomes (s - 0.5) * 2, floored at 0, so the lower half of the input keeps the
		// parts flat and the upper half fills 0 to 1. Examples: 0.4 gives 0, 0.75 gives 0.5 and 1
		// gives 1. There is no upper clamp, so 1.5 gives 2.
		scale.x	= 0.0f > scale.x ? 0 : scale.x * 2;
		scale.y	-= 0.5f;
		scale.y	= 0.0f > scale.y ? 0 : scale.y * 2;
		scale.z	-= 0.5f;
		scale.z	= 0.0f > scale.z ? 0 : scale.z * 2;
		
		//-------------------------------------------
		for( partsIndex=0; partsIndex<partsNum; partsIndex++ )
		{
			// Requires Initialize to have run: a null m_goParts or a missing FieldBody throws
			// here. The scale goes on FieldBody, where Initialize set the zero Y scale.
			child				= m_goParts[ partsIndex ];
			goFieldBody			= child.transform.FindChild( "FieldBody" ).gameObject;
			tmpRectTfm			= goFieldBody.GetComponent<RectTransform>();
			tmpRectTfm.transform.localScale		= scale;
		}
		
		//-------------------------------------------
		m_goTextDot1.transform.localScale		= scale;
		m_goTextDot2.transform.localScale		= scale;
		m_goTextHyphen1.transform.localScale	= scale;
		m_goTextHyphen2.transform.localScale	= scale;
	}

	//-----------------------------------------------------------------------
	/*! UIDとパスワードの生成
		@param	なし
		
		@retval	UIDとパスワードの管理クラス
	*/
	//-----------------------------------------------------------------------
	public StructTelvotroUidAndPassword CreateUidAndPassword()
	{
		//----------------------------------------------------------------------
		StructTelvotroUidAndPassword	ReturnData	= new StructTelvotroUidAndPassword();

		//-------------------------------------------
		ReturnData.id1	= prvGetText( ENUM_PARTS_INDEX.PI_ID1 );
		ReturnData.id2	= prvGetText( ENUM_PARTS_INDEX.PI_ID2 );
		ReturnData.id3	= prvGetText( ENUM_PARTS_INDEX.PI_ID3 );
		//---
		ReturnData.pass1	= prvGetText( ENUM_PARTS_INDEX.PI_PASS1 );
		ReturnData.pass2	= prvGetText( ENUM_PARTS_INDEX.PI_PASS2 );
		ReturnData.pass3	= prvGetText( ENUM_PARTS_INDEX.PI_PASS3 );

		//-------------------------------------------
		return	ReturnData;
	}

	/**********************************************************/
	/* プライベート関数群											*/
	/**********************************************************/
	//-----------------------------------------------------------------------
	/*! テキストを取得する
		@param	i_Index	インデックス
		
		@retval	入力欄のテキスト
	*/
	//-----------------------------------------------------------------------
	private string prvGetText( ENUM_PARTS_INDEX i_Index )
	{
		// FieldBody is looked up on every call, not cached. Valid only between Initialize and
		// Destroy.
		GameObject					goChild		= m_goParts[ (int)i_Index ].transform.FindChild( "FieldBody" ).gameObject;
		var							tmpIF		= goChild.GetComponent<UnityEngine.UI.InputField>();
		
		//* テキストを取得する
		return						tmpIF.text;
	}

	/// <summary>
	/// One box's name, local position, content type and character limit. The shown code sets the
	/// fields once in the constructor and only reads them afterwards.
	/// </summary>
	private class CPartsParam
	{
		public string		m_Name;
		public float		m_PosX;
		public float		m_PosY;
		public UnityEngine.UI.InputField.ContentType	m_ContentType;
		public int			m_CharacterLimit;
		
		//コンストラクタ
		public CPartsParam( string i_Name, float i_PosX, float i_PosY, UnityEngine.UI.InputField.ContentType i_ContentType, int i_CharacterLimit )
		{
			m_Name				= i_Name;
			m_PosX				= i_PosX;
			m_PosY				= i_PosY;
			m_ContentType		= i_ContentType;
			m_CharacterLimit	= i_CharacterLimit;
		}
	}

}//! class TelvotroInputParts

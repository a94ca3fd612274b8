/*
 * Holds a Unity GameObject together with its layout data (name, position, visibility, size,
 * textures) and a list of child nodes. The constructor's init sets every property to empty, null,
 * false or zero, so translation must be assigned before either position method runs, and self must
 * be assigned before addChild, addVisible or initTranslation. addChild reparents the GameObject,
 * records the parent's name, applies the local position and registers this node with the parent.
 * Changes to visible only reach the renderer when addVisible is called.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ノードオブジェクトクラス
/// <remarks>Juif用の独自クラスです。</remarks>
/// </summary>
public class NodeObject
{
	/// <summary>
	/// Stores the parent node's objectName, not a reference; removeChild compares it against a
	/// GameObject name.
	/// </summary>
	public string parent;

	/// <summary>
	/// sizeの添字(UVの左上X, 左上Y, 幅, 高さの並び)
	/// </summary>
	public enum TEXTURE_UV
	{
		RIGHT_UP = 1,
		LEFT_UP = 2,
		LEFT_BUTTOM = 3,
	}

	public NodeObject()
	{

		init ();

	}

	#region "フィールド変数"

	/// <summary>
	/// ノードオブジェクトの子ノードを取得・設定します。
	/// </summary>
	public ArrayList childNode {get; set;}

	/// <summary>
	/// ゲームオブジェクト本体を取得・設定します。
	/// </summary>
	public GameObject self {get; set;}

	/// <summary>
	/// ゲームオブジェクト表示・非表示用の文字列を取得・設定します。
	/// </summary>
	/// <remarks>Juif用です。</remarks>
	public string rootDisting {get; set;}

	public ArrayList motionData { get; set; }

	public string type { get; set; }

	public string objectName { get; set; }

	public bool visible {get; set; }

	public float rotation { get; set; } 
	
	public float[ ] translation { get;  set; }

	public float[ ] rectangle { get; set; }

	public int index  { get; set; }

	public float[ ]size { get; set; }

	public ArrayList texturePath  { get; set; }


	#endregion

	#region "メソッド"

	/// <summary>
	/// ノードオブジェクトクラスの値を初期化します。
	/// </summary>
	private void init()
	{
		childNode 	= new ArrayList(); 
		self		=   null;
		parent		=	null;
		rootDisting = 	string.Empty;
		motionData	=	null;		
		type 		=   string.Empty;
		objectName 	=   string.Empty;
		visible 	=   false;
		rotation	=   0.0f;
		translation	=	null	;
		rectangle	=	null;
		index 		=   0;
		size		=   null;
		texturePath =   null;
	}

	/// <summary>
	/// 子ノードに所有する
	/// </summary>
	/// <param name="nodeObject">子ノードに追加したいNodeObject</param>
	public void setChildNode( NodeObject nodeObject )
	{
		this.childNode.Add( nodeObject );

		// Only a hidden parent pushes state down: every direct child, old and new, gets visible =
		// false, while a visible parent leaves the children's flags alone.
		if( !this.visible )
		{
			this.childVisibleSet( false );
		}
	}

	/// <summary>
	/// 座標情報からゲームオブジェクトの位置を設定する
	/// </summary>
	public void setTranslationGameObject()
	{
		if( self != null )
		{
			float[ ]buf = this.translation;
			Vector3 vec = new Vector3();

			vec.x = buf[ 0 ];
			vec.y = buf[ 1 ];
			vec.z = buf[ 2 ];

			// Sets the world position, whereas initTranslation sets the position relative to the
			// parent; translation needs at least three entries.
			self.transform.position = vec;
		}
	}

	/// <summary>
	/// ゲームオブジェクト名に試作ツール上のオブジェクト名を所有する
	/// </summary>
	public void setObjectNameGameObject()
	{
		if( self != null )
		{
			self.name = this.objectName;
		}
	}

	/// <summary>
	/// 親オブジェクトの子として追加する
	/// </summary>
	public void addChild( GameObject parentObject , NodeObject parentNodeObj)
	{
		// The parent must be set first so that initTranslation treats translation as an offset
		// from the parent.
		this.self.transform.parent = parentObject.transform;
		this.parent = parentNodeObj.objectName;
		this.initTranslation( );

		parentNodeObj.setChildNode ( this );
	}

	public void removeChild( GameObject parentObject )
	{
		// The match is by name only, and a mismatch leaves the node attached.
		if( this.parent == parentObject.name )
		{
			this.self.transform.parent = null;
			this.parent = null;
		}
		else
		{
			return;
		}
	}

	public void initTranslation()
	{
		Vector3 vec = new Vector3();

		vec.x = this.translation[ 0 ];
		vec.y = this.translation[ 1 ];
		vec.z = this.translation[ 2 ];

		this.self.transform.localPosition = vec;
	}

	/// <summary>
	/// ゲームオブジェクトの表示・非表示をフィールドに よって設定する
	/// </summary>
	public void addVisible()
	{
		if( visible )
		{
			// GameObjects without a Renderer keep their current state.
			if( self.GetComponent<Renderer>() != null )
			{
				self.GetComponent<Renderer>().enabled = true;
			}		
		}
		else if(!visible)
		{
			if( self.GetComponent<Renderer>( ) != null )
			{
				self.GetComponent<Renderer>().enabled = false;
			}
		}
	}

	/// <summary>
	/// ゲームオブジェクトの表示・非表示を他オブジェクトから渡されたものに より設定する
	/// </summary>
	public void childVisibleSet( bool flg )
	{
		if( this.childNode.Count != 0  )
		{
			foreach( NodeObject nb in this.childNode )
			{
				// Only the visible flags of direct children change; grandchildren and renderers
				// are untouched until addVisible runs on each node.
				if( !nb.Equals( this ) )
				{
					if( flg )
					{
						nb.visible = true;
					}
					else
					{
						nb.visible = false;
					}
				}
			}
		}
	}

	#endregion
}

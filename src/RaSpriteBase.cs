/*
 * Base for sprites that each own one GameObject and cache its position, colours, alpha, flip and
 * visibility. Setters change the GameObject and the cache together while it exists; after destroy
 * they do nothing and getters return the last cached values. Subclasses supply setColors and
 * setAlpha, which decide how colour reaches a renderer.
 */
using UnityEngine;

public abstract class RaSpriteBase {
	protected GameObject	m_Body		= null;

	protected Vector3		m_Pos		= Vector3.zero;
	protected Color[]		m_Colors	= null;
	protected float			m_Alpha		= 1.0f;
	protected bool			m_bFlipX	= false;
	protected bool			m_bFlipY	= false;
	protected bool			m_bShow		= true;

	public RaSpriteBase(string i_Name) {
		this.m_Body		= new GameObject(i_Name);
		this.m_Pos		= this.m_Body.transform.localPosition;
		this.m_Colors	= new Color[4];
		this.m_Colors[0]= Color.white;
		this.m_Colors[1]= Color.white;
		this.m_Colors[2]= Color.white;
		this.m_Colors[3]= Color.white;
		this.m_Alpha	= 1.0f;
		this.m_bFlipX	= false;
		this.m_bFlipY	= false;
		this.m_bShow	= m_Body.activeInHierarchy;
	}

	~RaSpriteBase() {
	}

	/// <summary>
	/// Copies only cached state into io_Dest's fields; the destination GameObject's transform and
	/// active state are not touched.
	/// </summary>
	public void _copyMember(RaSpriteBase io_Dest) {
		io_Dest.m_Pos		= this.m_Pos;
		io_Dest.m_Alpha		= this.m_Alpha;
		// Copies colours one by one so the two sprites keep separate arrays.
		io_Dest.m_Colors[0]	= this.m_Colors[0];
		io_Dest.m_Colors[1]	= this.m_Colors[1];
		io_Dest.m_Colors[2]	= this.m_Colors[2];
		io_Dest.m_Colors[3]	= this.m_Colors[3];
		io_Dest.m_bFlipX	= this.m_bFlipX;
		io_Dest.m_bFlipY	= this.m_bFlipY;
		io_Dest.m_bShow		= this.m_bShow;
	}

	public virtual void destroy() {
		if (null != this.m_Body) {
			// Unity destroys the object at the end of the current frame, not at once.
			GameObject.Destroy(this.m_Body);
			this.m_Body = null;

		}
	}

	public int getInstanceID() {
		return this.m_Body.GetInstanceID();
	}

	public void setPos(Vector3 i_Pos) {
		if (null != this.m_Body) {
			m_Body.transform.localPosition	= i_Pos;
			this.m_Pos						= i_Pos;
		}
	}

	public Vector3 getPos() {
		if (null != this.m_Body) {
			// Refreshes the cache from the transform, so moves made directly on the GameObject
			// show up here.
			this.m_Pos = this.m_Body.transform.localPosition;
		}
		return this.m_Pos;
	}

	public abstract void setColors(Color[] i_Colors);

	public abstract void setAlpha(float i_Alpha);

	public void flipX(bool i_bFlip) {
		// Acts only when the state changes, so repeated calls with the same flag do not undo the
		// flip, which is a sign change of the local scale.
		if (null != this.m_Body && i_bFlip != m_bFlipX) {
			Vector3 scale	= this.m_Body.transform.localScale;
			scale.x			= -1 * scale.x;
			this.m_Body.transform.localScale	= scale;
			this.m_bFlipX = i_bFlip;
		}
	}

	public bool isFlipX() {
		return m_bFlipX;
	}

	public void flipY(bool i_bFlip) {
		if (null != this.m_Body && i_bFlip != m_bFlipY) {
			Vector3 scale	= this.m_Body.transform.localScale;
			scale.y			= -1 * scale.y;
			this.m_Body.transform.localScale	= scale;
			this.m_bFlipY = i_bFlip;
		}
	}

	public bool isFlipY() {
		return m_bFlipY;
	}

	public void show(bool i_bShow) {
		if (null != this.m_Body) {
			this.m_Body.SetActive(i_bShow);
			this.m_bShow	= i_bShow;
		}
	}

	public bool isShow() {
		return m_bShow;
	}

	public Color[] getColors() {
		// Returns the cached array itself, so writing into it changes this sprite's cache without
		// reaching any renderer.
		return this.m_Colors;
	}

	public float getAlpha() {
		return this.m_Alpha;
	}

	public string getName() {
		string ret = string.Empty;
		if (null != this.m_Body) {
			ret = this.m_Body.name;
		}
		return ret;
	}

	public bool addChild(RaSpriteBase io_Child, bool i_bRelative) {
		bool result = false;
		if (null != this.m_Body) {
			GameObject child	= io_Child.m_Body;
			// The child's local position, scale and rotation are first combined with this body's
			// local ones; the transform.parent assignment below then attaches it, and Unity keeps
			// the child's world pose on that assignment.
			if (true == i_bRelative) {
				child.transform.localPosition	+= m_Body.transform.localPosition;

				Vector3 scale	= child.transform.localScale;
				scale.x *= m_Body.transform.localScale.x;
				scale.y *= m_Body.transform.localScale.y;
				scale.z *= m_Body.transform.localScale.z;
				child.transform.localScale		= scale;

				Quaternion rot	= child.transform.localRotation;
				rot = m_Body.transform.localRotation * rot;
				child.transform.localRotation	= rot;
			}
			child.transform.parent	= m_Body.transform;
		}
		return result;
	}

	public void removeChild(RaSpriteBase io_Child) {
		GameObject child	= io_Child.m_Body;
		// Detaches only when this body is the child's current parent, compared by instance ID;
		// otherwise nothing changes.
		if (null != this.m_Body && null != child.transform.parent
			&& this.m_Body.GetInstanceID() == child.transform.parent.gameObject.GetInstanceID()) {
			child.transform.parent	= null;
		}
	}
}

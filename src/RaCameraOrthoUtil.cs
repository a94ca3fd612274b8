/*
 * Sizes and moves an orthographic camera so a design area of appWidth by appHeight world units
 * fits the screen, with optional pixel margins. The aspect test in GameData picks which axis is
 * fitted, and the posAlign nibble for the other axis picks where the spare space goes.
 */
using UnityEngine;


public static class RaCameraOrthoUtil {
	/// <summary>
	/// Alignment packs a horizontal flag in the high nibble and a vertical flag in the low one, so
	/// each ALIGN_ENUM value holds one of each, e.g. A_LEFT_TOP is 0x11.
	/// </summary>
	private const byte ALIGN_FLAG_MASK_U		= (byte)0xf0;
	private const byte ALIGN_FLAG_LEFT			= (byte)0x10;
	private const byte ALIGN_FLAG_CENTER		= (byte)0x20;
	private const byte ALIGN_FLAG_RIGHT			= (byte)0x40;

	private const byte ALIGN_FLAG_MASK_V		= (byte)0x0f;
	private const byte ALIGN_FLAG_TOP			= (byte)0x01;
	private const byte ALIGN_FLAG_MIDDLE		= (byte)0x02;
	private const byte ALIGN_FLAG_BOTTOM		= (byte)0x04;

	public enum ALIGN_ENUM : byte {
		A_LEFT_TOP			= ALIGN_FLAG_LEFT   + ALIGN_FLAG_TOP,
		A_LEFT_MIDDLE		= ALIGN_FLAG_LEFT   + ALIGN_FLAG_MIDDLE,
		A_LEFT_BOTTOM		= ALIGN_FLAG_LEFT   + ALIGN_FLAG_BOTTOM,

		A_CENTER_TOP		= ALIGN_FLAG_CENTER + ALIGN_FLAG_TOP,
		A_CENTER_MIDDLE		= ALIGN_FLAG_CENTER + ALIGN_FLAG_MIDDLE,
		A_CENTER_BOTTOM		= ALIGN_FLAG_CENTER + ALIGN_FLAG_BOTTOM,

		A_RIGHT_TOP			= ALIGN_FLAG_RIGHT  + ALIGN_FLAG_TOP,
		A_RIGHT_MIDDLE		= ALIGN_FLAG_RIGHT  + ALIGN_FLAG_MIDDLE,
		A_RIGHT_BOTTOM		= ALIGN_FLAG_RIGHT  + ALIGN_FLAG_BOTTOM
	}

	/// <summary>
	/// Margins are in screen pixels; fit turns them into world units with the same units-per-pixel
	/// factor it uses for sizing.
	/// </summary>
	public class DotMargin {
		public DotMargin() : this(0, 0, 0, 0) {
		}

		public DotMargin(int i_Left, int i_Top, int i_Right, int i_Bottom) {
			this.left	 = i_Left;
			this.top	 = i_Top;
			this.right	 = i_Right;
			this.bottom	 = i_Bottom;;
		}

		public int left {
			get; set;
		}

		public int top {
			get; set;
		}

		public int right {
			get; set;
		}

		public int bottom {
			get; set;
		}
	}

	public class InitParam {
		public InitParam() {
			this.appWidth	= 0;
			this.appHeight	= 0;
			this.posAlign	= ALIGN_ENUM.A_LEFT_TOP;
			this.dotMargin	= null;
		}

		public int appWidth {
			get; set;
		}

		public int appHeight {
			get; set;
		}

		public ALIGN_ENUM posAlign {
			get; set;
		}

		public DotMargin dotMargin {
			get; set;
		}
	}

	public static void fit(Camera io_Camera, InitParam i_InitParam) {
		float   screenWidth	 = Screen.width;
		float   screenHeight = Screen.height;
		float   appWidth	 = i_InitParam.appWidth;
		float   appHeight	 = i_InitParam.appHeight;
		DotMargin	margin	 = i_InitParam.dotMargin;

		float   marginLR	= 0.0f;
		float   marginTB	= 0.0f;

		io_Camera.aspect	 = screenWidth / screenHeight;
		if (null != margin) {
			marginLR		= margin.left + margin.right;	// 縦長カメラの水平マージン
			marginTB		= margin.top + margin.bottom;
		}

		if (false == GameData.checkAspect(io_Camera.aspect)) {
			// width is world units per screen pixel across the span left after margins. Example:
			// appWidth 640 on a 1080 by 1920 screen with no margins gives about 0.593, so height
			// is about 1138 units and orthographicSize about 569.
			float width		 = appWidth / (screenWidth - marginLR);
			float height	 = screenHeight * width;

			io_Camera.orthographicSize	 = height * 0.5f;

			Vector3 camPos	 = io_Camera.transform.position;
			float	offset	 = 0.0f;
			
			switch ((byte)i_InitParam.posAlign & ALIGN_FLAG_MASK_V) {
			case ALIGN_FLAG_TOP:
				// Moves the camera down by half the spare height so the design area's top meets
				// the screen top, taking the area as centred on the camera's starting position;
				// margin.top then lowers it by that many pixels. With appHeight 960 in the example
				// above the shift is about -89.
				offset	 = -((height - appHeight) * 0.5f);
				if (null != margin) {
					offset	 += (margin.top * width);
				}
				break;
			case ALIGN_FLAG_MIDDLE:
				if (null != margin) {
					offset	 += ((margin.top - margin.bottom) * width * 0.5f);
				}
				break;
			case ALIGN_FLAG_BOTTOM:
				offset	 = (height - appHeight) * 0.5f;
				if (null != margin) {
					offset	 += -(margin.bottom * width);
				}
				break;
			}

			camPos.y	+= offset;
			if (null != margin) {
				// Works out to shifting x by (left - right) / 2 pixels, e.g. left 40 and right 0
				// move the camera 20 pixels' worth left, which pushes the content right.
				camPos.x	-= (-(marginLR * 0.5f) + margin.left) * width;
			}
			io_Camera.transform.position = camPos;

		} else {
			// This branch fits height and ignores i_InitParam.appHeight, using 1136 units for the
			// screen height minus margins.
			appHeight		 = 1136.0f;
			float width		 = appHeight / (screenHeight - marginTB);

			io_Camera.orthographicSize	 = screenHeight * width * 0.5f;

			Vector3 camPos	 = io_Camera.transform.position;
			float	offset	 = 0.0f;

			switch ((byte)i_InitParam.posAlign & ALIGN_FLAG_MASK_U) {
			case ALIGN_FLAG_LEFT:
				// A positive offset moves the camera right by half the spare width, so the design
				// area's left edge meets the screen's left edge.
				offset	 = (screenWidth * width - appWidth) * 0.5f;
				if (null != margin) {
					offset	 += -(margin.left * width);
				}
				break;
			case ALIGN_FLAG_CENTER:
				if (null != margin) {
					offset	 += -((margin.left - margin.right) * width * 0.5f);
				}
				break;
			case ALIGN_FLAG_RIGHT:
				offset	 = -(screenWidth * width - appWidth) * 0.5f;
				if (null != margin) {
					offset	 += margin.right * width;
				}
				break;
			}

			camPos.x	+= offset;
			if (null != margin) {
				camPos.y	+= (-(marginTB * 0.5f) + margin.top) * width;
			}
			io_Camera.transform.position = camPos;
		}
	}

	public static void fitLogo(Camera io_Camera, InitParam i_InitParam) {
		float   screenWidth	 = Screen.width;
		float   screenHeight = Screen.height;
		float   appWidth	 = i_InitParam.appWidth;
		float   appHeight	 = i_InitParam.appHeight;

		io_Camera.aspect	 = screenWidth / screenHeight;
		// Always fits width, like the first branch of fit, with no margins and no aspect test.
		float width		 = appWidth / screenWidth;
		float height	 = screenHeight * width;

		io_Camera.orthographicSize	 = height * 0.5f;

		Vector3 camPos	 = io_Camera.transform.position;
		float	offset	 = 0.0f;

		switch ((byte)i_InitParam.posAlign & ALIGN_FLAG_MASK_V) {
		case ALIGN_FLAG_TOP:
			offset	 = -((height - appHeight) * 0.5f);
			break;
		case ALIGN_FLAG_MIDDLE:
			break;
		case ALIGN_FLAG_BOTTOM:
			offset	 = (height - appHeight) * 0.5f;
			break;
		}

		camPos.y	+= offset;
		io_Camera.transform.position = camPos;
	}
}

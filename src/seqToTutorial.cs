/*
 * Shows a tutorial overlay through a numbered state machine in Update. tutorial_push, accepted
 * only when idle, records a tab index and a Y offset and starts the sequence. After a short wait,
 * the component builds a back button and two meshes (a frame and a tutorial texture) and slides
 * them in over half a second. The user can then drag to scroll through the pages in DocDataList.
 * On the back button or Escape, it plays a sound, flashes the button, slides everything out,
 * destroys it and returns to idle. rollPositionCalc turns the page and scroll offset into the UVs
 * that the end of Update sends to MeshManager.
 */
using UnityEngine;
using System;

public class seqToTutorial : MonoBehaviour {

	/// <summary>
	/// Distance the button sits below the sliding frame.
	/// </summary>
	private const float BUTTON_OFFSET_Y		= 412.0f;
	private const float BUTTON_WIDTH		= 100.0f;
	private const float BUTTON_HEIGHT		= 32.0f;
    private const float BUTTON_UV_WIDTH     = 0.09765625f;
    private const float BUTTON_UV_HEIGHT    = 0.03125f;
    private const float BUTTON_NORMAL_UV_LTX= 0.34570312f;
    private const float BUTTON_NORMAL_UV_LTY= 0.23828125f; 
    private const float BUTTON_SELECT_UV_LTX= 0.34570312f;
    private const float BUTTON_SELECT_UV_LTY= 0.27734375f; 

    /// <summary>
    /// Off-screen Y of the frame; the slide moves base_y between this and 0.
    /// </summary>
    private const float FRAME_BEGIN_Y       = -1144.0f;

    /// <summary>
    /// Starting pages for tabs 0, 1 and 2. Page 1 is reached only by scrolling past the end of page
    /// 0.
    /// </summary>
    private const int PAGE_GROW_NUM = 0;
    private const int PAGE_SHOP_NUM = 2;
    private const int PAGE_PICT_NUM = 3;

    public struct DocData {
        public MeshManager.MeshData     page;
        public bool                     scroll;
        /// <summary>
        /// Scroll distance inside the page before moving to prevPage or nextPage; -1 means there is
        /// no neighbour.
        /// </summary>
        public float                    area;   // 遷移する区切りの距離
        public int                      prevPage;
        public int                      nextPage;
        public DocData(MeshManager.MeshData page, bool scroll, float area, int prevPage, int nextPage)
		{
            this.page       = page;
            this.scroll     = scroll;
            this.area       = area;
            this.prevPage   = prevPage;
            this.nextPage   = nextPage;
		}
    }

    /// <summary>
    /// 0 is idle, 1 waits, 2 builds, 3 slides in, 4 is interactive, 5 flashes the pressed button, 6
    /// slides out, 7 tears down, and 8 counts 120 frames and then restarts at 1.
    /// </summary>
    int     status		= 0;

	int		selectedTagId_;
	int		w;
	string	modeFolder;
	string 	modeMessage;
	string  modeFrame;
    string  commResName;

	GameObject	ButtonObject;
	MeshManager	MM;

	EffectUtil	effect;

	float		base_y;

	RaycastHit hit;

    float m_BaseOffsetY;
    float bU;
	float eU;
	float bV;
	float eV;
	float dy;
	float sy;
	float ty;
	/// <summary>
	/// True from a left press until its release while in state 4.
	/// </summary>
	bool  drugFlag = false;
	/// <summary>
	/// Scroll offset in texture pixels inside the current page, kept between 0 and that page's
	/// area.
	/// </summary>
	float rollPos = 0.0f;
	int   page;

    float rollmove  = 0.0f;

	/// <summary>
	/// Handles returned by MM.add, for the frame (index 0) and the tutorial (index 1). The array is
	/// static, so all instances share it.
	/// </summary>
	static private int[]	MeshID = new int[2];

    /// <summary>
    /// Page 0 scrolls 896 and continues into page 1; page 1 scrolls 672 and leads back to page 0.
    /// Page 2 stands alone, and page 3 does not scroll.
    /// </summary>
    public static DocData[] DocDataList = { 
                                    new DocData(new MeshManager.MeshData(1, 0.0f,        0.28320312f, 0.125f,     1.0f,    290f, 896f, 580f, 1792f), true,  896.0f, -1,  1),
                                    new DocData(new MeshManager.MeshData(1, 0.3125f,     0.5957031f,  0.28125f,   1.0f,    290f, 736f, 580f, 1472f), true,  672.0f,  0, -1),
                                    new DocData(new MeshManager.MeshData(1, 0.625f,      0.9082031f,  0.453125f,  1.0f,    290f, 320f, 580f, 1120f), true,  320.0f, -1, -1),
                                    new DocData(new MeshManager.MeshData(1, 0.625f,      0.9082031f,  0.046875f,  0.4375f, 290f, 400f, 580f, 800f),  false, 0.0f,   -1, -1) , 
									};

	// Use this for initialization
	void Start () 
	{
	}



	// Update is called once per frame
	void Update ()
	{

		switch( status )
		{

		case 0 :
			break;
		case 1 :
			// tutorial_push resets w to 0. The first call raises w to 1 and the second sees 1 and
			// advances, so the build runs on the third Update.
			if( w == 1 )
			{
				status++;
			}
			w++;
			break;

		case 2 :
            string selectString = LocalizeUtil.localizeSelectString();
			modeFolder  = "mode03/";
            modeMessage = modeFolder + "tutorial_" + selectString;
			modeFrame   = modeFolder + "tut_frame";

            commResName  = "common/common_" + selectString;

			float[] pos = {0.0f  , FRAME_BEGIN_Y, -450.0f};
			ButtonObject = CreateGameObject.createObjectAuto("・戻る/判定",commResName,true,200, 64,					  0.0f, -100.0f, -32.0f,     BUTTON_NORMAL_UV_LTX, BUTTON_NORMAL_UV_LTY, BUTTON_UV_WIDTH, BUTTON_UV_HEIGHT,pos, 0.0f);
			// The collider is added only when the renderer is enabled. Without it the raycast
			// cannot hit, and only Escape closes the tutorial.
			if (ButtonObject.GetComponent<Renderer>().enabled == true)
            {
                ButtonObject.AddComponent<BoxCollider>();
            }

            MM = new MeshManager(-350.0f, "TutorialMeshMan");
			System.Collections.Generic.List<MeshManager.InitParam> Param = new System.Collections.Generic.List<MeshManager.InitParam>();
			MeshManager.InitParam temp  = new MeshManager.InitParam();
			MeshManager.InitParam temp2 = new MeshManager.InitParam();

			Texture frameTexture            = CreateGameObject.GetCacheTexture(modeFrame);
			temp.texture                    = frameTexture;
			temp.name                       = "base";
			Param.Add(temp);

			Texture tutorialTexture         = CreateGameObject.GetCacheTexture(modeMessage);
			temp2.texture                   = tutorialTexture;
			temp2.name                      = "tutorial";
			Param.Add(temp2);
			

			Shader JDSSHDR                  = (Shader)Resources.Load("Shader/RaTransVerCol", typeof(Shader));
			MM.initialize(JDSSHDR,Param,-350.0f);
			MeshID [0] = MM.add("base");
			MeshID [1] = MM.add("tutorial");
            GameObject MeshManObj =GameObject.Find("TutorialMeshMan");
            Vector3 pos2 = MeshManObj.transform.position;
            // Sets the meshes' root Y to the offset given to tutorial_push.
            pos2.y = m_BaseOffsetY;
            MeshManObj.transform.position = pos2;

			effect = new EffectUtil();
			// Starts the timer that state 3 reads to drive the slide-in.
			effect.pushWaitWithSecond(0.25f);

			base_y = FRAME_BEGIN_Y;
	  
		    // Tag ids other than 0, 1 and 2 open the grow page.
		    switch (selectedTagId_) 
			{
			case 0:
				page = PAGE_GROW_NUM;
				break;
			case 1:
				page = PAGE_SHOP_NUM;
				break;
			case 2:
				page = PAGE_PICT_NUM;
				break;
			default:
				page = PAGE_GROW_NUM;
				break;
			}

			rollPos = 0.0f;
			rollPositionCalc();
		    drugFlag = false;
			rollmove = 0.0f;

			status++;
			break;
			
		case 3 :
            float t = effect.advanceWaitWithSecond();
			float value;

			// The frame moves from -1144 at t 0, through -572 at t 0.25, and reaches 0 once t is
			// 0.5 or more.
			if( t >= 0.5f )
			{
				w = 0;
                value = 0.0f;
				status++;
			}else
			{
                //移動通過軸1/t変換
				value = FRAME_BEGIN_Y * ((0.5f - t) * 2.0f);
			}
			
			base_y = value;
			

            // The button follows the frame. With value 0 and offset 0, it sits at y -412.
            Vector3 trans = new Vector3(0.0f  , value - BUTTON_OFFSET_Y + m_BaseOffsetY, -450.0f);
			ButtonObject.transform.position = trans;



			break;

		case 4 :
            bool isPushBackButton = false;
			// Any press starts a drag, including one on the back button; a back press clears the
			// drag further down.
			if (Input.GetMouseButtonDown(0))
			{
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				if (Physics.Raycast (ray, out hit, 450.0f))
				{
					if (hit.collider.gameObject.name.Equals("・戻る/判定"))
					{

                        isPushBackButton = true;
					}
				}
				dy = Input.mousePosition.y;
				sy = Input.mousePosition.y;
				ty = 0.0f;
		    	drugFlag = true;
			}

			if (Input.GetMouseButtonUp(0) && drugFlag == true)
			{
				drugFlag = false;
			}



			if (drugFlag == true)
			{
				dy = Input.mousePosition.y;
				// ty is the pointer's upward movement since the last frame, in screen pixels.
				ty = (sy - dy) * -1.0f;
				sy = dy;
				
				// Scales the movement so the full screen height equals 1072 units; on a 1920-pixel
				// screen, 96 pixels up gives 53.6.
				rollmove = ty * 1072 / Screen.height;
				
				
				rollPos = rollPos + rollmove;
				// Rounds to whole units, halves away from zero.
				rollPos = (float)Math.Round(rollPos, 0, MidpointRounding.AwayFromZero);
				
				// Going below 0 moves to prevPage and carries the overshoot: page 1 at -10 becomes
				// page 0 at 886. With no previous page, it clamps to 0.
				if( rollPos < 0.0f )
				{ 
					if(  DocDataList[ page ].prevPage != -1 )
					{
						page   = DocDataList[ page ].prevPage;
						rollPos = DocDataList[ page ].area + rollPos;
					}else
					{
						rollPos = 0.0f;
					}
				}
				
				// Going past the area moves to nextPage with the remainder: page 0 at 900 becomes
				// page 1 at 4. With no next page, it clamps to the area.
				if( rollPos > DocDataList[page].area )
				{
					if(  DocDataList[ page ].nextPage != -1 )
					{
						float remain = rollPos - DocDataList[ page ].area;
						page = DocDataList[ page ].nextPage;
						rollPos = remain;
					}else
					{
						rollPos = DocDataList[ page ].area;
					}
				}
				rollPositionCalc();
			}else
			{
				// After release, the last frame's rollmove keeps scrolling with the same
				// page-crossing rules until it decays.
				if ( rollmove != 0.0f )
				{
                    //ドラッグ終了
					rollPos = rollPos + rollmove;
					rollPos = (float)Math.Round(rollPos, 0, MidpointRounding.AwayFromZero);
					
					if( rollPos < 0.0f )
					{ 
						if(  DocDataList[ page ].prevPage != -1 )
						{
							page   = DocDataList[ page ].prevPage;
							rollPos = DocDataList[ page ].area + rollPos;
						}else
						{
							rollPos = 0.0f;
						}
					}
					
					if( rollPos > DocDataList[page].area )
					{
						if(  DocDataList[ page ].nextPage != -1 )
						{
							float remain = rollPos - DocDataList[ page ].area;
							page = DocDataList[ page ].nextPage;
							rollPos = remain;
						}else
						{
							rollPos = DocDataList[ page ].area;
						}
					}
					rollPositionCalc();
				
                    //慣性処理
					float plusminus = 1.0f;
					if( rollmove < 0.0f )
					{
						plusminus = -1.0f;
						rollmove *= -1.0f;
					}
					
					rollmove *= 0.95f;
					if( rollmove < 1.0f )
					{
						rollmove = 0.0f;
					}
					
					rollmove *= plusminus;
				}
			}
			
			// Holding Escape counts as pressing back.
			if( Input.GetKey(KeyCode.Escape) == true )
			{
				isPushBackButton = true;
			}

			if( isPushBackButton == true )
			{
				drugFlag = false;
				
				// 効果音再生.
				SoundUtil.soundPlayOnShotNamekoSE(1);
				
				status++;
			// Shows the pressed look of the button for a 0.1 s wait.
			CreateGameObject.createTextur(ButtonObject,commResName,true,200, 64                              ,    0.0f, -100.0f, -32.0f,     BUTTON_SELECT_UV_LTX, BUTTON_SELECT_UV_LTY, BUTTON_UV_WIDTH, BUTTON_UV_HEIGHT);
			effect.pushWaitWithSecond(0.1f);														
			}
			break;
		case 5 :
			// Advances only when advanceWaitWithSecond returns exactly 1.0, then restores the
			// normal button and starts the slide-out timer.
			if (effect.advanceWaitWithSecond () == 1.0f)			
				{
					effect.pushWaitWithSecond(0.25f);
					
					status++;
           CreateGameObject.createTextur(ButtonObject,commResName,true,200, 64                              ,    0.0f, -100.0f, -32.0f,     BUTTON_NORMAL_UV_LTX, BUTTON_NORMAL_UV_LTY, BUTTON_UV_WIDTH, BUTTON_UV_HEIGHT);
				}
			break;

		case 6 :
            t = effect.advanceWaitWithSecond();
			
			if( t >= 0.5f )
			{
				w = 0;
                value = FRAME_BEGIN_Y;
				status++;
			}else
			{
                // Slide-in in reverse: t 0 gives 0, t 0.25 gives -572, and t 0.5 gives -1144.
                value = FRAME_BEGIN_Y * (t * 2.0f);
			}
			
			base_y = value;

            trans = new Vector3(0.0f  , value - BUTTON_OFFSET_Y + m_BaseOffsetY, -450.0f);
			ButtonObject.transform.position = trans;

			break;


		case 7 :
			// Frees the meshes, collider and button. Returning to status 0 lets tutorial_push
			// start the sequence again.
			MM.destroy();
			MM = null;
			
			Destroy(ButtonObject.GetComponent<BoxCollider>());
			Destroy(ButtonObject);
			
			ButtonObject = null;
			effect = null;
			status = 0;
			break;

		case 8 :
			if( w == 120 )
			{
				w = 0;
				status = 1;
			}
			w++;
			break;
		}


		// Runs every frame while the meshes exist, including during the slides. The frame uses
		// fixed UVs and the tutorial mesh uses those from rollPositionCalc.
		if(MM != null)
		{
			System.Collections.Generic.List<MeshManager.UpdateParam> UpdateParamList = new System.Collections.Generic.List<MeshManager.UpdateParam>();

            MeshManager.UpdateParam temp                = null;

			temp = new MeshManager.UpdateParam();
			temp.handle                                 = MeshID[0];
			temp.beginU                                 = 0.0f;
			temp.endU                                   = 0.625f;
			temp.beginV                                 = 0.44140625f;
			temp.endV                                   = 1.0f;
			temp.centerX                                = 320.0f;
			temp.centerY                                = 572.0f;
			temp.posX                                   = 0.0f;
			temp.posY                                   = base_y + 2.0f;
			temp.posZ                                   = -1.0f;
			temp.sclX                                   = 1.0f;
			temp.sclY                                   = 1.0f;
			temp.width                                  = 640.0f;
			temp.height                                 = 1144.0f;
			temp.alpha                                  = 1.0f;
			UpdateParamList.Add(temp);

			temp = new MeshManager.UpdateParam();
			temp.handle                                 = MeshID[1];
			temp.beginU                                 = bU;
			temp.endU                                   = eU;
			temp.beginV                                 = bV;
			temp.endV                                   = eV;
			temp.centerX                                = 290.0f;
			temp.centerY                                = 430.0f;
			temp.posX                                   = 0.0f;
			// Subtracting -8 places the tutorial 8 units above base_y.
			temp.posY                                   = base_y - -8.0f;
			temp.posZ                                   = 0.0f;
			temp.sclX                                   = 1.0f;
			temp.sclY                                   = 1.0f;
			temp.width                                  = 580.0f;
			temp.height                                 = 800.0f;
			temp.alpha                                  = 1.0f;
			UpdateParamList.Add(temp);

			MM.update(UpdateParamList);
		}
	}
	

	//    OnApplicationPause():処理実行中のポーズ
	void OnApplicationPause( bool pause )
	{
		if (pause)
		{
			// Dropping the drag on pause keeps a release missed during the pause from leaving the
			// drag active.
			drugFlag = false;
		}
	}



	/// <summary>
	/// Scrolling pages show an 800-pixel window of a 2048-tall texture, ending rollPos pixels from
	/// its top: rollPos 0 gives eV 1.0 and bV 0.609375, and rollPos 896 gives eV 0.5625 and bV
	/// 0.171875. Other pages use their stored V range. U always comes from the page, choosing its
	/// column.
	/// </summary>
	void rollPositionCalc()
	{
        //テクスチャサイズ
		float Height = 2048;
        float page_area = 800.0f;
		if(DocDataList[ page ].scroll == true)
		{
			eV = (Height-rollPos)/Height;
            bV = (Height - (rollPos + page_area)) / Height;
		}else
		{
			bV = DocDataList[ page ].page.beginV;
			eV = DocDataList[ page ].page.endV;
		}

		bU = DocDataList[ page ].page.beginU;
		eU = DocDataList[ page ].page.endU;
	}

	/// <summary>
	/// Returns false and changes nothing while a sequence runs. Otherwise it stores the tab index n
	/// and the Y offset and moves to status 1.
	/// </summary>
	public bool tutorial_push( int n , float offsetY )
	{
            if (status == 0)
            {
                this.m_BaseOffsetY = offsetY;
                this.selectedTagId_ = n;
                status++;
                this.w = 0;
                return true;
            }else
            {
                return false;
            }
    }

	public bool tutorial_active() 
	{
		// Every nonzero status, including teardown and the status 8 countdown, counts as active.
		if (status == 0)
            return false;

		return true;
	}


}

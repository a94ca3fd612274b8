using UnityEngine;
using System;

public class MathUtil
{
	//##############################
	//ランダム
	//##############################
	// One generator for all calls: a new time-seeded one per call repeats its number within a tick.
	private static System.Random mst_Random = new System.Random ();

	public static int generateRandumInt(){
		return mst_Random.Next();
	}
	public static int generateRandumInt(int max){
		// Range with int arguments excludes max, so the result is 0 to max-1.
		return UnityEngine.Random.Range(0, max);
	}
	public static int generateRandumInt(int min, int max){
		return mst_Random.Next(min, max);
	}

	//##############################
	//デバイスに予想されるOffsetYを計算する
	//##############################
	public static void calcCameraOffsetY( Camera io_Camera, bool i_bMode00 )
	{
		Vector3 vScreenCenter = io_Camera.transform.position;		
		float fAspect = io_Camera.aspect;      //予想されるHD値。
		if ( true == GameData.checkAspect( fAspect ) )
		{
			fAspect = 0.5633803f;
		}
		//デバイスY
		vScreenCenter.y = ( - 222.6805f * fAspect) + 127.453735f;//y = tanθ*d

		//画面外の領域がゲーム画面より大きいかどうか
		if( true == i_bMode00 && fAspect > 0.666667 ){ //1.5の逆数（わらなくていいけど） 8/16*3/2 
			if( -21f > vScreenCenter.y ){
				vScreenCenter.y = -21f;   ////405 yの位置 (tan(x=fa)*40) fa = 9f / 16f 0.692219f 
			}
			float fa2 = fAspect - 0.666667f;   //3f / 2f
			float fb = 712.5146f * fa2;   //y = (0.692219f-3f / 2f)*712.5146
			vScreenCenter.y += -( fb );
		}
		io_Camera.transform.position = vScreenCenter;
	}
	
	//浮動小数点精度を維持した等号比較	
	public static bool safeEquals( float i_Val1, float i_Val2, float i_ThresHold = 0.001f )
	{
		// The threshold is inclusive; the default tolerance is 0.001.
		return Mathf.Abs( i_Val1 - i_Val2 ) <= i_ThresHold;
	}

}

/*
 * Fades objects by setting the alpha of their Renderer's material color, in white or in black, and
 * provides a wall-clock wait timer. The time-based instance methods take the first call's nowTime
 * as the start and derive alpha from elapsed time over fadeTime. The fixed-rate methods add or
 * subtract a step from the current alpha. Alpha above 0.9 snaps to 1 and below 0.1 snaps to 0, and
 * most instance methods then set firstFlg so the next timed fade starts over. The wait timer lives
 * in static fields shared by all instances.
 */
using UnityEngine;

public class EffectUtil {

	float fadeLate;
	float startTime;
	float passTime;

	/// <summary>
	/// Progress used on the first call, so the first alpha step is 0.02 / 0.6 ≈ 0.033 rather than
	/// 0.
	/// </summary>
	float firstPassTime = 0.02f;
	float fadeTime = 0.6f;
	float maxRange = 1.0f;
	/// <summary>
	/// True means the next timed call records a new start time.
	/// </summary>
	bool firstFlg = true;
	float advancePers;
	int lagCount = 0;

	/// <summary>
	/// Shared by all instances, so only one wait can be pending at a time.
	/// </summary>
	static long stTime = 0;
	static long tgTime = 0;
	static long Tdelta = 0;





	/// <summary>
	/// !! フェード用 !!
	/// </summary>
	public void fadeIn(GameObject targetObject, float nowTime){
		// Drives a black overlay's alpha as 1 minus progress. Starting at 10.0, a call at 10.3
		// gives progress 0.5 and alpha 0.5; at 10.55 alpha ≈ 0.083 falls below 0.1, snaps to 0 and
		// rearms firstFlg.
		if (firstFlg) {
			startTime = nowTime;
			passTime = firstPassTime;
		} else {
			passTime = nowTime - startTime;
		}
		firstFlg = false;
		advancePers = passTime / fadeTime;
		fadeLate = maxRange * advancePers;

		upDateFadeOutBlack (targetObject, fadeLate);
	}

	/// <summary>
	/// !! フェード用 !!
	/// </summary>
	public void fadeOut(GameObject targetObject, float nowTime){
		// Raises a black overlay's alpha with progress; it snaps to 1 once progress passes 0.9,
		// about 0.54 s in.
		if (firstFlg) {
			startTime = nowTime;
			passTime = firstPassTime;
		} else {
			passTime = nowTime - startTime;
		}
		firstFlg = false;
		advancePers = passTime / fadeTime;
		fadeLate = maxRange * advancePers;

		upDateFadeInBlack (targetObject, fadeLate);
	}

	/// <summary>
	/// フェードの更新
	/// </summary>
	public void upDateFadeIn(NodeObject targetObject, float nowTime){
		if (firstFlg) {
			startTime = nowTime;
			passTime = firstPassTime;
			nowTime = Time.fixedTime;
			// lagCount reaches 1 on the first call and resets at once, so firstFlg clears after a
			// single call.
			lagCount++;
			if( lagCount == 1 ){
				firstFlg = false;
				lagCount = 0;
			}
		} else {
			passTime = nowTime - startTime;
		}
		advancePers = passTime / fadeTime;
		fadeLate = maxRange * advancePers;

		Color targetColor = new Color(1, 1, 1, fadeLate);
		targetObject.self.GetComponent<Renderer>().material.color = targetColor;  // フェードイン

		// 100%を超えたら明示的に終わりを伝えたい
		if( targetObject.self.GetComponent<Renderer>().material.color.a > 0.9f ){
			Color targetColor2 = new Color(1, 1, 1, 1);
			targetObject.self.GetComponent<Renderer>().material.color = targetColor2;  // フェードイン
			firstFlg = true;
		}
	}

	/// <summary>
	/// フェードの更新
	/// </summary>
	public void upDateFadeOut(NodeObject targetObject, float nowTime){
		if (firstFlg) {
			startTime = nowTime;
			passTime = firstPassTime;
			nowTime = Time.fixedTime;
		} else {
			passTime = nowTime - startTime;
		}
		firstFlg = false;
		advancePers = passTime / fadeTime;
		// White fade-out: alpha 1 minus progress, so it falls below 0.1 and snaps to 0 after about
		// 0.54 s.
		fadeLate = maxRange * (1 - advancePers);

		Color targetColor = new Color(1, 1, 1, fadeLate);
		targetObject.self.GetComponent<Renderer>().material.color = targetColor;

		if( targetObject.self.GetComponent<Renderer>().material.color.a < 0.1f ){
			Color targetColor2 = new Color(1, 1, 1, 0);
			targetObject.self.GetComponent<Renderer>().material.color = targetColor2;
			firstFlg = true;
		}
	}

	/// <summary>
	/// フェードの更新
	/// </summary>
	public static void upDateFadeInGameObject(GameObject targetObject, float late){
		// Static and relative to the current alpha; these never touch any timing state.
		float targetAlpha = targetObject.GetComponent<Renderer>().material.color.a;
		Color targetColor = new Color(1, 1, 1, targetAlpha + late);
		targetObject.GetComponent<Renderer>().material.color = targetColor ;  // フェードイン

		// 100%を超えたら明示的に終わりを伝えたい
		if( targetObject.GetComponent<Renderer>().material.color.a > 0.9f ){
			Color targetColor2 = new Color(1, 1, 1, 1);
			targetObject.GetComponent<Renderer>().material.color = targetColor2 ;  // フェードイン
		}
	}

	/// <summary>
	/// フェードの更新
	/// </summary>
	public static void upDateFadeOutGameObject(GameObject targetObject, float late){
		float targetAlpha = targetObject.GetComponent<Renderer>().material.color.a;
		Color targetColor = new Color(1, 1, 1, targetAlpha - late);
		targetObject.GetComponent<Renderer>().material.color = targetColor ;

		if( targetObject.GetComponent<Renderer>().material.color.a < 0.1f ){
			Color targetColor2 = new Color(1, 1, 1, 0);
			targetObject.GetComponent<Renderer>().material.color = targetColor2 ;
		}
	}

	/// <summary>
	/// 滑らかにフェードインを行う
	/// </summary>
	public void upDateFadeInBlack(GameObject targetObject, float late){
		Color targetColor = new Color(0, 0, 0, late);
		targetObject.GetComponent<Renderer>().material.color = targetColor ;

		// 100%を超えたら明示的に終わりを伝えたい
		if( targetObject.GetComponent<Renderer>().material.color.a > 0.9f ) {
			Color targetColor2 = new Color(0, 0, 0, 1);
			targetObject.GetComponent<Renderer>().material.color = targetColor2 ;
			firstFlg = true;
		}
	}

	public void upDateFadeOutBlack(GameObject targetObject, float late){
		// late 0.3 gives alpha 0.7.
		float targetAlpha = 1.0f - late;
		Color targetColor = new Color(0, 0, 0, targetAlpha);
		targetObject.GetComponent<Renderer>().material.color = targetColor ;

		if( targetObject.GetComponent<Renderer>().material.color.a < 0.1f ){
			Color targetColor2 = new Color(0, 0, 0, 0);
			targetObject.GetComponent<Renderer>().material.color = targetColor2 ;
			firstFlg = true;
		}
	}

	/// <summary>
	/// 一定の値でフェードインを行う
	/// </summary>
	public void fadeInFixLateBlack(GameObject targetObject, float late){
		// The step is added per call, so the fade's speed depends on how often it is called.
		float targetAlpha = targetObject.GetComponent<Renderer>().material.color.a;
		Color targetColor = new Color(0, 0, 0, targetAlpha + late);
		targetObject.GetComponent<Renderer>().material.color = targetColor ;  // フェードイン

		// 100%を超えたら明示的に終わりを伝えたい
		if( targetObject.GetComponent<Renderer>().material.color.a > 0.9f ) {
			Color targetColor2 = new Color(0, 0, 0, 1);
			targetObject.GetComponent<Renderer>().material.color = targetColor2 ;  // フェードイン
			firstFlg = true;
		}
	}

	public void fadeOutFixLateBlack(GameObject targetObject, float late){
		float targetAlpha = targetObject.GetComponent<Renderer>().material.color.a;
		Color targetColor = new Color(0, 0, 0, targetAlpha - late);
		targetObject.GetComponent<Renderer>().material.color = targetColor ;

		if( targetObject.GetComponent<Renderer>().material.color.a < 0.1f ){
			Color targetColor2 = new Color(0, 0, 0, 0);
			targetObject.GetComponent<Renderer>().material.color = targetColor2 ;
			firstFlg = true;
		}
	}

	/// <summary>
	/// 一定の値でフェードインを行う
	/// </summary>
	public void fadeInFixLate(GameObject targetObject, float late){
		float targetAlpha = targetObject.GetComponent<Renderer>().material.color.a;
		Color targetColor = new Color(1, 1, 1, targetAlpha + late);
		targetObject.GetComponent<Renderer>().material.color = targetColor ;  // フェードイン

		// 100%を超えたら明示的に終わりを伝えたい
		if( targetObject.GetComponent<Renderer>().material.color.a > 0.9f ) {
			Color targetColor2 = new Color(1, 1, 1, 1);
			targetObject.GetComponent<Renderer>().material.color = targetColor2 ;  // フェードイン
			firstFlg = true;
		}
	}

	public void fadeOutFixLate(GameObject targetObject, float late){
		float targetAlpha = targetObject.GetComponent<Renderer>().material.color.a;
		Color targetColor = new Color(1, 1, 1, targetAlpha - late);
		targetObject.GetComponent<Renderer>().material.color = targetColor ;

		if( targetObject.GetComponent<Renderer>().material.color.a < 0.1f ){
			Color targetColor2 = new Color(1, 1, 1, 0);
			targetObject.GetComponent<Renderer>().material.color = targetColor2 ;
			firstFlg = true;
		}
	}



	public void fadeSetAlphaLevelBlack(GameObject targetObject, float lev){
		// Clamps to 0–1; unlike the other methods it leaves firstFlg unchanged.
		if( lev > 1.0f ) lev = 1.0f;
		if( lev < 0.0f ) lev = 0.0f;

		Color targetColor = new Color (0, 0, 0, lev);
		targetObject.GetComponent<Renderer>().material.color = targetColor;
	}




	public void pushWaitWithSecond(float f){
		// DateTime ticks are 100 ns, so 1.5 s becomes 15,000,000 ticks.
		Tdelta = (long)(f * 10000000);
		stTime = System.DateTime.Now.Ticks;
		tgTime = stTime+Tdelta;
	}




	public bool checkWaitWithSecond(){
		long now = System.DateTime.Now.Ticks;
		// Measured against DateTime.Now, unaffected by Time.timeScale.
		if (now > tgTime) {
			return true;
		}
		return false;
	}




	public float advanceWaitWithSecond(){
		long now = System.DateTime.Now.Ticks;
		if (now > tgTime) {
			return 1.0f;
		}
		long t = now - stTime;
		// Fraction of the wait elapsed: 7,500,000 ticks into a 15,000,000-tick wait gives 0.5.
		return (float)t / (float)Tdelta;
	}



	
}

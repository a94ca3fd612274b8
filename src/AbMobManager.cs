/*
 * Keeps one lazily created AdMob banner for the app: getInstance builds it on first call, which at
 * once creates a bottom banner and starts loading a request that lists test devices.
 * showBannerView and stopBannerView toggle it, and deleteAdmob destroys it for good, because the
 * same instance stays cached with a null banner.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AbMobManager {

	private BannerView m_bannerView;

	// コンストラクタで広告枠を作成
	private AbMobManager () {
		// 広告枠作成
		string AdUnitId = "YOUR_AD_UNIT_ID";
		this.m_bannerView = new BannerView (AdUnitId, AdSize.Banner, AdPosition.Bottom);
		
		// 広告ロード
		AdRequest request = new AdRequest.Builder()
			.AddTestDevice(AdRequest.TestDeviceSimulator)
				.AddTestDevice ("YOUR_TEST_DEVICE_ID_1")
				.AddTestDevice ("YOUR_TEST_DEVICE_ID_2")
				.Build();
		this.m_bannerView.LoadAd (request);
	}

	// 唯一のインスタンス
	private static AbMobManager m_instance = null;

	// インスタンスのゲット
	public static AbMobManager getInstance() {
		if (m_instance == null) {
			m_instance = new AbMobManager ();
		}
		return m_instance;
	}

	//広告表示
	public void showBannerView(){
		// Does nothing once deleteAdmob() has destroyed the banner.
		this.m_bannerView?.Show ();
	}

	//広告非表示
	public void stopBannerView(){

		this.m_bannerView?.Hide ();
	}

	//広告破棄
	public void deleteAdmob(){
		if (this.m_bannerView != null) {
			this.m_bannerView.Destroy ();
			this.m_bannerView = null;
		}
	}

}

/*
 * A lazily created singleton manages one bottom banner ad and one interstitial ad through the
 * Google Mobile Ads API. The first read of Instance adds the component to a persistent object, and
 * its Awake loads both ads. Three banner flags (created, visible, paused) are shared by the public
 * show, hide, revive and refresh calls and by the SDK load callbacks, so each decides whether to
 * show, hide or rebuild the banner. The interstitial is rebuilt after it closes, or when a show is
 * requested before it has loaded. Banner load results are passed on to subscribers as string
 * events.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public delegate void AdMobManagerEvent(string message);

public class AdMobManager : MonoBehaviour
{
	//AdMobID管理
	const string Android_Banner_ID       = "ca-app-pub-XXXXXXXXXXXXXXXX/ANDROID_BANNER";//本番バナー
	const string Android_Tablet_Banner_ID= "ca-app-pub-XXXXXXXXXXXXXXXX/ANDROID_TABLET_BANNER";
	const string Android_Interstitial_ID = "ca-app-pub-XXXXXXXXXXXXXXXX/ANDROID_INTERSTITIAL";//本番インタースティシャル
	const string IOS_Banner_ID           = "ca-app-pub-XXXXXXXXXXXXXXXX/IOS_BANNER";//本番バナー
	const string IPad_Banner_ID          = "ca-app-pub-XXXXXXXXXXXXXXXX/IPAD_BANNER";
	const string IOS_Interstitial_ID     = "ca-app-pub-XXXXXXXXXXXXXXXX/IOS_INTERSTITIAL";//本番インタースティシャル
	const string Unexpected_ID           = "unexpected_platform";
	
	/// <summary>
	/// Set only by the Instance getter; AddComponent runs Awake at once, so ads start loading on
	/// first access.
	/// </summary>
	private static AdMobManager _instance;
	
	private BannerView _banner;//バナー広告
	private bool _hasCreatedBanner;//バナー広告生成済みならTrue
	private bool _isBannerVisible;//バナー広告が表示中ならTrue
	private bool _pausingBanner;//ポーズ中ならTrue
	private InterstitialAd _interstitial;//インタースティシャル広告
	private bool _hasClosedInterstitial;//インタースティシャル広告表示済みならTrue

	/// <summary>
	/// AdMobManagerのインスタンス
	/// </summary>
	public static AdMobManager Instance
	{
		get
		{
			if (_instance == null)
			{	
				GameObject adManager = new GameObject ("_AdMob_");
				_instance = adManager.AddComponent<AdMobManager>();
				// Keeps the ad object, and its banner state, alive across scene loads.
				DontDestroyOnLoad(adManager);
			}
			return _instance;		
		}
	}

	/// <summary>
	/// バナーが読み込み完了した時のイベント
	/// </summary>
	public event AdMobManagerEvent BannerLoadedeEvent;
	/// <summary>
	/// バナーの読み込みに失敗した時のイベント
	/// </summary>
	public event AdMobManagerEvent BannerFailedToLoadeEvent;

	
	/// <summary>
	/// Loads the interstitial before the banner; neither depends on the other's result.
	/// </summary>
	private void Awake ()
	{
		CreateAndLoadInterstitial ();
		RequestBanner ();
	}
	
	/// <summary>
	/// AdMob広告のリクエストを生成
	/// </summary>
	/// <returns></returns>
	private AdRequest CreateAdRequest ()
	{
		return new AdRequest.Builder ().Build();
	}
	
	/// <summary>
	/// バナー表示
	/// </summary>
	public void ShowBanner ()
	{
		// Before the first banner exists this does nothing; after a failed load (visible false) it
		// rebuilds the banner instead of showing a hidden one.
		if (_hasCreatedBanner)
		{
			_pausingBanner = false;
			if (_isBannerVisible)
			{
				_banner.Show ();
			}
			else 
			{
				RefreshBanner ();
			}
		}
	}
	
	/// <summary>
	/// バナー非表示
	/// </summary>
	public void HideBanner ()
	{
		if (_hasCreatedBanner) 
		{
			// The pause flag stops a later HandleAdLoaded or ReviveBanner from bringing the banner
			// back.
			_pausingBanner = true;
			_banner.Hide ();
		}
	}
	
	/// <summary>
	/// バナー復活
	/// </summary>
	public void ReviveBanner ()
	{
		// Rebuilds only after a load failure cleared visibility and when no HideBanner call is in
		// effect; e.g. failure then no Hide gives a refresh.
		if (!_isBannerVisible && !_pausingBanner)
		{
			RefreshBanner ();
		}
	}
	
	/// <summary>
	/// バナー生成
	/// </summary>
	private void RequestBanner ()
	{
		// Guards against a second BannerView; RefreshBanner clears this flag before calling here.
		if (_hasCreatedBanner)
		{
			Debug.Log ("AdMobバナーは生成済みです。");
			return;
		}
		Constants.IosDeviceType type = Constants.GetIosDeviceType;
		AdSize targetSize = AdSize.Banner;
		bool isTablet = false;
		//端末タイトルによって広告サイズ変更
		if ((type == Constants.IosDeviceType.kIosDeviceIPad) || 
			(type == Constants.IosDeviceType.kIosDeviceIpadRetina) ||
			(type == Constants.IosDeviceType.AndroidTablet))
		{
			// iPad, iPad Retina and Android tablet types get the wider Leaderboard size and the
			// tablet ID.
			targetSize = AdSize.Leaderboard;
			isTablet = true;
		}
		//ADID取得
		string shouldID = Unexpected_ID;
		if (isTablet)
		{
			shouldID = Android_Tablet_Banner_ID;
		}
		else
		{
			shouldID = Android_Banner_ID;
		}
		_banner = new BannerView (shouldID, targetSize, AdPosition.Bottom);
		AdRequest request = CreateAdRequest (); 
		_banner.OnAdLoaded += this.HandleAdLoaded;
		_banner.OnAdFailedToLoad += this.HandleAdFailedToLoad;
		_banner.LoadAd (request);
		// Marked visible before loading finishes, so a first successful load skips the show branch
		// in HandleAdLoaded and only raises the event.
		_isBannerVisible = true;
		_hasCreatedBanner = true;
	}
	
	/// <summary>
	/// バナー破棄
	/// </summary>
	public void RefreshBanner ()
	{
		if (!_hasCreatedBanner)
		{
			Debug.Log ("バナーが生成されていません。");
			return;
		}
		// All three flags are reset so the RequestBanner guard passes and the new banner starts
		// unpaused.
		_banner.Destroy ();
		_banner = null;
		_hasCreatedBanner = false;
		_isBannerVisible = false;
		_pausingBanner = false;
		RequestBanner ();
	}
	
	/// <summary>
	/// バナー広告読み込み完了時に呼ばれる
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="args"></param>
	public void HandleAdLoaded (object sender, System.EventArgs args)
	{
		Debug.Log ("AdMob広告ロード完了");
		// Shows only when a failure had cleared visibility and the banner is not paused.
		if (!_isBannerVisible) 
		{
			_isBannerVisible = true;
			if (!_pausingBanner) 
			{
				_banner.Show ();
			}
		}
		if (BannerLoadedeEvent != null)
		{
			Debug.Log ("AdMob広告ロード完了イベント通知");
			BannerLoadedeEvent ("AdMobBannerロード完了");
		}
	}
	/// <summary>
	/// バナー広告読み込みエラーに呼ばれる
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="args"></param>
	public void HandleAdFailedToLoad (object sender, System.EventArgs args)
	{
		Debug.Log ("AdMob広告ロードエラー");
		// Clearing visibility is what lets ShowBanner and ReviveBanner rebuild the banner later.
		if (_isBannerVisible)
		{
			_isBannerVisible = false;
			_banner.Hide ();

		}
		if (BannerFailedToLoadeEvent != null)
		{
			Debug.Log ("AdMob広告ロードエラーイベント通知");
			BannerFailedToLoadeEvent ("AdMobBannerロードエラー");
		}
	}
	
	/// <summary>
	/// インターステェシャル広告を呼び出す
	/// 呼ばれなかった場合、再び生成する
	/// </summary>
	public void ShowInterstitial ()
	{
		if (_interstitial.IsLoaded ()) 
		{
			_interstitial.Show ();
		} 
		else 
		{
			//再生成
			_hasClosedInterstitial = true;
			CreateAndLoadInterstitial ();
		}
	}
	
	/// <summary>
	/// インターステェシャル広告生成
	/// </summary>
	private void CreateAndLoadInterstitial ()
	{
		//ADIDの取得
		string shouldID = Unexpected_ID;
		shouldID = Android_Interstitial_ID;
		//再度呼び出ししていたら、現行のインスタンスを破棄し、新たに生成
		if (_hasClosedInterstitial)
		{
			Debug.Log ("インタースティシャル破壊");
			_interstitial.Destroy ();
			_interstitial = null;
		}
		//生成
		_interstitial = new InterstitialAd (shouldID);
		
		AdRequest request = CreateAdRequest (); 
		_interstitial.LoadAd (request);
		//消された時に呼ばれる
		_interstitial.OnAdClosed += this.HandleInterstitialClosed;
		_hasClosedInterstitial = false;
	}
	private void HandleInterstitialClosed (object sender, System.EventArgs args)
	{
		_hasClosedInterstitial = true;
		CreateAndLoadInterstitial ();
	}
}

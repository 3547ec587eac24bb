/*
 * Holds shared game settings, save-key names, ad sizes and language-dependent share text. It also
 * has helpers that classify the screen by its pixel size and compute a display scale from its DPI.
 * The text helpers switch on the device's system language, and Japanese is the only branch that is
 * not English.
 */
using UnityEngine;

public static class Constants
{
	public const string SelectStageKey = "SelectStageKey"; 	//选中的场景的Key
	public const int PlayerHP = 100;                        //玩家HP
	public const int GameTime = 40;                   	   //游戏时间

	public const float BgmVolume = 0.7f;		//BGM的音量

	public const string HiscoreSaveKey = "HiScore";         //保存高分的Key
	public const string PlayerQuestLevelKey = "StageLevel"; //保存设定的场景等级Key
	public const string IsReviewRequestKey = "ReviewRequest";//玩家已经增加了对key的评价
	public const string ReviewDisplayRateKey = "ReviewDisplayRate";//评估useキー表示フラグ

	public const string InterstitialAdCountSaveKey = "AdCountSaveKey";
	public const string VerifiedPushPermissionKey = "PushPermissionKey";

	public const string AdManagerName = "AdManager(Clone)";
	
	public const int DialogGuiDepth = -5;//Gui的表示的前后

	//广告
	public const int IconAdSize = 150;//显示页面的广告规格
	public const int IconAdSizeIpad = 340;
	public const int IconAdSizeIphone6Plus = 225;
	public const int BannerAdSizeIphone = 100;//横幅规格
	public const int BannerAdSizeIpad = 180;
	public const int BannerAdSizeIphone6Plus = 150;
	//AD-fixture画素
	public const float AndroidAdHeight = 50.0f;
	public const float AndroidTabletAdHeight = 90.0f;

	public enum IosDeviceType
	{
		kIosDeviceIPhone,			///< 只能使用iPhone 
		kIosDeviceIPhone5,			///< iPod touch 5 or iPhone 5 or iPhone 5C or iPhone 5S
		kIosDeviceIPhone6Plus,		///< iPhone 6 Plus
		kIosDeviceIPad,				///< iPad
		kIosDeviceIpadRetina,		///< iPad retina
		Android,					///< android
		AndroidTablet,				///< android-tablet
	};
	/// <summary>
	/// 指定された画面上のiPhone、iPadの種類
	/// </summary>
	/// <returns>The pixel type.</returns>
	public static IosDeviceType GetIosDeviceType
	{
		get
		{
			//Androidタブレット
			float width = Screen.width;
			float height = Screen.height;
			
			// This is an exact float comparison, so only a screen whose width-to-height ratio
			// computes to exactly 1.6, such as 1280 by 800, is treated as a tablet here.
			if ((width / height) == 1.6f){
				return IosDeviceType.AndroidTablet;
			}
			else
			{
				bool IsIPad = false;
				//古いアイパット
				if((Screen.width == 2048) && (Screen.height == 1536)) {
					IsIPad = true;
				}

				// Every path returns one of the two Android values, whatever the property's name
				// says; a 2048 by 1536 screen is the only other case that maps to the tablet
				// value.
				if(IsIPad)
				{
					return IosDeviceType.AndroidTablet;
				}
				return IosDeviceType.Android;
			}
		}
	}
	
	public static float getDisplayMagnification(){//表示倍率を取得する
		// The scale is dpi divided by 160. setddpi keeps the raw value, while dpi is cut down to
		// its whole part.
		float setddpi = Screen.dpi / 160.0f;
		float dpi =  Screen.dpi / 160.0f;
		dpi = (int)dpi;   /* 小数点以下捨て */
		// The fraction is rounded in steps. Above 0.7 it goes up to the next whole number (440 dpi
		// is 2.75, which gives 3). From 0.2 to 0.5 it becomes .5 (360 dpi is 2.25, which gives
		// 2.5). Any other fraction is kept as it is (420 dpi stays 2.625), and a dpi of 0 gives 0.
		if(setddpi % 1.0f > 0.7f){
			dpi += 1.0f;
		}else if(setddpi % 1.0f > 0.2f && setddpi % 1.0f <= 0.5f){
			dpi += 0.5f;
		}else{
			dpi += setddpi % 1.0f;
		}
		Debug.Log(string.Format("倍率は{0}_補正後{1}",setddpi,dpi));
		return dpi;
	}

	//Androidバックキーで終了する時のメッセージ
	public static string getAndroidBackKeyMessage(){
		//文章
		string messege = "アプリを終了しますか？";
		// Any system language other than Japanese gets the English text, which contains line
		// breaks.
		if(Application.systemLanguage != SystemLanguage.Japanese) messege = "Are you sure\nyou want to\nquit the App？";
		return messege;
	}

	//SNS_Publishテキスト
	public static string getSnsText(){
		string sns_text = "";
		//端末の言語を取得し、言語ごとにSNSに表示するテキスト内容変更
		if(Application.systemLanguage == SystemLanguage.Japanese){
			sns_text = "プレイするたび姿をかえる不思議な迷路を駆け抜けろ！3DアクションゲームApp!ユニティちゃんと不思議な迷路！みんな遊んでね！";
		}else{
			sns_text = "3D Action Game App! UnityChan In WonderMaze is fun! Let's play , you all!";
		}
		return sns_text;
	}

	//SNS_Publish_URL
	public static string getSnsURL(){
		string sns_url = "";
		//追加URL
		if(Application.systemLanguage == SystemLanguage.Japanese){
			sns_url = "https://itunes.apple.com/jp/app/unitychan-in-wondermaze/idXXXXXXXXX?mt=8";
		}else{
			sns_url = "https://itunes.apple.com/us/app/unitychan-in-wondermaze/idXXXXXXXXX?mt=8";
		}
		return sns_url;
	}
}

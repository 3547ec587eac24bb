/*
 * Shows one modal dialog at a time as a full-screen overlay drawn with Unity's immediate-mode GUI,
 * reached through a lazily created singleton. showDialog records the type and text, fills the
 * localized button titles through setButtonTitle, sets the showing flag and may freeze game time.
 * OnGUI then redraws the overlay every frame, choosing a layout from screen orientation and dialog
 * type and a button set from the type. Every closing path ends in removeDialog, which clears the
 * flags, restores time scale and runs the registered callback once. Start must run before the
 * first OnGUI, because it creates the dark background and picks the skin and pixel sizes.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>Callbackメソッド</summary>
public delegate void DialogRemoveCallback();

/// <summary>Dialogパネルを表示するクラス</summary>
public class DialogScript: MonoBehaviour {

	/// <summary>ダイアログの種続き</summary>
	public enum DialogType
	{
		YesNoButton, 	//Yes Noの2つのボタン
		OkButton,		//OKボタンのみ
		Reset,			//ゲームデータリセット
		Review,			//レビューを求めるダイアログ
		UnisonApp,		//おすすめのアプリ
		/// <summary>
		/// AndroidBackKey shares the YesNoButton titles, but in OnGUI its first button runs the
		/// registered callback and its second drops it, which is the reverse of YesNoButton.
		/// </summary>
		AndroidBackKey	//Androidの戻るボタン
	};

	//遷移先がAppStoreの場合のURLスキーム
	//itms-apps://itunes.apple.com/app/（AppID）
	////遷移先がGooglePlayの場合のURLスキーム
	//market://details?id=（ApplicationID）

	/// <summary>アプリ列挙型</summary>
	public enum AppNo
	{
		/// <summary>
		/// These values only select a link in onPushUnisonAppButton; they are not indexes into
		/// _unisonAppTitle, so the DF button shows title 9 and the FS button shows title 0.
		/// </summary>
		HP,	//ホームページ
		FS,	//Fantastic Steps
		CB,	//Can you hear me
		MC,	//MusicalChair 
		RK,	//RefuelKing
		DR,	//Danger Roll
		HS,	//ハイパーセンス
		CH,	//Cockroach Hunter  ゴキブリハンター
		II,	//Issene no Iti Game AKA いっせいのいちゲーム
		GL,	//Gimme Rhythm
		DF, //DPadFighter
	};

	/// <summary>SingletonにするためにPrivateにする</summary>
	private static DialogScript _instance;

	/// <summary>インスタンスを取得する</summary>
	public static DialogScript _Instance {
		get {
			// If no instance exists, a new GameObject is created to carry the component; when that
			// component's Start runs, it assigns itself to _instance again.
			if( _instance == null ){
				GameObject go  = new GameObject("_Dialog_");
				_instance = go.AddComponent<DialogScript>();
			}
			return _instance;
		}
	}	

	/// <summary>iPhone5のGUISkin</summary>
	[SerializeField]
	private GUISkin _guiSkin;

	/// <summary>iPadのGUISkin</summary>
	[SerializeField]
	private GUISkin _guiSkinIpad;

	/// <summary>現在のGUISkin</summary>
	private GUISkin _currentGuiSkin;

	/// <summary>
	/// Both are 1x1 textures stretched over the whole screen by DrawTexture: the first is made in
	/// Start, the second lazily in showDialog on the first UnisonApp request.
	/// </summary>
	private Texture2D _background;			//半透明背景色
	private Texture2D _backgroundUnisonApp;	//半透明背景色UnisonApp

	/// <summary>ダイアログを表示中かどうか</summary>
	private bool _isShowDialog = false;
	/// <summary>ダイアログを表示中かどうか</summary>
	public bool _IsShowDialog {
		get { return _isShowDialog; }
	}

	/// <summary>MazeAppScript</summary>
	private MazeAppScript _appScript = null;

	/// <summary>
	/// Time is frozen only when this is true and the scene is "stage1", but removeDialog always
	/// sets Time.timeScale back to 1.
	/// </summary>
	public bool _isStopTime = true;

	/// <summary>ボタンブロック</summary>
	private bool _isButtonBlock = false;

	/// <summary>ダイアログに表示する文言</summary>
	private string _dialogText;

	/// <summary>
	/// Holds ten entries, filled by setButtonTitle and read by index 0 to 9 in OnGUI; it must exist
	/// before a UnisonApp dialog is drawn.
	/// </summary>
	private String[] _unisonAppTitle;

	/// <summary>ボタンの高さ</summary>
	private int _buttonHeight;

	/// <summary>ロゴ幅</summary>
	private int _logoWidth;

	/// <summary>ダイアログ幅</summary>
	private int _dialogWidth;

	/// <summary>ダイアログ高さ</summary>
	private int _dialogHeight;

	/// <summary>
	/// Drives the titles, the background, the layout and the button set, and stays unchanged until
	/// the next accepted showDialog.
	/// </summary>
	private DialogScript.DialogType _currentDialogType;

	/// <summary>左上のボタンタイトル</summary>
	private string _okButtonTitle;

	/// <summary>右上のボタンタイトル</summary>
	private string _cancelButtonTitle;

	/// <summary>コールバック</summary>
	public event DialogRemoveCallback _DialogRemoveCallback;


	/// <summary>ダイアログを表示する</summary>
	/// <param name="type">DialogType</param>
	/// <param name="text">DialogText</param>
	public void showDialog( DialogScript.DialogType type, string text )
	{
		// A call made while a dialog is visible is ignored entirely: type, text and sound stay as
		// they were.
		if ( _isShowDialog == false ) {

			//おすすめアプリ
			if( type == DialogType.UnisonApp ){
				//半透明背景色
				if( _backgroundUnisonApp == null ){
					_backgroundUnisonApp = new Texture2D( 1, 1, TextureFormat.ARGB32, false );
					_backgroundUnisonApp.SetPixel( 0, 0, new Color( 0.9f, 0.9f, 0.9f, 0.4f ) );
					_backgroundUnisonApp.Apply();
				}
				// setButtonTitle writes into this array for UnisonApp, so it must be allocated
				// before that call.
				if( _unisonAppTitle == null )
				{
					_unisonAppTitle = new String[10];
				}
			}
			SoundPlayer._Instance.PlaySeOne("SE_ok");
			_currentDialogType = type;
			_dialogText = text;
			// Must follow the assignment of _currentDialogType, because setButtonTitle switches on
			// it.
			setButtonTitle();
			_isShowDialog = true;
			// Both operands are bool, so the non-short-circuit & gives the same result as &&.
			if( Application.loadedLevelName == "stage1" & _isStopTime){
				Time.timeScale = 0;
			}
		}
	}

	/// <summary>
	/// Japanese system language gets Japanese titles and every other language gets English. Types
	/// with one button leave the cancel title empty because OnGUI never draws a second button for
	/// them.
	/// </summary>
	private void setButtonTitle()
	{
		//nihongo
		if( Application.systemLanguage == SystemLanguage.Japanese ){
			switch( _currentDialogType ) {
				case DialogType.YesNoButton:
				case DialogType.AndroidBackKey:
					_okButtonTitle = "やめる";
					_cancelButtonTitle = "やめない";
					break;
				case DialogType.OkButton:
					_okButtonTitle = "OK";
					_cancelButtonTitle = string.Empty;
					break;
				case DialogType.Reset:
					_okButtonTitle = "けす";
					_cancelButtonTitle = "けさない";
					break;
				case DialogType.Review:
					_okButtonTitle = "おっけー！";
					_cancelButtonTitle = "むり！";
					break;
				case DialogType.UnisonApp:
					_okButtonTitle = "とじる";
					_cancelButtonTitle = string.Empty;
					_unisonAppTitle[0] = "階段踏み外したら死亡";
					_unisonAppTitle[1] = "ブラジルの人！聞？";
					_unisonAppTitle[2] = "イス鳥ゲーム";
					_unisonAppTitle[3] = "ガソリンぴったり給油";
					_unisonAppTitle[4] = "あぶない玉ころがし";
					_unisonAppTitle[5] = "超感覚";
					_unisonAppTitle[6] = "ゴキブリコイコイ";
					_unisonAppTitle[7] = "いっせいのいちゲーム";
					_unisonAppTitle[8] = "リズムでおさんぽ";
					_unisonAppTitle[9] = "十字キーファイター";
					break;
			}
		}
		else {
			switch( _currentDialogType ) {
				case DialogType.YesNoButton:
				case DialogType.AndroidBackKey:
					_okButtonTitle = "Quit";
					_cancelButtonTitle = "Continue";
					break;
				case DialogType.OkButton:
					_okButtonTitle = "OK";
					_cancelButtonTitle = string.Empty;
					break;
				case DialogType.Reset:
					_okButtonTitle = "Remove";
					_cancelButtonTitle = "Cancel";
					break;
				case DialogType.Review:
					_okButtonTitle = "OK!";
					_cancelButtonTitle = "No";
					break;
				case DialogType.UnisonApp:
					_okButtonTitle = "Close";
					_cancelButtonTitle = string.Empty;
					_unisonAppTitle[0] = "FantasticSteps";
					_unisonAppTitle[1] = "Can you hear me?";
					_unisonAppTitle[2] = "MusicalChairs";
					_unisonAppTitle[3] = "Refuel King";
					_unisonAppTitle[4] = "Rolling Ball";
					_unisonAppTitle[5] = "Hyper Sense";
					_unisonAppTitle[6] = "CockroachHunter";
					_unisonAppTitle[7] = "IsseinoitiGame";
					_unisonAppTitle[8] = "Beat Bears";
					_unisonAppTitle[9] = "D-Pad Fighter";
					break;
			}
		}
	}

	/// <summary>
	/// The flags are cleared before the callback runs, so the callback can open another dialog.
	/// Invoking the event runs every handler added with +=, and nulling it afterwards makes the
	/// registration one-shot.
	/// </summary>
	private void removeDialog()
	{
		_isShowDialog = false;
		_isButtonBlock = false;
		Time.timeScale = 1;

		// Callbackの実行
		if ( _DialogRemoveCallback != null ) {
			_DialogRemoveCallback();
			_DialogRemoveCallback = null;
		}
	}

	/// <summary>Start</summary>
	private void Start () {

		//半透明背景色
		_background = new Texture2D( 1, 1, TextureFormat.ARGB32, false );
		_background.SetPixel( 0, 0, new Color( 0f, 0f, 0f, 0.6f ) );
		_background.Apply();

		//AppScriptの取得
		_appScript = Camera.main.GetComponent<MazeAppScript>();

		//Constants変数の代入
		if( Constants.GetIosDeviceType == Constants.IosDeviceType.kIosDeviceIpadRetina )
		{
			// The retina iPad gets larger sizes and its own skin; every other device uses 640x440
			// with a 320 logo and differs only in button height.
			Debug.Log( "iPadリターナディスプレイです" );
			_currentGuiSkin = _guiSkinIpad;
			_buttonHeight = 280;
			_logoWidth = 500;
			_dialogWidth = 1400;
			_dialogHeight = 965;
		}
		else if( Constants.GetIosDeviceType == Constants.IosDeviceType.kIosDeviceIPad )
		{
			Debug.Log( "iPadノーマルディスプレイです" );
			_currentGuiSkin = _guiSkin;
			_buttonHeight = 190;
			_logoWidth = 320;
			_dialogWidth = 640;
			_dialogHeight = 440;
		}
		else
		{
			Debug.Log ( "iPhoneディスプレイです" );
			_currentGuiSkin = _guiSkin;
			_logoWidth = 320;
			_dialogWidth = 640;
			_dialogHeight = 440;


			// Button height is 100 plus the scaled ad height, truncated: with an ad height of 50
			// and a magnification of 1.25 it is 100 + (int)62.5 = 162.
			if( Constants.GetIosDeviceType == Constants.IosDeviceType.Android )
			{
				Debug.Log( "アンドロイド" );
				//100ボタン
				//50rect.height
				_buttonHeight = 100 + (int)( Constants.AndroidAdHeight * Constants.getDisplayMagnification() );
			}
			else
			{
				// This branch is taken for every device type other than Android and the two iPad
				// types, and it uses the tablet ad height.
				Debug.Log( "アンドロイドタブレット" );
				_buttonHeight = 100 + (int)( Constants.AndroidTabletAdHeight * Constants.getDisplayMagnification() );
			}
		}

		//Singleton
		_instance = gameObject.GetComponent<DialogScript>();
	}

	/// <summary>OnGUI</summary>
	void OnGUI()
	{
		// While no dialog is shown, nothing is drawn and no input is handled.
		if( _isShowDialog == false ) { return; }

		GUI.skin = _currentGuiSkin;
		// In Unity, a lower GUI.depth is drawn on top of OnGUI calls with a higher value, so this
		// constant decides what the overlay covers.
		GUI.depth = Constants.DialogGuiDepth;

		//おすすめアプリ
		if( _currentDialogType == DialogType.UnisonApp ){
			GUI.DrawTexture( new Rect(0, 0, Screen.width, Screen.height), _backgroundUnisonApp);
		}
		else {
			GUI.DrawTexture( new Rect(0, 0, Screen.width, Screen.height), _background);
		}


		//横向きの場合
		if( Screen.orientation == ScreenOrientation.LandscapeLeft || Application.platform == RuntimePlatform.OSXEditor || Screen.orientation == ScreenOrientation.LandscapeRight ) {


			//おすすめアプリ1520pixel
			if( _currentDialogType == DialogType.UnisonApp ){
				
				// The landscape (or macOS editor) app grid fills the screen above the button
				// strip: a title row, then two rows of four icon buttons separated by flexible
				// spaces.
				GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height - _buttonHeight));
				GUILayout.BeginVertical();
				GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				// The title button calls stageLevelUp, which has an effect only in the
				// stageSelection scene.
				if( GUILayout.Button("Brightfield's Apps","title") )
				{
					stageLevelUp();
				}
				
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				
				GUILayout.FlexibleSpace();
				GUILayout.BeginHorizontal();

				GUILayout.FlexibleSpace();
				if( GUILayout.Button(_unisonAppTitle[9],"iconDF") )
				{
					onPushUnisonAppButton( DialogScript.AppNo.DF );
				}
				
				GUILayout.FlexibleSpace();
				if( GUILayout.Button(_unisonAppTitle[0],"iconFS") )
				{
					onPushUnisonAppButton( DialogScript.AppNo.FS );
				}
				GUILayout.FlexibleSpace();

				if( GUILayout.Button(_unisonAppTitle[8],"iconGL") )
				{
					onPushUnisonAppButton( DialogScript.AppNo.GL );
				}

				GUILayout.FlexibleSpace();
				//CB
				if( GUILayout.Button(_unisonAppTitle[1], "iconCB") )
				{
					onPushUnisonAppButton( DialogScript.AppNo.CB );
				}
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				
				GUILayout.FlexibleSpace();
				GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				//MC
				if( GUILayout.Button(_unisonAppTitle[2], "iconMC") )
				{
					onPushUnisonAppButton( DialogScript.AppNo.MC );
				}
				
				GUILayout.FlexibleSpace();
				//RK
				if( GUILayout.Button(_unisonAppTitle[3], "iconRK") )
				{
					onPushUnisonAppButton( DialogScript.AppNo.RK );
				}

				GUILayout.FlexibleSpace();
				//CH
				if( GUILayout.Button(_unisonAppTitle[6], "iconCH") )
				{
					onPushUnisonAppButton( DialogScript.AppNo.CH );
				}
				GUILayout.FlexibleSpace();
				//DR
				if( GUILayout.Button(_unisonAppTitle[4], "iconDR") )
				{
					onPushUnisonAppButton( DialogScript.AppNo.DR );
				}
				
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				
				GUILayout.FlexibleSpace();
				GUILayout.EndVertical();
				GUILayout.EndArea();
			}
			else {

				// The logo and the text box form one block centered horizontally. Example with a
				// 1136x640 screen, a logo of 320, a dialog of 640x440 and a button height of 175:
				// the logo area is 320 + (1136 - 320 - 640) / 2 = 408 wide, and the top is (640 -
				// 175 - 440) / 2 = 12 after integer division.
				GUILayout.BeginArea( new Rect( 0, ( Screen.height - _buttonHeight - _dialogHeight ) / 2, _logoWidth + ( Screen.width - _logoWidth - _dialogWidth ) / 2, _dialogHeight ) );
				GUILayout.BeginVertical();
				GUILayout.FlexibleSpace(); //上の余白
				GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace(); //左の余白
				// The flexible space on the left pushes the logo to the right edge of its area, so
				// it sits directly beside the text box.
				GUILayout.Label(string.Empty, "dialogLogo");
				GUILayout.EndHorizontal();
				GUILayout.FlexibleSpace(); //下の余白
				GUILayout.EndVertical();
				GUILayout.EndArea();
				
				//テキストと上部にborderをつけました。
				GUILayout.BeginArea( new Rect( ( Screen.width - _logoWidth - _dialogWidth ) / 2 + _logoWidth, ( Screen.height - _buttonHeight - _dialogHeight ) / 2, _dialogWidth, _dialogWidth  ) );
				GUILayout.Label( _dialogText, "dialogUiL");
				GUILayout.EndArea();
			}

		} else if( _currentDialogType == DialogType.UnisonApp ){

			//おすすめアプリ1136pixel	
			GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height - _buttonHeight));
			// In portrait, the same eight app buttons are laid out in rows of two, three and three
			// to fit the narrower screen.
			GUILayout.BeginVertical();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if( GUILayout.Button("Brightfield's Apps","title") )
			{
				stageLevelUp();
			}

			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if( GUILayout.Button(_unisonAppTitle[9],"iconDF") )
			{
				onPushUnisonAppButton( DialogScript.AppNo.DF );
			}
			
			GUILayout.FlexibleSpace();
			if( GUILayout.Button(_unisonAppTitle[0],"iconFS") )
			{
				onPushUnisonAppButton( DialogScript.AppNo.FS );
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if( GUILayout.Button(_unisonAppTitle[8],"iconGL") )
			{
				onPushUnisonAppButton( DialogScript.AppNo.GL );
			}
			GUILayout.FlexibleSpace();
			//CB
			if( GUILayout.Button(_unisonAppTitle[1], "iconCB") )
			{
				onPushUnisonAppButton( DialogScript.AppNo.CB );
			}
			GUILayout.FlexibleSpace();
			//MC
			if( GUILayout.Button(_unisonAppTitle[2], "iconMC") )
			{
				onPushUnisonAppButton( DialogScript.AppNo.MC );
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			//RK
			if( GUILayout.Button(_unisonAppTitle[3], "iconRK") )
			{
				onPushUnisonAppButton( DialogScript.AppNo.RK );
			}
			GUILayout.FlexibleSpace();
			//CH
			if( GUILayout.Button(_unisonAppTitle[6], "iconCH") )
			{
				onPushUnisonAppButton( DialogScript.AppNo.CH );
			}
			GUILayout.FlexibleSpace();
			//DR
			if( GUILayout.Button(_unisonAppTitle[4], "iconDR") )
			{
				onPushUnisonAppButton( DialogScript.AppNo.DR );
			}

			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();

			GUILayout.EndVertical();
			GUILayout.EndArea();
		}else{
			
			//縦画面
			//上側
			GUILayout.BeginArea( (new Rect( 0, ( Screen.height - _dialogHeight - _logoWidth - _buttonHeight ) / 2, Screen.width, _dialogWidth )) );
			// In portrait, the text and the logo are stacked and the stack is centered above the
			// buttons. With a height of 1136, a dialog of 440, a logo of 320 and a button height
			// of 175, the top is (1136 - 440 - 320 - 175) / 2 = 100 and the logo starts at 540.
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			//テキストと上部にborderをつけました。
			GUILayout.Label( _dialogText, "dialogUiP");
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
			
			//テキストの下に配置
			GUILayout.BeginArea( (new Rect( 0, ( Screen.height - _dialogHeight - _logoWidth - _buttonHeight ) / 2 + _dialogHeight, Screen.width, _logoWidth )) );
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(string.Empty, "dialogLogo");
			GUILayout.FlexibleSpace();
			
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
		}
		
		//ボタン
		GUILayout.BeginArea( (new Rect( 0, Screen.height - _buttonHeight, Screen.width, 100 )) );
		// The strip starts _buttonHeight above the bottom edge and is 100 tall; the flexible
		// spaces on both sides of the switch center the buttons.
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		switch( _currentDialogType ) {
			case DialogType.YesNoButton:
				if( GUILayout.Button( _okButtonTitle, "dialogButton"  ) ) {
					// Clearing the callback before removeDialog means the caller's callback is
					// dropped rather than run; the back-button coroutine then runs on the
					// MazeAppScript found on the main camera in Start.
					_DialogRemoveCallback = null;	//OKボタンで次のシーンに行くのでコールバック不要
					removeDialog();
					StartCoroutine( _appScript.onPushBackButton() );
				}
				GUILayout.FlexibleSpace();
				if( GUILayout.Button( _cancelButtonTitle, "dialogButton" ) ) {
					removeDialog();
				}
				break;
			case DialogType.OkButton:
				if( GUILayout.Button( _okButtonTitle, "dialogButton" ) ) {
					removeDialog();
				}
				break;
			case DialogType.Reset:
				if( GUILayout.Button( _okButtonTitle, "dialogButton" ) ) {
					// Confirming a reset deletes the high score, the quest level and both review
					// keys, saves them, starts the StageSelection reset coroutine and only then
					// closes the dialog.
					SoundPlayer._Instance.PlaySeOne("SE_cancel");

					// ハイスコア削除
					if( PlayerPrefs.HasKey(Constants.HiscoreSaveKey) == true ) {
						PlayerPrefs.DeleteKey(Constants.HiscoreSaveKey);
					}

					// レベル削除
					if( PlayerPrefs.HasKey(Constants.PlayerQuestLevelKey) == true ) {
						PlayerPrefs.DeleteKey(Constants.PlayerQuestLevelKey);
					}

					if( PlayerPrefs.HasKey(Constants.IsReviewRequestKey) == true ) {
						PlayerPrefs.DeleteKey(Constants.IsReviewRequestKey);
					}
					if( PlayerPrefs.HasKey(Constants.ReviewDisplayRateKey) == true ) {
						PlayerPrefs.DeleteKey(Constants.ReviewDisplayRateKey);
					}

					PlayerPrefs.Save();
					StartCoroutine( Camera.main.GetComponent<StageSelection>().ResetStageLevel() );
					removeDialog();
				}

				GUILayout.FlexibleSpace();
				if( GUILayout.Button( _cancelButtonTitle, "dialogButton" ) ) {
					removeDialog();
				}
				break;
			case DialogType.Review:
				// Review draws the cancel title on the left and the OK title on the right, the
				// opposite order to the other two-button types.
				if( GUILayout.Button( _cancelButtonTitle, "dialogButton" ) ) {
					removeDialog();
				}
				GUILayout.FlexibleSpace();
				if( GUILayout.Button( _okButtonTitle , "dialogButton" ) ) {
					// The dialog is closed first, so time scale and the callback are restored
					// before the review link opens.
					removeDialog();
					gotoReview();
				}
				break;
			case DialogType.UnisonApp:
				if( GUILayout.Button( _okButtonTitle , "dialogButton"  ) ) {
					// While a fade runs, the press is ignored; break leaves the switch and the
					// rest of OnGUI still closes the layout groups.
					if( FadeManager.Instance._IsFade ) { break; }

					// The dialog is not removed here; the coroutine closes it after the fade
					// starts.
					StartCoroutine( closeUnisonAppsView() );
				}
				break;
			case DialogType.AndroidBackKey:
				//OKボタン
				if( GUILayout.Button( _okButtonTitle, "dialogButton"  ) ) {
					removeDialog();
				}
				//キャンセルボタン
				GUILayout.FlexibleSpace();
				if( GUILayout.Button( _cancelButtonTitle, "dialogButton" ) ) {
					// Cancel on the back-key dialog drops the callback, while its OK button lets
					// removeDialog run it.
					_DialogRemoveCallback = null;
					removeDialog();
				}
				break;
		}

		GUILayout.FlexibleSpace();
		
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}

	/// <summary>
	/// Starts the cut-in and sound, waits, then fades out and closes the dialog. WaitForSeconds
	/// runs on scaled time, so this finishes only while Time.timeScale is above zero.
	/// </summary>
	IEnumerator closeUnisonAppsView(){
		FadeManager.Instance.cutIn();
		SoundPlayer._Instance.PlaySeOne("SE_cancel");

		// The fade flag is checked once, so this waits at most one frame, not until the fade ends.
		if( FadeManager.Instance._IsFade ){
			yield return null;
		}
		
		yield return new WaitForSeconds( 0.1f );
		FadeManager.Instance.FadeOut();
		
		removeDialog();
	}

	/// <summary>レビュー用の画面に遷移する</summary>
	void gotoReview()
	{
		// Counts accepted review requests, starting from 0 when the key is missing: the first
		// accept stores 1. The Reset dialog deletes this key again.
		int reviewDisplayRate = PlayerPrefs.GetInt( Constants.ReviewDisplayRateKey, 0 );

		PlayerPrefs.SetInt( Constants.ReviewDisplayRateKey, ++reviewDisplayRate );
		PlayerPrefs.Save();

		//遷移先がGooglePlayの場合のURLスキーム
		//market://details?id=（ApplicationID）
		string url = "market://details?id=YOUR_MAZE_PACKAGE_ID";
		Application.OpenURL( url );
	}

	/// <summary>おすすめアプリボタンを押した時の処理</summary>
	/// <param name="appNo">App no.</param>
	public void onPushUnisonAppButton( AppNo appNo )
	{
		// Presses are ignored during a fade. _isButtonBlock is set here and cleared again by
		// removeDialog at the end of this method.
		if( _isButtonBlock ) { return; }
		if( FadeManager.Instance._IsFade == true ) { return; }

		_isButtonBlock = true;

		// Each value opens its own store or web link. An AppNo without a case opens nothing, but
		// the dialog still closes.
		switch( appNo ) {
			case AppNo.HP:
				Application.OpenURL("http://blog.example/brightfield/entry-12022618736.html");
				break;
			case AppNo.FS:
				Application.OpenURL( "itms-apps://itunes.apple.com/app/idYOUR_FS_APP_ID" );
				break;
			case AppNo.CB:
				Application.OpenURL( "itms-apps://itunes.apple.com/app/idYOUR_CB_APP_ID" );
				break;
			case AppNo.MC:
				Application.OpenURL( "itms-apps://itunes.apple.com/app/idYOUR_MC_APP_ID" );
				break;
			case AppNo.RK:
				Application.OpenURL( "itms-apps://itunes.apple.com/app/idYOUR_RK_APP_ID" );
				break;
			case AppNo.DR:
				Application.OpenURL( "itms-apps://itunes.apple.com/app/idYOUR_DR_APP_ID" );
				break;
			case AppNo.HS:
				Application.OpenURL( "itms-apps://itunes.apple.com/app/idYOUR_HS_APP_ID" );
				break;
			case AppNo.CH:
				Application.OpenURL( "itms-apps://itunes.apple.com/app/idYOUR_CH_APP_ID" );
				break;
			case AppNo.II:
				Application.OpenURL( "itms-apps://itunes.apple.com/app/idYOUR_II_APP_ID" );
				break;
			case AppNo.GL:
				Application.OpenURL( "itms-apps://itunes.apple.com/app/idYOUR_GL_APP_ID" );
				break;
			case AppNo.DF:
				Application.OpenURL( "https://play.google.com/store/apps/details?id=YOUR_DF_PACKAGE_ID&hl=ja" );
				break;
		}

		//ダイアログ削除
		removeDialog();
	}

	/// <summary>
	/// Level-up is forwarded to the StageSelection on the main camera only in the "stageSelection"
	/// scene; in any other scene this does nothing.
	/// </summary>
	private void stageLevelUp() {
		
		if( Application.loadedLevelName == "stageSelection" ) {
			Camera.main.GetComponent<StageSelection>().stageLevelUp();
		}
	}
}

/*
 * Runs one maze round from start to result screen, then lets the player replay, move on or leave.
 * Start locks the screen orientation, sizes the ad gaps, loads saved progress and the chosen
 * stage, then starts initMaze. initMaze calls setStageData, createMazeData, creatMaze and
 * createSphere in that order, plays the opening and then hands control to the player. Update
 * counts down time from _endTime, and LossPower and the two Get…RecoveryItems methods, called from
 * other components, change HP and time. GoodEnd or BadEnd ends the round: each scores it, writes
 * progress and high score to PlayerPrefs, and opens the result view that OnGUI draws. Shared flags
 * such as _gameEndFlag, _isOpeningProcess, _isStopEnemy and _isButtonPushBlock decide what input
 * and timing are live at each moment.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Uses GetComponent on its own GameObject to reach an AudioSource, a Skybox, HPBer and
/// CameraViewScript, and IOSPluginsScript for the share buttons, so those components must sit next
/// to it.
/// </summary>
public class MazeAppScript : MonoBehaviour {
	
	/// <summary>
	/// Seeded with Environment.TickCount in Start. It picks wall start points, the goal corner,
	/// spawn cells and random enemy sprites. UnityEngine.Random is used only to shuffle the app
	/// icons.
	/// </summary>
	private System.Random _random;
	/// <summary>
	/// Set by GoodEnd and BadEnd and cleared by initMaze. While it is true, Update only refreshes
	/// the HP and time labels, so CheckTime cannot end the round a second time.
	/// </summary>
	private bool _gameEndFlag = false;
	/// <summary>
	/// Two-digit stage code: the tens digit is the area (1–6) and the units digit is the level
	/// inside the area (0–2). For example 21 is area 2, second level, shown as "STAGE2-2".
	/// </summary>
	private int _stageData;
	/// <summary>
	/// Highest unlocked stage, counted 1-based across areas at three per area. Read with a default
	/// of 1; the value 1 makes initMaze run the tutorial.
	/// </summary>
	private int _playerQuestLevel;
	
	//敵
	private GameObject _enemy2dPrf_a;
	[SerializeField]
	private GameObject _spherePrf;
	[SerializeField]
	private GameObject _wallPrf;
	
	////////////// UI周り ///////////
	
	//ハイスコア
	private int _hiScore;
	
	//GUIテキスト
	private GameObject _GUIText;
	
	//ゴール
	private GameObject _goal;
	[SerializeField]
	private GameObject _goalMarker;
	
	//ユニティちゃんのアニメーター
	private Animator _unitychanAnimator;
	//フェードオブジェクト
	private FadeManager _fadeManager;
	//AdMobプラグイン
	private AdMobManager	_adMobManager;

	/// <summary>
	/// Rebuilt on every setBgm call and indexed by the static _bgmNumber.
	/// </summary>
	private string[] _bgmPath;

	[SerializeField]
	private GameObject _unitychan;
	[SerializeField]
	private GameObject _unitychanMesh;
	[SerializeField]
	private GameObject _unitychanReference;
	public GameObject _EffectGoal;
	public GameObject _EffectDestroy;
	public GameObject _EffectItem;
	public GameObject _EffectDamage;
	/// <summary>
	/// Holds at most one live effect instance; showGameEffect destroys it before creating the next.
	/// </summary>
	private GameObject _gameEffectObj;
	/// <summary>
	/// Pending delayed-destroy coroutine for _gameEffectObj, kept so a newer effect can stop it
	/// before it destroys the wrong object.
	/// </summary>
	private IEnumerator _effectDestroyCoroutine;
	/// <summary>
	/// True for 0.4 s after an effect starts; showGameEffect drops any request made during that
	/// window.
	/// </summary>
	private bool _isShowEffect = false;
	private HPBer _hpBer_C;
	
	//プレイヤーのパワー
	public int _Power = Constants.PlayerHP;
	//プレイヤーの体力ゲージ
	public GUIText _HPTexture;
	
	//制限時間
	private int _GameTime = Constants.GameTime;
	public GUIText _TimeTexture;
	
	//プレイヤーの残り時間
	private int _playerTime = Constants.GameTime;
	/// <summary>
	/// Absolute time, in whole seconds of Time.time, at which the round runs out. If the limit were
	/// 60 and the opening ended at Time.time 12.7, it would be 72; at Time.time 30.2 _playerTime
	/// would then be 72 − 30 = 42.
	/// </summary>
	private int _endTime = Constants.GameTime;
	
	public int _StageData {
		get {
			return _stageData;
		}
	}
	
	//迷路のサイズ
	private int _mazeSize = 5;
    /// <summary>
    /// Cells per maze side. The wall grid has 4 * _MazeSize + 2 squares per side, with one wall
    /// unit per true square.
    /// </summary>
    public int _MazeSize {
		get {
			return _mazeSize;
		}
		set {
			_mazeSize = value;
		}
	}

	private float _mazeLevel = 10f;
    /// <summary>
    /// Weight applied to remaining HP in both score formulas.
    /// </summary>
    public float _MazeLevel {
		get {
			return _mazeLevel;
		}
		set {
			_mazeLevel = value;
		}
	}
	
	//ステージ番号
    [SerializeField]
    private GUIText _stageNoText;

	/// <summary>
	/// This and the two fields below are replaced per area in setStageData.
	/// </summary>
	private Texture _groundTexture;
	private Texture _wallTexture;
	private Material _skyMaterial;
	
	[SerializeField]
	private GameObject _ground;
	
	//アイテム
	[SerializeField]
	private GameObject _itemClock;
	[SerializeField]
	private GameObject _itemLife1;
	[SerializeField]
	private GameObject _itemLife2;
	[SerializeField]
	private GameObject _itemText;
	/// <summary>
	/// Viewport positions for the large floating "+n"/"−n" text; Start places them higher in
	/// portrait than in landscape.
	/// </summary>
	private Vector3 _itemValueGuiPosition;
	private Vector3 _damageValueGuiPosition;
	
	//リザルト関連
	private Texture2D _resultBackground;
	
	[SerializeField]
	private GUISkin _gameOverViewSkin;
	[SerializeField]
	private GUISkin _gameOverViewSkinIpad;
	/// <summary>
	/// After Start this is the only reference to a result-view skin, because both serialized skins
	/// are set to null there.
	/// </summary>
	private GUISkin _currentGuiSkin;
	/// <summary>
	/// True while OnGUI draws the result view. setShowUnisonAppsName must have filled the icon
	/// arrays before this turns true.
	/// </summary>
	private bool _isShowGameOverView = false;
	/// <summary>
	/// Turns on the "next" button; initMaze resets it for each new round.
	/// </summary>
	private bool _isShowNextButton = false;
	/// <summary>
	/// Set by the first press of a result button so later presses are ignored. initMaze or
	/// removeUnisonAppViewCallback clears it.
	/// </summary>
	private bool _isButtonPushBlock = false;
	/// <summary>
	/// Pixels left empty under the result view, computed in Start from the display magnification.
	/// </summary>
	private int _guiAdSpace;
	/// <summary>
	/// 300 on tablets and 130 elsewhere. drawGameOverView compares it with 300 to choose the tablet
	/// icon spacing.
	/// </summary>
	private int _unisonAdSpace;
	/// <summary>
	/// Five icon style keys and their captions from setShowUnisonAppsName; only index 0 is drawn
	/// here. initMaze sets both arrays to null.
	/// </summary>
	private string[] _showUnisonAppNameKey;
	private string[] _showUnisonAppName;
	private string _gameOverTitle;
	private string _gameOverScore;
	/// <summary>
	/// Result view opacity from 0 to 1, raised by fadeinGameOverViewAlpha and reset to 0 by
	/// initMaze.
	/// </summary>
	private float  _gameOverViewAlpha = 0;
	
	[SerializeField]
	private GameObject _joystick;
	[SerializeField]
	private GUITexture _joystickBackground;
	
	//開始演出後に制御を許可するフラグ
	private bool _isOpeningProcess = true;
	public bool _IsOpeningProcess {
		get {
			return _isOpeningProcess;
		}
	}
	//「STAR」テキストが出現するまでは敵を停止させる
	private bool _isStopEnemy = true;
	public bool _IsStopEnemy {
		get {
			return _isStopEnemy;
		}
	}
	
	//配置する敵の数
	private int _mazeEnemyNumber;
	
	//配置するアイテムの数
	private int _mazeItemNumber;
	
	//配置する補正ウォールの数
	private int _mazeCorrectionWallNumber;
	
	//現在BGMの番号	
    private static int _bgmNumber = 0;
	
	//ダメージ中フラグ
	private bool _isDamaging = false;
	public bool _IsDamaging {
		get {
			return _isDamaging;
		}
	}
	//ダメージの硬直中フラグ
	private bool _isDamageStopMove = false;
	public bool _IsdamageStopMove {
		get {
			return _isDamageStopMove;
		}
	}
	
	//インタースティシャル広告表示カウンタ
	private int _interstitialAdCount;
	
    /// <summary>
    /// Tells onPushPlayButton whether to rebuild the same stage or move to the next one.
    /// </summary>
    private enum _replayType {
        replay  = 10,
        next
    }
    
    //スクリーンの向き
    private enum e_screenOrientation {
        kPortrait           = 0x64,
        kPortraitUpsideDown = 0x65,
        kLandscapeRight     = 0x66,
        kLandscapeLeft      = 0x67
    }
    private e_screenOrientation _currentOrientation;

    /// <summary>
    /// Everything here runs once per scene load. Replays and "next" reuse this object and go
    /// straight to initMaze.
    /// </summary>
    void Start()
    {
        // Autorotation is limited to the orientation reported at start, so the layout chosen below
        // stays valid all session. For any other reported orientation no flag changes and
        // _currentOrientation stays 0, which equals none of the members.
        Debug.Log("MazeAppスタート");
        //画面向きの制限
        switch (Screen.orientation) {
            case ScreenOrientation.Portrait:
                Screen.autorotateToPortrait = true;
                Screen.autorotateToPortraitUpsideDown = false;
                Screen.autorotateToLandscapeLeft = false;
                Screen.autorotateToLandscapeRight = false;
                _currentOrientation = e_screenOrientation.kPortrait;
                break;
            case ScreenOrientation.PortraitUpsideDown:
                Screen.autorotateToPortrait = false;
                Screen.autorotateToPortraitUpsideDown = true;
                Screen.autorotateToLandscapeLeft = false;
                Screen.autorotateToLandscapeRight = false;
                _currentOrientation = e_screenOrientation.kPortraitUpsideDown;
                break;
            case ScreenOrientation.LandscapeRight:
                Screen.autorotateToPortrait = false;
                Screen.autorotateToPortraitUpsideDown = false;
                Screen.autorotateToLandscapeLeft = false;
                Screen.autorotateToLandscapeRight = true;
                _currentOrientation = e_screenOrientation.kLandscapeRight;
                break;
            case ScreenOrientation.LandscapeLeft:
                Screen.autorotateToPortrait = false;
                Screen.autorotateToPortraitUpsideDown = false;
                Screen.autorotateToLandscapeLeft = true;
                Screen.autorotateToLandscapeRight = false;
                _currentOrientation = e_screenOrientation.kLandscapeLeft;
                break;
        }
        // Portrait places the floating damage and item text higher (0.4/0.45 of screen height)
        // than landscape (0.3/0.35).
        if ((_currentOrientation == e_screenOrientation.kPortrait) || 
            (_currentOrientation == e_screenOrientation.kPortraitUpsideDown)) {
			_damageValueGuiPosition = new Vector3(0.5f, 0.4f, 0);
			_itemValueGuiPosition = new Vector3(0.52f, 0.45f, 0);			
		} else {
			_damageValueGuiPosition = new Vector3(0.5f, 0.3f, 0);
			_itemValueGuiPosition = new Vector3(0.52f, 0.35f, 0);			
		}
				
		// Retina iPads get a larger stage label font and the tablet skin. Both serialized skins
		// are dropped once one has been picked.
		if (Constants.GetIosDeviceType == Constants.IosDeviceType.kIosDeviceIpadRetina) {
			_guiAdSpace = Constants.BannerAdSizeIpad;
			_stageNoText.fontSize = 50;
			_unisonAdSpace = 300;
			_currentGuiSkin = _gameOverViewSkinIpad;
			_gameOverViewSkin = null;
			_gameOverViewSkinIpad = null;
		} else {
			_unisonAdSpace = 130;
			_currentGuiSkin = _gameOverViewSkin;
			_gameOverViewSkin = null;
			_gameOverViewSkinIpad = null;
			if (Constants.GetIosDeviceType == Constants.IosDeviceType.kIosDeviceIPhone6Plus) {
				_guiAdSpace = Constants.BannerAdSizeIphone6Plus;			
			} else {
				_guiAdSpace = Constants.BannerAdSizeIphone;			
			}
		}
		
		// The magnification is cut down to an integer before it scales the ad gap.
		int deviceMagnification = (int)Constants.getDisplayMagnification();
		
		// These assignments replace both ad spaces for every device type. For example, a phone
		// with magnification 3 gets a 150 px gap and an icon space of 130.
		if (Constants.GetIosDeviceType == Constants.IosDeviceType.AndroidTablet) {
			_guiAdSpace = 90 * deviceMagnification;			
			_unisonAdSpace = 300;			
		} else {
			_guiAdSpace = 50 * deviceMagnification;			
			_unisonAdSpace = 130;
		}		
        
		// The interstitial counter is stored between sessions; 0 is used when the key is absent.
		_interstitialAdCount = PlayerPrefs.GetInt(Constants.InterstitialAdCountSaveKey, 0);
		_adMobManager = AdMobManager.Instance;
		//ランダムクラス
		_random = new System.Random(Environment.TickCount);
        //GUIテキスト
        _GUIText = GameObject.Find("GUIText");
        //ゴール
        _goal = GameObject.Find("goal");
		//フェードオブジェクト
		_fadeManager = FadeManager.Instance;
        //ユニティちゃんのアニメーター
        _unitychanAnimator = _unitychan.GetComponent<Animator>();
		//HPメーターオブジェクトを取得
		_hpBer_C = GetComponent<HPBer>();
		
		// Apply uploads the single pixel so the texture can be drawn.
		_resultBackground = new Texture2D(1, 1, TextureFormat.ARGB32, false);
		_resultBackground.SetPixel(0, 0, new Color(0, 0, 0, 0.5f));
		_resultBackground.Apply();
		
		//ジョイスティックとＨＰゲージを非表示
		joystickInvalidation();
		
        //前回のスコアを読み込み
        loadPrefs();
		//選択したステージを読み込む
		_stageData = PlayerPrefs.GetInt(Constants.SelectStageKey);
		
		_playerQuestLevel = PlayerPrefs.GetInt(Constants.PlayerQuestLevelKey, 1);
		//レビュー促進を無効する
		PlayerPrefs.SetInt(Constants.IsReviewRequestKey, 0);
		
		//BGMをセットする
		setBgm();
		//マップを作る
		StartCoroutine(initMaze());
	}
	
	/// <summary>
	/// Runs every frame. The labels are refreshed first so the final HP and time remain visible
	/// after the round ends.
	/// </summary>
	void Update()
	{
		_HPTexture.text = String.Format("HP:{0}", _Power);
		_TimeTexture.text = String.Format("TIME:{0}", _playerTime);

		//ゲームが終了していれば以下の更新処理は抜ける。
		if (_gameEndFlag) {
			return;
		}

		//開始演出中は入力を受け付けないので以下の更新処理は抜ける。		
		if (_isOpeningProcess) {
			return;
		}

        //ゲーム内で経過した時間から残り時間を求める
        _playerTime = _endTime - (int)Time.time;

        //時間切れの場合ゲームオーバー演出を再生する
        CheckTime();
        
		//Androidのバックキーで「はい」「いいえ」のダイアログが出ている時はバックキー無効
 		if ((Application.platform == RuntimePlatform.Android) && !DialogScript._Instance._IsShowDialog) {
			if (Input.GetKey(KeyCode.Escape)) {
				DialogScript._Instance._DialogRemoveCallback += delegate() {
				        Application.Quit();
				    };
				DialogScript._Instance.showDialog(DialogScript.DialogType.AndroidBackKey,
					           Constants.getAndroidBackKeyMessage());
			}
		}
    }
    
    //UI描画関数
    void OnGUI()
    {
		// Redrawn on every GUI pass while the flag is set. The column reserves _guiAdSpace pixels
		// at the bottom.
		if (_isShowGameOverView) {
            GUI.skin = _currentGuiSkin;
            //リザルト画面表示
            GUILayout.BeginArea (new Rect(0, 0, Screen.width, Screen.height));
            GUILayout.BeginVertical();
			drawGameOverView();
			GUILayout.Space(_guiAdSpace);
			GUILayout.EndVertical();
			GUILayout.EndArea();
			
			//横表示の場合はユニゾンアプリインターステを描画する
			if ((_currentOrientation == e_screenOrientation.kLandscapeLeft) ||
				(_currentOrientation == e_screenOrientation.kLandscapeRight) ||
				(Application.platform == RuntimePlatform.OSXEditor)) {
				// The icon margin is 40 % of _unisonAdSpace, for example 52 px with 130 or 120 px
				// with 300.
				const int C_ICON_Y_SPACE = 15;
				float C_ICON_SIZE = _unisonAdSpace * 0.4f;
				//ユニゾンアプリのバナー表示
				GUILayout.BeginArea (new Rect(0, 0, Screen.width, 
											  Screen.height - _guiAdSpace - 90));
				// This second area ends _guiAdSpace + 90 pixels above the bottom edge and is drawn
				// over the result view.
				GUILayout.BeginVertical();
				
				GUILayout.Space(C_ICON_Y_SPACE);
				GUILayout.BeginHorizontal();
				GUILayout.Space(C_ICON_SIZE);
				// The list button goes through a fade coroutine, while the icon button opens its
				// dialog directly.
				if(GUILayout.Button("", "unisonApp")){ 
					StartCoroutine(onPushUnisonAppsButton());
				}
	
				GUILayout.FlexibleSpace();
				// Reads slot 0, which displayGameOverView fills before it turns on
				// _isShowGameOverView.
				if(GUILayout.Button(_showUnisonAppName[0], _showUnisonAppNameKey[0])){ 
					onPushUnisonAppIconButton(_showUnisonAppNameKey[0]);
				}
				GUILayout.Space(C_ICON_SIZE);
				GUILayout.EndHorizontal();

				// iPhone5の場合はスペースを減らす
				if (Constants.GetIosDeviceType == Constants.IosDeviceType.kIosDeviceIPhone5) {
					// iPhone 5 gets a fixed 5 px gap instead of flexible space.
					GUILayout.Space(5);					
				} else {
					GUILayout.FlexibleSpace();
				}
				GUILayout.EndVertical();
				GUILayout.EndArea();
			}
			
		}
		
		//ゲーム画面時の戻るボタンを表示
		if (!_isStopEnemy) {
			
            // The back strip covers the top 100 px and shows only during play.
            GUI.skin = _currentGuiSkin;

            GUILayout.BeginArea (new Rect (0, 0, Screen.width, 100));
            GUILayout.BeginHorizontal ();
			GUILayout.FlexibleSpace();
            if(GUILayout.Button("", "back")){ 
	            // The banner is shown while the quit dialog is open, and hideAdCallBack hides it
	            // again when the dialog is removed.
	            _adMobManager.ShowBanner();
				string dialogMessage = "ゲームをやめますか？";
				// Any system language other than Japanese gets the English text.
				if (Application.systemLanguage != SystemLanguage.Japanese) {
					dialogMessage = "Are you sure\nyou want to\nquit the game？";
				}
				DialogScript._Instance._DialogRemoveCallback += hideAdCallBack;
				DialogScript._Instance.showDialog(DialogScript.DialogType.YesNoButton, dialogMessage);
			}
			GUILayout.EndHorizontal ();
			GUILayout.EndArea ();
		}
    }
	
	/// <summary>
	/// Fills five icon slots, keeping the arrays if they already exist.
	/// </summary>
	private void setShowUnisonAppsName() {
		const int C_UNISON_APPS_MAX_NUMBER = 5;
		if (_showUnisonAppNameKey == null) {
			_showUnisonAppNameKey = new string[C_UNISON_APPS_MAX_NUMBER];
		}
		if (_showUnisonAppName == null) {
			_showUnisonAppName = new string[C_UNISON_APPS_MAX_NUMBER];
		}
		// decideNumber starts as all zeros, so the do-while rejects 0 for every slot. Slot 0 is
		// then forced to 0, and slots 1–4 end up as 1–4 in random order with no repeats, for
		// example [0,3,1,4,2].
		int[] decideNumber = new int[C_UNISON_APPS_MAX_NUMBER];
		int resultNumber = 0;
		// Each slot gets a style key from the first switch and a caption chosen by system language
		// from the second.
		for (int i = 0; i < C_UNISON_APPS_MAX_NUMBER; i++) {
			do {
				resultNumber = UnityEngine.Random.Range(0, C_UNISON_APPS_MAX_NUMBER);
			} while(decideNumber.Contains(resultNumber));
			//1個目はプログラム用アイコンにしとく
			if (i == 0) {
				resultNumber = 0;					
			}
			decideNumber[i] = resultNumber;
			switch (resultNumber) {
		    case 0:
				_showUnisonAppNameKey[i] = "iconDF";
				break;
			case 1:
				_showUnisonAppNameKey[i] = "iconGL";
				break;
			case 2:
				_showUnisonAppNameKey[i] = "iconFS";
				break;
			case 3:
				_showUnisonAppNameKey[i] = "iconCB";
				break;
			case 4:
				_showUnisonAppNameKey[i] = "iconMC";
				break;
			case 5:
				_showUnisonAppNameKey[i] = "iconRK";
				break;
			case 6:
				_showUnisonAppNameKey[i] = "iconDR";
				break;
			case 7:
				_showUnisonAppNameKey[i] = "iconHS";
				break;
			case 8:
				_showUnisonAppNameKey[i] = "iconCH";
				break;
			case 9:
				_showUnisonAppNameKey[i] = "iconII";
				break;
		    default:
		        break;
			}
			if (Application.systemLanguage == SystemLanguage.Japanese) {
				switch (resultNumber) {
			    case 0:
					_showUnisonAppName[i] = "十字キー戦士";
					break;
				case 1:
					_showUnisonAppName[i] = "リズムでおさんぽ";
					break;
				case 2:
					_showUnisonAppName[i] = "踏み外したら死亡";
					break;
				case 3:
					_showUnisonAppName[i] = "ブラジルの人";
					break;
				case 4:
					_showUnisonAppName[i] = "イス鳥ゲーム";
					break;
				case 5:
					_showUnisonAppName[i] = "ぴったり給油！";
					break;
				case 6:
					_showUnisonAppName[i] = "玉ころがし";
					break;
				case 7:
					_showUnisonAppName[i] = "超感覚";
					break;
				case 8:
					_showUnisonAppName[i] = "ゴキブリコイコイ";
					break;
				case 9:
					_showUnisonAppName[i] = "いっせいのいち";
					break;
			    default:
			        break;
				}							
			} else {
				switch (resultNumber) {
			    case 0:
					_showUnisonAppName[i] = "D-Pad Fighter";
					break;
				case 1:
					_showUnisonAppName[i] = "Beat Bears";
					break;
				case 2:
					_showUnisonAppName[i] = "FantasticSteps";
					break;
				case 3:
					_showUnisonAppName[i] = "ToTheBrazilian";
					break;
				case 4:
					_showUnisonAppName[i] = "MusicalChairs";
					break;
				case 5:
					_showUnisonAppName[i] = "Refuel King";
					break;
				case 6:
					_showUnisonAppName[i] = "Rolling Ball";
					break;
				case 7:
					_showUnisonAppName[i] = "Hyper Sense";
					break;
				case 8:
					_showUnisonAppName[i] = "CockroachHunter";
					break;
				case 9:
					_showUnisonAppName[i] = "IsseinoitiGame";
					break;
			    default:
			        break;
				}
			}
		}
	}
	
		
	/// <summary>
	/// Turns an icon style key back into a DialogScript.AppNo; any unknown key keeps DF.
	/// </summary>
	private void onPushUnisonAppIconButton(string appName) {
		DialogScript.AppNo appNo = DialogScript.AppNo.DF;
		switch(appName) {
	    case "iconFS":
			appNo = DialogScript.AppNo.FS;
			break;
		case "iconCB":
			appNo = DialogScript.AppNo.CB;
			break;
		case "iconMC":
			appNo = DialogScript.AppNo.MC;
			break;
		case "iconRK":
			appNo = DialogScript.AppNo.RK;
			break;
		case "iconDR":
			appNo = DialogScript.AppNo.DR;
			break;
		case "iconHS":
			appNo = DialogScript.AppNo.HS;
			break;
		case "iconCH":
			appNo = DialogScript.AppNo.CH;
			break;
		case "iconII":
			appNo = DialogScript.AppNo.II;
			break;
		case "iconDF":
			appNo = DialogScript.AppNo.DF;
			break;
		case "iconGL":
			appNo = DialogScript.AppNo.GL;
			break;
	    default:
	        break;		
		}
		
		DialogScript._Instance.onPushUnisonAppButton(appNo);
	}

	/// <summary>
	/// Hooked onto the dialog removal callback by the in-game back button.
	/// </summary>
	private void hideAdCallBack() {
		_adMobManager.HideBanner();
	}
	
	/// <summary>
	/// Loads "Sound/&lt;genre&gt;" from Resources and steps the static index, wrapping after five
	/// tracks: 4 becomes 5 and then 0.
	/// </summary>
	private void setBgm() {
		_bgmPath = new string[]{"rock","pop","reggae","ska","hiphop"};
        string path = string.Format("Sound/{0}", _bgmPath[_bgmNumber]);
        ++_bgmNumber;
        if (_bgmNumber >= 5) {
            _bgmNumber = 0;
        }
        
        AudioSource audio = GetComponent<AudioSource>();
        // The volume is set again on each call because BgmFadeOut leaves it at 0.
        audio.volume = Constants.BgmVolume; //ボリュームを調整する
        audio.clip = (AudioClip)Resources.Load(path);
        audio.Play();
	}
	
	/// <summary>
	/// Returns at once if nothing is playing. Otherwise it lowers the volume by 0.1 every fadeTime
	/// and stops the source at 0; from 0.5 with 0.1 s steps that takes about five steps.
	/// onPushPlayButton waits on the isPlaying state this leaves.
	/// </summary>
	private IEnumerator BgmFadeOut(float fadeTime) {
		if (!GetComponent<AudioSource>().isPlaying) {
			yield break;
		}
	    while(true) {
	        GetComponent<AudioSource>().volume -= 0.1f; //fadeTime秒ごとに徐々に小さくする  AudioSourceのVolumeを調整することでBGMの音量を調整する。  
	        if (GetComponent<AudioSource>().volume <= 0.0f) { //小さくしている間にVolumeが0以下にならないようにする  
	            GetComponent<AudioSource>().Stop(); //再生を止める。  
	            yield break; //ボリューム下げ処理は不要になるのでコルーチンを抜ける  
	        }
	        yield return new WaitForSeconds(fadeTime);  
	    }  
	}
	
	//リザルト表示
	private void drawGameOverView(){
		// Only alpha changes, and GUI.color applies to everything drawn after it in this GUI pass,
		// so the whole result view fades in together.
		GUI.color = new Color( GUI.color.r, GUI.color.g, GUI.color.b, _gameOverViewAlpha);
		// Dims the full screen behind the result view.
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), _resultBackground);
		
		GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(_gameOverTitle, "title");
			GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		//横表示の場合
		if ((_currentOrientation == e_screenOrientation.kLandscapeLeft) ||
			(_currentOrientation == e_screenOrientation.kLandscapeRight) ||
			(Application.platform == RuntimePlatform.OSXEditor)) {
			// Landscape: the score row, then a single row holding home, replay, optional next and
			// the share button.
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(_gameOverScore, "score");
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Space(90);
			GUILayout.FlexibleSpace();
			if(GUILayout.Button("" ,"home")){
				StartCoroutine(onPushBackButton());
			}
			GUILayout.FlexibleSpace();
			if(GUILayout.Button("", "replay")){ 
 		        StartCoroutine(onPushPlayButton(MazeAppScript._replayType.replay));
			}
			GUILayout.FlexibleSpace();
			//次のステージへのボタン（クリア時のみ表示)
			if (_isShowNextButton) {
				if(GUILayout.Button("", "next")){
					StartCoroutine(onPushPlayButton(MazeAppScript._replayType.next));
				}
				GUILayout.FlexibleSpace();
			}
			if(GUILayout.Button("", "line")){
				SnsManager.onPushLineButton();
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		//縦表示の場合
		} else {
			// Portrait layout constants: horizontal gaps and the vertical gap above the bottom
			// button row.
			const int C_TWEET_X_SPACE = 10;
			const int C_FUNCTION_BUTTON_X_SPACE = 15;	//機能ボタンのｘ軸間隔
			int functionButtonYInterval = 40;				//機能ボタンのｙ軸間隔
			// Only tablets get 300 in Start, so this picks the tablet icon ad height.
			if(_unisonAdSpace == 300) {
				GUILayout.Space(Constants.IconAdSizeIpad);				
			} else {
				GUILayout.Space(Constants.IconAdSize);
			}
			
			// ipad, ipodとして使う場合
			if (Screen.height <= 1024) {
				// Screens 1024 px tall or less get a tighter bottom gap and an icon button with no
				// caption.
				functionButtonYInterval = 30;
				GUILayout.BeginHorizontal();
				GUILayout.Space(C_FUNCTION_BUTTON_X_SPACE);
				if(GUILayout.Button("", "unisonApp")){ 
					OnPushUnisonButton();
				}
				
				GUILayout.FlexibleSpace();
				if(GUILayout.Button("", _showUnisonAppNameKey[0])){ 
					onPushUnisonAppIconButton(_showUnisonAppNameKey[0]);
				}
				GUILayout.Space(C_FUNCTION_BUTTON_X_SPACE);
				GUILayout.EndHorizontal();
			} else {
				GUILayout.BeginHorizontal();
				GUILayout.Space(C_FUNCTION_BUTTON_X_SPACE);
				if(GUILayout.Button("", "unisonApp")){ 
					OnPushUnisonButton();
				}
				
				GUILayout.FlexibleSpace();
				if(GUILayout.Button(_showUnisonAppName[0], _showUnisonAppNameKey[0])){ 
					onPushUnisonAppIconButton(_showUnisonAppNameKey[0]);
				}
				GUILayout.Space(C_FUNCTION_BUTTON_X_SPACE);
				GUILayout.EndHorizontal();
			}

			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			GUILayout.Space( C_TWEET_X_SPACE );
			GUILayout.Space(90);
			GUILayout.FlexibleSpace();
			GUILayout.Label(_gameOverScore, "score");
			GUILayout.FlexibleSpace();
			if(GUILayout.Button("", "line")){
				SnsManager.onPushLineButton();
			}
			GUILayout.Space( C_TWEET_X_SPACE );
			GUILayout.EndHorizontal();
			
			
			// Replay sits in the middle row only when "next" is offered, because "next" then takes
			// replay's place in the bottom row. This keeps replay always reachable.
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			//次のステージへのボタン（クリア時のみ表示)
			if (_isShowNextButton) {
				if(GUILayout.Button("", "replay")){
					StartCoroutine(onPushPlayButton(MazeAppScript._replayType.replay));
				}
				GUILayout.FlexibleSpace();
			}
			GUILayout.EndHorizontal();
			
			GUILayout.Space(functionButtonYInterval);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if(GUILayout.Button("" ,"home")){
				StartCoroutine(onPushBackButton());
			}
			GUILayout.FlexibleSpace();
            if (_isShowNextButton) {
                if(GUILayout.Button("", "next")){
                    StartCoroutine(onPushPlayButton(MazeAppScript._replayType.next));
                }           
            } else {
				if(GUILayout.Button("", "replay")){ 
     		        StartCoroutine(onPushPlayButton(MazeAppScript._replayType.replay));
				}
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}
	}

	/// <summary>
	/// Opens the app dialog with the HP entry.
	/// </summary>
	private void OnPushUnisonButton() {
		DialogScript._Instance.onPushUnisonAppButton(DialogScript.AppNo.HP);
	}
	
	/// <summary>
	/// Steps: block the result buttons, cut in, hide the view, wait for the fade, then open the
	/// dialog with time still running. The view comes back through
	/// removeUnisonAppViewCallbackSocket.
	/// </summary>
	private IEnumerator onPushUnisonAppsButton() {
		//フェード中は無効
		if (FadeManager.Instance._IsFade) {
			yield break;
		}
		_isButtonPushBlock = true;
		_fadeManager.cutIn();
		_isShowGameOverView = false;
		while(_fadeManager._IsFade) {
			yield return null;
		}
		//ダイアログ表示中に時間を止めない
		DialogScript._Instance._isStopTime = false;
		DialogScript._Instance._DialogRemoveCallback += removeUnisonAppViewCallbackSocket;
		DialogScript._Instance.showDialog(DialogScript.DialogType.UnisonApp, "");
		yield return new WaitForSeconds(0.1f);
		_fadeManager.FadeOut();
	}
	
	
	/// <summary>
	/// Void wrapper so the coroutine fits the parameterless dialog removal callback.
	/// </summary>
	private void removeUnisonAppViewCallbackSocket() {
		StartCoroutine(removeUnisonAppViewCallback());
	}
	
	/// <summary>
	/// Shows the view again, restores the dialog's time stop, and unblocks the buttons only after
	/// any fade has finished.
	/// </summary>
	private IEnumerator removeUnisonAppViewCallback() {
		_isShowGameOverView = true;
		DialogScript._Instance._isStopTime = true;
		while(_fadeManager._IsFade) {
			yield return null;
		}
		_isButtonPushBlock = false;
	}
	
	// リプレイタイプ　replay：リプレイ　next：次ステージ
	private IEnumerator onPushPlayButton(MazeAppScript._replayType type){
		//フェード中とダイアログ指定中の表示中は無効
		if (_isButtonPushBlock) {
			// A press that arrives while a previous one is still being handled is dropped.
			yield break;
		}
		// The block stays on until initMaze clears it, so taps made during the fade do nothing.
		_isButtonPushBlock = true;
		playerSE_OK();
		//BGMを変更するか
		bool changeBgm = false;
		//フェード使用↓
		_fadeManager.FadeIn();
		// Worked example: 22 has level 2, which rises to 3, so it wraps to level 0 of area 3,
		// giving 30 and a music change. 11 simply becomes 12.
		if (type ==  MazeAppScript._replayType.next) {
            int stageNumber = (_stageData/10)%10;
            int stageLevel = _stageData%10;
            if (++stageLevel == 3) {
                Debug.Log("次のエリア");
                StartCoroutine(BgmFadeOut(0.1f));
                changeBgm = true;
                stageLevel = 0;
                //次のエリアへ
                if (++stageNumber == 7) {
					// Moving past area 6 goes to the ending, and the maze is not rebuilt.
					StartCoroutine(gotoEnding());
					yield break;
                }
            }
            _stageData = stageNumber * 10 + stageLevel;
		}
		
		//BGMを切り替えるときだけ、BGM停止を待つ
		if (changeBgm) {
			//BGMのフェード終了を待つ
	        while (_fadeManager._IsFade || GetComponent<AudioSource>().isPlaying) {
				// On an area change this also waits for BgmFadeOut to stop the track, so setBgm
				// below starts the next genre only after the old one has faded.
				yield return null;
			}
		} else {
			while (_fadeManager._IsFade) {
				yield return null;
			}		
		}
		//フェードアウトへ移行
		_fadeManager.FadeOut();
		//BGMを再開
		if (!GetComponent<AudioSource>().isPlaying) {	
			// Restarts music only if it was stopped, so replays and moves within the same area
			// keep the current track.
			setBgm();
		}
		//フェード使用↑
		
		//制御を許可しない
		_isOpeningProcess = true;
		// _isOpeningProcess is set before the rebuild so Update stops the countdown while the maze
		// is rebuilt.
		StartCoroutine(initMaze());
	}
	
	//「戻る」ボタンを押したら、ゲーム画面を戻るを実装
	public IEnumerator onPushBackButton(){
		//フェード中とダイアログ指定中の表示中は無効
		if (_isButtonPushBlock) {
			yield break;
		}
		// The ad counter is saved before the scene load because this object is lost with the
		// scene.
		_isButtonPushBlock = true;
		playerSE_Cancel();
		//フェード使用↓
		_fadeManager.FadeIn();
		//BGMを止める
		StartCoroutine(BgmFadeOut (0.1f));
		//フェード終了を待つ
		while (_fadeManager._IsFade){
			yield return null;
		}
		saveInterstitialAdCount();
		//フェードアウトへ移行
		FadeManager.Instance.FadeOut();
		//ゲーム画面を戻る
		SceneManager.LoadScene("stageSelection");
	}
	
	/// <summary>
	/// Waits for the fade started in onPushPlayButton, saves the ad counter, sets
	/// FadeManager._ShowTitleMode to 2 and loads StartScene.
	/// </summary>
	public IEnumerator gotoEnding () {
		while (_fadeManager._IsFade){
			yield return null;
		}
		saveInterstitialAdCount();
		FadeManager.Instance._ShowTitleMode = 2;
		SceneManager.LoadScene("StartScene");
	}
	
	/// <summary>
	/// Save flushes PlayerPrefs to storage right away.
	/// </summary>
	private void saveInterstitialAdCount() {
		PlayerPrefs.SetInt(Constants.InterstitialAdCountSaveKey, _interstitialAdCount);
		PlayerPrefs.Save();
	}
	
	private void playerSE_OK() {
		SoundPlayer._Instance.PlaySeOne("SE_ok");
	}
	
	private void playerSE_Cancel() {
		SoundPlayer._Instance.PlaySeOne("SE_cancel");
	}
	
	/// <summary>
	/// Shows the joystick, HUD labels and HP bar. The joystick GUITexture is optional and is
	/// skipped if no child has one.
	/// </summary>
	private void joystickActivation() {
		GUITexture _joystickTexture = _joystick.GetComponentInChildren<GUITexture>();
		if (_joystickTexture) {
			_joystickTexture.enabled = true;
		}
		_joystickBackground.enabled = true;
		_HPTexture.enabled = true;
		_TimeTexture.enabled = true;
		_stageNoText.enabled = true;
		
		_hpBer_C.HpBerActivation();
	}
	
	private void joystickInvalidation() {
		GUITexture _joystickTexture = _joystick.GetComponentInChildren<GUITexture>();
		if (_joystickTexture) {
			_joystickTexture.enabled = false;
		}
		_joystickBackground.enabled = false;
		_HPTexture.enabled = false;
		_TimeTexture.enabled = false;
		_stageNoText.enabled = false;
		
		_hpBer_C.HpBerInvalidation();
	}
	
	//()前回のスコアをロードする
	private void loadPrefs(){
		// 0 when no high score has been saved yet.
		_hiScore = PlayerPrefs.GetInt(Constants.HiscoreSaveKey);
	}

	//()スコアをセーブする
	private void savePrefs(){
		PlayerPrefs.SetInt(Constants.HiscoreSaveKey, _hiScore);
        PlayerPrefs.Save();
	}
	
	//迷路を初期化して開始演出を行う
	private IEnumerator initMaze() {
		//ステージ設定
		setStageData();
		//リザルト画面表示中の場合はを消す
		if (_isShowGameOverView) {
			// Leaving the result view also clears the icon arrays; the next result view builds
			// them again.
			_isShowGameOverView = false;
			_gameOverViewAlpha = 0;
			_isShowNextButton = false;
			//ユニゾンアプリ情報クリア
			_showUnisonAppNameKey = null;
			_showUnisonAppName = null;
		}
		//前回の壁を削除
		creanMaze();
		//前回のアイテムを削除
		removeItems();
		//テキスト消去 
		_GUIText.GetComponent<GUIText>().text = "";
		//迷路を作成
		createMazeData();
		
		//HP初期化
		_Power = Constants.PlayerHP;
		//HPグラフィックを更新１００
		_hpBer_C.InitHPBer();
		// Cleared only after the new maze and spawns exist, so the next round starts on a fresh
		// layout.
		_gameEndFlag = false;
		//ボタンの押下制限解除
		_isButtonPushBlock = false;
		_playerTime = Constants.GameTime;
		
	    // "Opening" is true for one frame and then cleared, giving the animator a one-frame pulse.
	    _unitychanAnimator.SetBool ("Opening", true);
	    yield return null;
		string[] soundArray = new string[2]{"SE_start_1", "SE_start_3"};
		SoundPlayer._Instance.PlaySE(soundArray);
	    _unitychanAnimator.SetBool ("Opening", false);
        
        // The display level is 1-based: _stageData 30 shows as "STAGE 3-1".
        int stageNumber = (_stageData/10)%10;
        int stageLevel = (_stageData/1 ) % 10 + 1;
        _GUIText.GetComponent<GUIText>().transform.position = new Vector3(0.5f, 0.9f, 0);
		showGameGuiText(String.Format("S T A G E  {0}-{1}",stageNumber, stageLevel),
		                Color.white);
		StartCoroutine(deleteGameGuiText(1, 0.1f));
		_stageNoText.text = String.Format("STAGE{0}-{1}",stageNumber, stageLevel);
		// A 3.5 s opening; the timer and controls stay off until it ends.
		yield return new WaitForSeconds(3.5f);
		//制御を許可する
		_isOpeningProcess = false;
        // The countdown starts here, measured in whole seconds from now.
        _endTime = _GameTime + (int)Time.time;	
		_adMobManager.HideBanner();
		//チュートリアルの表示
		//初回のみ表示する
		if (_playerQuestLevel == 1) {
			// First-time players see the HUD, but enemies stay stopped until showTutorial
			// finishes; showTutorial reveals the joystick itself.
			_HPTexture.enabled = true;
			_TimeTexture.enabled = true;
			_stageNoText.enabled = true;
			_hpBer_C.HpBerActivation();
		    StartCoroutine(showTutorial());
		} else {
			// All other players start at once with the full HUD and the START text.
			_isStopEnemy = false;
			joystickActivation();
			showStartGuiText();
		}
	}
	
	/// <summary>
	/// Moves the shared text to the middle of the screen and fades it after one second.
	/// </summary>
	private void showStartGuiText() {
		_GUIText.GetComponent<GUIText>().transform.position = new Vector3(0.5f, 0.5f, 0);
		showGameGuiText("S T A R T !", Color.yellow);
		StartCoroutine(deleteGameGuiText(1, 0.1f));
	}
	
	/// <summary>
	/// Holds the player still through the _isDamageStopMove flag. The texts appear in the order 0,
	/// 1, 2, 8, 9, 3, 4, 5, 6, 7, and each dialog is awaited by polling _IsShowDialog. The joystick
	/// is shown before text 8 and flashed before text 9.
	/// </summary>
	private IEnumerator showTutorial() {
		_isDamageStopMove = true;
		yield return new WaitForSeconds(1.0f);
		string[] text = new string[10];
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			text[0] = "ようこそ不思議な迷路へ！";
			text[1] = "私「こはく」！\nみんなから\n「ユニティちゃん」\nって呼ばれてるわ。\nよろしくね！";
			text[2] = "私のことをゴールのドア\nまで連れてってね！\nほら矢印が見えるでしょ？";
			text[3] = "ヒットポイント（HP）か\n制限時間（Time）が\n「0」になったら\nゲームオーバーよ！";
			text[4] = "近づいてくる\n「敵」や\n「トゲトゲボール」\nにぶつかるとダメージ\nをくらっちゃうわ！";
			text[5] = "アイテムを取れば\nヒットポイントや\n制限時間を\n回復できるわよ！";
			text[6] = "ほーら大丈夫！\nあなたならできるわ！";
			text[7] = "それじゃ準備はいい？";
			text[8] = "私のことは\n右下のジョイスティック\nで操作してね！";
			text[9] = "前後で前進後退。\n左右で方向転換よ！";
		} else {
			text[0] = "Welcome to the\nUnity-Chan\nin\nWonder maze";
			text[1] = "I am KOHAKU.\nMy friends call me\nUnity Chan.";
			text[2] = "Please take me\nto the goal door.\nCan you see\nthat arrow?";
			text[3] = "You lose the game\nwhen HP or TIME\n is over.";
			text[4] = 
			          "You will get the\ndamage when touch the\nenemy and thorn ball.";
			text[5] = 
			          "Try to recover by\ntaking the items.";
			text[6] = "All right,\nYou can do it!";
			text[7] = "Are you ready?";
			text[8] = "Please operate me\nat the joystick of\nthe lower right.";
			text[9] = 
			          "Front and back is\nForward and backward.\nLeft and right is the\nchange of direction.";
		}
		DialogScript._Instance.showDialog(DialogScript.DialogType.OkButton, text[0]);
		while (DialogScript._Instance._IsShowDialog) {
			yield return null;
		}
		yield return new WaitForSeconds(0.1f);
		DialogScript._Instance.showDialog(DialogScript.DialogType.OkButton, text[1]);
		while (DialogScript._Instance._IsShowDialog) {
			yield return null;
		}
		yield return new WaitForSeconds(0.1f);
		DialogScript._Instance.showDialog(DialogScript.DialogType.OkButton, text[2]);
		while (DialogScript._Instance._IsShowDialog) {
			yield return null;
		}
		//ジョイスティックが見えるようにする
		yield return new WaitForSeconds(1.0f);
		
		GUITexture _joystickTexture = _joystick.GetComponentInChildren<GUITexture>();
		if (_joystickTexture) {
			_joystickTexture.enabled = true;
		}
		_joystickBackground.enabled = true;
		DialogScript._Instance.showDialog(DialogScript.DialogType.OkButton, text[8]);
		while (DialogScript._Instance._IsShowDialog) {
			yield return null;
		}
		//ジョイスティックを強調表示
		yield return StartCoroutine(shineJoystic());
		DialogScript._Instance.showDialog(DialogScript.DialogType.OkButton, text[9]);
		while (DialogScript._Instance._IsShowDialog) {
			yield return null;
		}
		yield return new WaitForSeconds(0.1f);
		DialogScript._Instance.showDialog(DialogScript.DialogType.OkButton, text[3]);
		while (DialogScript._Instance._IsShowDialog) {
			yield return null;
		}
		yield return new WaitForSeconds(0.1f);
		DialogScript._Instance.showDialog(DialogScript.DialogType.OkButton, text[4]);
		while (DialogScript._Instance._IsShowDialog) {
			yield return null;
		}
		yield return new WaitForSeconds(0.1f);
		DialogScript._Instance.showDialog(DialogScript.DialogType.OkButton, text[5]);
		while (DialogScript._Instance._IsShowDialog) {
			yield return null;
		}
		yield return new WaitForSeconds(0.1f);
		DialogScript._Instance.showDialog(DialogScript.DialogType.OkButton, text[6]);
		while (DialogScript._Instance._IsShowDialog) {
			yield return null;
		}
		yield return new WaitForSeconds(0.1f);
		DialogScript._Instance.showDialog(DialogScript.DialogType.OkButton, text[7]);
		while (DialogScript._Instance._IsShowDialog) {
			yield return null;
		}
		// Movement and enemies are released only after the last dialog closes.
		_isDamageStopMove = false;
		_isStopEnemy = false;
		SoundPlayer._Instance.PlaySeOne("SE_start_3");
		showStartGuiText();
	}
	
	/// <summary>
	/// Switches the joystick tint three times between yellow (keeping the original alpha) and the
	/// original, 0.4 s each, then restores the original.
	/// </summary>
	private IEnumerator shineJoystic() {
		UnityChanControlScriptWithRgidBody uc = _unitychan.GetComponent<UnityChanControlScriptWithRgidBody>();
		Color originColor = uc._JoystickNormalColor;
		Color shineColor = new Color( 1.0f, 1.0f, 0, originColor.a);
		
		uc._JoystickNormalColor = shineColor;
		yield return new WaitForSeconds(0.4f);
		uc._JoystickNormalColor = originColor;
		yield return new WaitForSeconds(0.4f);
		uc._JoystickNormalColor = shineColor;
		yield return new WaitForSeconds(0.4f);
		uc._JoystickNormalColor = originColor;
		yield return new WaitForSeconds(0.4f);
		uc._JoystickNormalColor = shineColor;
		yield return new WaitForSeconds(0.4f);
		uc._JoystickNormalColor = originColor;
		yield return null;
	}

	/// <summary>
	/// Worked example: 31 gives size 16, level 8, 13 enemies, 8 items and 2 correction walls. An
	/// area outside 1–6 leaves size, level and the counts as they were, and sets only the
	/// correction walls to 0.
	/// </summary>
	private void setStageData () {
        //上位数は１０区切り
        //１の位は３区切り
        int stageNumber = (_stageData/10)%10;
        int stageLevel = _stageData%10;
		
		//補正壁の数を初期化
		_mazeCorrectionWallNumber = 0;
		
		//敵とアイテムの数
		switch (stageNumber)
		{
			//エリア１
		    case 1:
				switch (stageLevel)
				{
				    case 0:
			            _MazeSize = 5;
			            _MazeLevel  = 1f;
						_mazeEnemyNumber = 2;
						_mazeItemNumber = 2;
				        break;
				    case 1:
			            _MazeSize = 9;
				        _MazeLevel  = 2f;
						_mazeEnemyNumber = 4;
						_mazeItemNumber = 4;
				        break;
				    case 2:
			            _MazeSize = 12;
			            _MazeLevel  = 4f;
						_mazeEnemyNumber = 7;
						_mazeItemNumber = 7;
				        break;
				}
				break;
			//エリア２
		    case 2:
				switch (stageLevel)
				{
				    case 0:
			            _MazeSize = 12;
			            _MazeLevel  = 3f;
						_mazeEnemyNumber = 6;
						_mazeItemNumber = 6;
				        break;
				    case 1:
			            _MazeSize = 14;
			            _MazeLevel  = 4f;
						_mazeEnemyNumber = 8;
						_mazeItemNumber = 7;
				        break;
				    case 2:
			            _MazeSize = 16;
			            _MazeLevel  = 6f;
						_mazeEnemyNumber = 11;
						_mazeItemNumber = 8;
				        break;
				}
				break;
			//エリア３
		    case 3:
				switch (stageLevel)
				{
				    case 0:
			            _MazeSize = 14;
			            _MazeLevel  = 7f;
						_mazeEnemyNumber = 7;
						_mazeItemNumber = 7;
						_mazeCorrectionWallNumber = 1;
				        break;
				    case 1:
			            _MazeSize = 16;
			            _MazeLevel  = 8f;
						_mazeEnemyNumber = 13;
						_mazeItemNumber = 8;
						_mazeCorrectionWallNumber = 2;
				        break;
				    case 2:
			            _MazeSize = 18;
			            _MazeLevel  = 9f;
						_mazeEnemyNumber = 17;
						_mazeItemNumber = 9;
						_mazeCorrectionWallNumber = 3;
				        break;
				}
				break;
			//エリア４
		    case 4:
				switch (stageLevel)
				{
				    case 0:
			            _MazeSize = 17;
			            _MazeLevel  = 8f;
						_mazeEnemyNumber = 15;
						_mazeItemNumber = 8;
						_mazeCorrectionWallNumber = 4;
				        break;
				    case 1:
			            _MazeSize = 18;
			            _MazeLevel  = 9f;
						_mazeEnemyNumber = 18;
						_mazeItemNumber = 10;
						_mazeCorrectionWallNumber = 5;
				        break;
				    case 2:
			            _MazeSize = 20;
			            _MazeLevel  = 11f;
						_mazeEnemyNumber = 24;
						_mazeItemNumber = 11;
						_mazeCorrectionWallNumber = 6;
				        break;
				}
				break;
			//エリア５
		    case 5:
				switch (stageLevel)
				{
				    case 0:
			            _MazeSize = 18;
			            _MazeLevel  = 12f;
						_mazeEnemyNumber = 19;
						_mazeItemNumber = 9;
						_mazeCorrectionWallNumber = 7;
				        break;
				    case 1:
			            _MazeSize = 20;
			            _MazeLevel  = 12f;
						_mazeEnemyNumber = 21;
						_mazeItemNumber = 10;
						_mazeCorrectionWallNumber = 8;
				        break;
				    case 2:
			            _MazeSize = 22;
			            _MazeLevel  = 13f;
						_mazeEnemyNumber = 23;
						_mazeItemNumber = 12;
						_mazeCorrectionWallNumber = 9;
				        break;
				}
				break;
			//エリア６
		    case 6:
				switch (stageLevel)
				{
				    case 0:
			            _MazeSize = 18;
			            _MazeLevel  = 13f;
						_mazeEnemyNumber = 20;
						_mazeItemNumber = 10;
						_mazeCorrectionWallNumber = 10;
				        break;
				    case 1:
			            _MazeSize = 20;
			            _MazeLevel  = 13f;
						_mazeEnemyNumber = 25;
						_mazeItemNumber = 13;
						_mazeCorrectionWallNumber = 15;
				        break;
				    case 2:
			            _MazeSize = 22;
			            _MazeLevel  = 13f;
						_mazeEnemyNumber = 30;
						_mazeItemNumber = 13;
						_mazeCorrectionWallNumber = 17;
				        break;
				}
				break;
		    default:
		        break;
		}
		
		//ステージ
		//ステージごとに背景を作る
		switch (stageNumber)
		{
		    case 1:
				_groundTexture = (Texture)Resources.Load("Floor/smileFloor");
				_wallTexture = (Texture)Resources.Load("wall/sixtiesWall");
				_skyMaterial = (Material)Resources.Load("Skybox/Sunny 01A");
				_enemy2dPrf_a = (GameObject)Resources.Load("enemy/Enemy2D_1");
		        break;
		    case 2:
				_groundTexture = (Texture)Resources.Load("wall/snowWall");
				_wallTexture = (Texture)Resources.Load("wall/snowWall");
				_skyMaterial = (Material)Resources.Load("SkyBox Volume 2/DeepSpaceGreen/DSG");
				_enemy2dPrf_a = (GameObject)Resources.Load("enemy/Enemy2D_4");
		        break;
		    case 3:
				_groundTexture = (Texture)Resources.Load("Floor/2toneFloor");
				_wallTexture = (Texture)Resources.Load("wall/diamondWall");	
				_skyMaterial = (Material)Resources.Load("Skybox/Night 01A");
				_enemy2dPrf_a = (GameObject)Resources.Load("enemy/Enemy2D_5");
		        break;
		    case 4:
				_groundTexture = (Texture)Resources.Load("Floor/heartFloor");
				_wallTexture = (Texture)Resources.Load("wall/polkadotsWall");		
				_skyMaterial = (Material)Resources.Load("Skybox/Sunny 01A");
				_enemy2dPrf_a = (GameObject)Resources.Load("enemy/Enemy2D_2");
		        break;
		    case 5:
				_groundTexture = (Texture)Resources.Load("Floor/skullFloor");
				_wallTexture = (Texture)Resources.Load("wall/blockWall");		
				_skyMaterial = (Material)Resources.Load("SkyBox Volume 2/DeepSpaceGreen/DSG");
				_enemy2dPrf_a = (GameObject)Resources.Load("enemy/Enemy2D_3");
		        break;
		    // Area 6, and any area number not listed, gets star floor tiles and a random enemy
		    // sprite.
		    default:
				//これまでとは違うカラーパターンを作る
				_groundTexture = (Texture)Resources.Load("Floor/starFloor");
				_wallTexture = (Texture)Resources.Load("wall/sixtiesBlueWall");		
				_skyMaterial = (Material)Resources.Load("Skybox/Sunny 01A");
				change2DEnemySprite();
		        break;
		}
		_ground.GetComponent<Renderer>().material.color = Color.white;
		_ground.GetComponent<Renderer>().material.mainTexture = _groundTexture;
		// The floor texture repeats 100 times in each direction.
		_ground.GetComponent<Renderer>().material.mainTextureScale = new Vector2(100f, 100f);
        GetComponent<Skybox>().material = _skyMaterial;	
	}
	
	/// <summary>
	/// Picks one of the five enemy prefabs, each with the same chance.
	/// </summary>
	private void change2DEnemySprite() {
		int randomNumber = _random.Next(5);
		switch (randomNumber)
		{
		    case 0:
				_enemy2dPrf_a = (GameObject)Resources.Load("enemy/Enemy2D_1");
		        break;
		    case 1:
				_enemy2dPrf_a = (GameObject)Resources.Load("enemy/Enemy2D_2");
		        break;
		    case 2:
				_enemy2dPrf_a = (GameObject)Resources.Load("enemy/Enemy2D_3");
		        break;
		    case 3:
				_enemy2dPrf_a = (GameObject)Resources.Load("enemy/Enemy2D_4");
		        break;
		    case 4:
				_enemy2dPrf_a = (GameObject)Resources.Load("enemy/Enemy2D_5");
		        break;
		    default:
		        break;
		}
	}
    
    //古い迷路のウォールを削除
    private void creanMaze()
    {
        //壁を削除
        GameObject[] obs = GameObject.FindGameObjectsWithTag("ob_wall");
        // Finds only active objects with these tags. Destroy takes effect at the end of the frame.
        if (obs.Length > 0) {
            foreach (GameObject o in obs) {
                Destroy(o);
            }
        }
        
		//球体
		GameObject[] spheres = GameObject.FindGameObjectsWithTag("sphere");
		foreach (GameObject o in spheres) {
		    Destroy(o);
		}
    }
	
	/// <summary>
	/// Removes all active objects tagged item, so no pickups carry over into the next maze.
	/// </summary>
	private void removeItems() {
		GameObject[] items = GameObject.FindGameObjectsWithTag("item");
		foreach (GameObject o in items) {
		    Destroy(o);
		}
	}
	
	//迷路の繋がり情報生成
	private void createMazeData()
	{
		//迷路のサイズから１辺の長さを求める。
		//１は、始まりと終わりの柱
		int size = _MazeSize*4 + 2;
	    //迷路の状態を管理する多次元配列
	    bool[,] data = new bool[size, size];
	    
	    //多次元配列に初期値をセットで迷路をクリア
	    for (int i=0; i<size; i++) {
	        // The grid side is 4*_MazeSize+2, for example 22 for size 5. Index 0 and index size−1
	        // form the border, which is set to true (wall).
	        for (int j=0; j<size; j++) {
	            if (i==0 || i==size-1 || j==0 || j==size-1) {
	                //外周の壁
	                data[i, j] = true;
	            } else {
	                //それ以外は道
	                data[i, j] = false;
	            }
	        }
	    }
	    
	    //穴掘りアルゴリズムによる迷路作成
	    int[,] direction = new int[,] { {0,-1}, {0,1}, {-1,0}, {1,0} };
	    // Rows are −y, +y, −x and +x, and hole%4 walks through them, so successive wall lines grow
	    // in that rotating order.
	    int hole = 0;
	    
	    // Integer division: size 12 gives 4*5 = 20 lines and size 5 gives 1*2 = 2, plus the
	    // correction walls.
	    while (hole < _MazeSize/3 * (_MazeSize/3 + 1) + _mazeCorrectionWallNumber) {
			//柱より1マス内側で穴掘り開始
			int x = _random.Next(1, _MazeSize)*4;
			int y = _random.Next(1, _MazeSize)*4;
	        // Starts only on posts whose x and y are in {4, 8, …, 4(_MazeSize−1)}, and picks again
	        // if that post is already a wall.
	        if (data[x, y]) {
	            //選択したマスがすでに壁(穴掘り後の道)なら再選択
	            continue;
	        }
	        int direct = (hole%4);
	        data[x, y] = true;
	        // Extends one square per step until it reaches a wall square; the border stops any
	        // line that meets nothing else.
	        while (true) {
	            x += direction[direct, 0];
	            y += direction[direct, 1];
	            if (data[x, y]) {
	                //指定した方向が壁なら、穴掘り終了
	                break;
	            } else {
	                //次が道なら、穴を掘って次へボーリング突撃
	                data[x, y] = true;
	            }
	        }
	        hole++;
	    }
	    
	    //４カ所の角のうち、迷路上にある１箇所を選びゴールにする
		_goal.SetActive(true);
		// Reactivated because goodEndProcess hides the goal and its marker.
		_goalMarker.SetActive(true);
		// For size 22 the corners are 1.3 and 19.7, which become cells (1,1), (1,19), (19,19) and
		// (19,1); the goal cell is cleared to free.
		float[,] goalPosition = new float[,]{{1.3f, 1.3f}, {1.3f, size-2.3f}, {size-2.3f, size-2.3f}, {size-2.3f, 1.3f}};
		int goolPositionNumber = _random.Next(4);
	    Vector3 goalPos = new Vector3(goalPosition[goolPositionNumber,0], 0, goalPosition[goolPositionNumber,1]);
	    _goal.transform.position = goalPos;
	    data[(int)goalPosition[goolPositionNumber, 0], (int)goalPosition[goolPositionNumber, 1]] = false;
		
		//ゴールマーカーを配置
		goalPos.y = 6.1f;
	    // The marker floats 6.1 units above the goal.
	    _goalMarker.transform.position = goalPos;
	    
	    //プレイヤーはゴールと対角線の位置
		goolPositionNumber = goolPositionNumber + 2;
		// Adding 2 modulo 4 picks the opposite corner: 0 pairs with 2 and 1 with 3, so for example
		// 3 becomes 5 and then 1.
		if (goolPositionNumber >= 4) {
			goolPositionNumber = goolPositionNumber - 4;
		}
	    _unitychan.transform.position = new Vector3(goalPosition[goolPositionNumber, 0], 0, goalPosition[goolPositionNumber, 1]);
	    data[(int)goalPosition[goolPositionNumber, 0], (int)goalPosition[goolPositionNumber, 1]] = false;
			
		//プレイヤーがゴールのことを見る
		Vector3 lookCurrentPosition = _goal.transform.position;
		// Levelling y makes LookAt turn only around the vertical axis.
		lookCurrentPosition.y = _unitychan.transform.position.y;
		_unitychan.transform.LookAt(lookCurrentPosition);
		//ゴールがプレイヤーのことを観る
		lookCurrentPosition = _unitychan.transform.position;
		lookCurrentPosition.y = _goal.transform.position.y;
		_goal.transform.LookAt(lookCurrentPosition);
	    
	    //実際に迷路を作る
		creatMaze(data);
		//敵とアイテムを配置
		createSphere(data);
	}
	
	//マップ作成
    private void creatMaze (bool[,] data)
    {
        // Runs before createSphere, so cells that createSphere marks as taken never turn into
        // walls.
        int size = _MazeSize * 4 + 2;
        for (int i = 0; i < size; i++) {
            for (int j = 0; j < size; j++) {
                if (data[i, j]) {
                    // One wall instance per true square at (i, 1, j), given the area's wall
                    // texture.
                    GameObject g = (GameObject)Instantiate(_wallPrf, new Vector3(i, 1f, j), Quaternion.identity);
					g.GetComponent<Renderer>().material.mainTexture = _wallTexture;
					g.GetComponent<Renderer>().material.color = Color.white;
                }
            }
        }
    }

    //球体を配置
    private void createSphere(bool[,] data)
    {
        //敵球の配置
        for(int i = 0; i < _mazeEnemyNumber; i++){
            // Created at the origin and moved once a free cell is found. The "sphere" tag lets
            // creanMaze and destroyMaze find it.
            GameObject s = (GameObject)Instantiate(_spherePrf, new Vector3(0, 0.5f, 0), Quaternion.identity);
            s.tag = "sphere";
            s.AddComponent<Rigidbody>();
            
            
            //プレイヤーの近くには出現しない
            int random_x, random_y;
            while (true) {
	            // Candidates are x = 4k+2 and y = 4k+1 for k below _MazeSize; size 5 gives x in
	            // {2,6,10,14,18} and y in {1,5,9,13,17}. Wall lines run only on multiples of four
	            // and the border, so these cells are never walls, and the check rejects only cells
	            // already taken or within 5 units of the player.
	            random_x = _random.Next(_MazeSize)*4+2;
	            random_y = _random.Next(_MazeSize)*4+1;
	            if (data[random_x, random_y] == false && 
	                Vector3.Distance(_unitychan.transform.position, new Vector3(random_x, 0, random_y)) > 5f) {
	                //マップに敵の配置を記憶
	                data[random_x, random_y] = true;
	                break;
	            }
            }
            s.transform.position = new Vector3(random_x, 0.5f, random_y);



            // The behaviour script is added only after the final position is set.
            s.AddComponent<MazeSphereScript>();
        }
        
        //2Dの敵
        for (int i = 0; i < _mazeEnemyNumber; i++) {
            int random_x, random_y;
            while (true) {
	            random_x = _random.Next(_MazeSize)*4+2;
	            random_y = _random.Next(_MazeSize)*4+1;
	            if (data[random_x, random_y] == false && 
	                Vector3.Distance(_unitychan.transform.position, new Vector3(random_x, 0, random_y)) > 5f) {
	                //マップに敵の配置を記憶
	                data[random_x, random_y] = true;
	                break;
	            }
            }
			
			//2D画像を配置
			Instantiate(_enemy2dPrf_a, new Vector3(random_x, 1.1f, random_y), Quaternion.identity);
			
			// From area 6 on, enemy 0 uses the sprite from setStageData. After enemies 0, 3, 6 and
			// so on a new random prefab is chosen, so each later group of three shares one sprite.
			if (_stageData >= 60 && (i % 3 == 0)) {
				change2DEnemySprite();
			}
        }
		
		//体力回復アイテムを配置
		for (int i = 0; i < _mazeItemNumber + 2; i++) {
            // There are _mazeItemNumber + 2 life items, each also kept more than 5 units from the
            // goal. Even indices get _itemLife1 and odd ones _itemLife2: 6 items give three of
            // each.
            int random_x, random_y;
            while (true) {
	            random_x = _random.Next(_MazeSize)*4+2;
	            random_y = _random.Next(_MazeSize)*4+1;
	            if (data[random_x, random_y] == false && 
	                Vector3.Distance(_unitychan.transform.position, new Vector3(random_x, 0, random_y)) > 5f &&
					Vector3.Distance(_goal.transform.position, new Vector3(random_x, 0, random_y)) > 5f
					) {
	                //マップにアイテムの配置を記憶
	                data[random_x, random_y] = true;
	                break;
	            }
            }
			if (i % 2 == 0) {
				Instantiate(_itemLife1, new Vector3(random_x, 1, random_y), Quaternion.identity);
			} else {				
				Instantiate(_itemLife2, new Vector3(random_x, 1, random_y), Quaternion.identity);
			}
        }
		
		//制限時間回復アイテムを配置
		for (int i = 0; i < _mazeItemNumber; i++) {
            int random_x, random_y;
            while (true) {
	            random_x = _random.Next(_MazeSize)*4+2;
	            random_y = _random.Next(_MazeSize)*4+1;
	            if (data[random_x, random_y] == false && 
	                Vector3.Distance(_unitychan.transform.position, new Vector3(random_x, 0, random_y)) > 5f &&
	                Vector3.Distance(_goal.transform.position, new Vector3(random_x, 0, random_y)) > 5f) {
	                //マップにアイテムの配置を記憶
	                data[random_x, random_y] = true;
	                break;
	            }
            }
			// Clock items keep the same distance rules and mark their cells in the same grid.
			Instantiate(_itemClock, new Vector3(random_x, 1, random_y), Quaternion.identity);
        }
    }
	
	public bool IsEnd()
	{
		// Reports whether GoodEnd or BadEnd has ended the round.
		return _gameEndFlag;
	}

	/// <summary>
	/// The sound, effect, HP bar update and floating text happen on every hit, including the fatal
	/// one.
	/// </summary>
	public void LossPower(int n) {
		SoundPlayer._Instance.PlaySeOne("SE_damage");
		Vector3 effectPosition = _unitychan.transform.position;
		effectPosition.y = 1.2f;
		showGameEffect(_EffectDamage, effectPosition, 2);
		StartCoroutine(_hpBer_C.changeHPBerValue(n, -1));
		// One "−n" appears large at a viewport position and fades after 0.3 s; a smaller one near
		// the top-left HUD fades after 0.6 s.
		makeGameGUIText(string.Format("-{0}", n), _damageValueGuiPosition, Vector2.zero
						, new Color(1.0f, 0.0f, 0.0f, 1.0f), 60, 0.3f);
		makeGameGUIText(string.Format("-{0}", n), new Vector3(0f, 1f, 0.1f), new Vector2(285, -10)
						, new Color(1.0f, 0.0f, 0.0f, 1.0f), 50, 0.6f);
			
		_Power -= n;
		// HP is clamped at 0, so a 30-point hit at 20 HP shows 0.
		if (_Power <= 0) {
			_Power = 0;
			BadEnd();
			showGameGuiText("GAME OVER", new Color(0.0f, 0.5f, 1.0f, 1f));
			StartCoroutine(deleteGameGuiText(1, 0.1f));
		} else {
			//ダメージモーションを入れる
			_unitychanAnimator.SetBool("Damage", true);
        	// The damage pose is cleared by name after 0.1 s.
        	Invoke("stopDamageAnimation", 0.1f);
			//ダメージ中にする
			_isDamaging = true;
			//ダメージの硬直中にする
			_isDamageStopMove = true;
			StartCoroutine(damageAction());
	        // The shake runs on this GameObject and calls lossPowerCompleteHandler on it by name
	        // when done.
	        iTween.ShakePosition(gameObject, iTween.Hash("amount", new Vector3(0, 0.1f, 0), "oncomplete", "lossPowerCompleteHandler"));
		}
	}
	
	//ダメージアクション
	private IEnumerator damageAction() {
		// The flag flips before the first wait, so the model hides at once. Once _IsDamaging is
		// false both parts are shown again.
		bool active = true;
		while(true) {
			active = !active;
			_unitychanMesh.SetActive(active);
			_unitychanReference.SetActive(active);
			yield return new WaitForSeconds(0.1f);
			if (!_IsDamaging) {
				_unitychanMesh.SetActive(true);
				_unitychanReference.SetActive(true);
				yield break;
			}
		}
	}
	
	//振動が終わったら呼び出される
	private void lossPowerCompleteHandler () {
		// The chain is shake done, then movement restored, then one second later _isDamaging is
		// cleared, which also ends the blinking.
		_isDamageStopMove = false;
		//１秒間の無敵時間を作る
        Invoke("resetDamageState", 1f);
	}
	
	//１秒間の無敵時間を終わらせる
	private void resetDamageState () {
		_isDamaging = false;
	}

	//ダメージ時の画像を戻す
	private void stopDamageAnimation () {
		_unitychanAnimator.SetBool("Damage", false);
	}

	//時間回復
	public void GetTimeRecoveryItems(int time, Vector3 itemPosition) {
		SoundPlayer._Instance.PlaySeOne("SE_itemT");
		// Moves the deadline forward: with 42 s left, +10 shows 52 on the next Update.
		_endTime += time;
		showGameEffect(_EffectItem, itemPosition, 1);
		makeGameGUIText(string.Format("+{0}", time), _itemValueGuiPosition, Vector2.zero
						, new Color(1.0f, 0.3f, 0.0f, 1.0f), 60, 0.3f);
		makeGameGUIText(string.Format("+{0}", time), new Vector3(0f, 1f, 0.1f), new Vector2(117, -10)
						, new Color(1.0f, 0.3f, 0.0f, 1.0f), 50, 0.5f);
	}
	
	//体力回復
	public void GetLifeRecoveryItems(int power, Vector3 itemPosition){
		SoundPlayer._Instance.PlaySeOne("SE_itemH");
		_Power += power;
		
		//体力を回復させすぎない
		if (_Power > Constants.PlayerHP) {
			// HP never goes above the maximum.
			_Power = Constants.PlayerHP;
		}
		StartCoroutine(_hpBer_C.changeHPBerValue(power, 1));
		showGameEffect(_EffectItem, itemPosition, 1);
		makeGameGUIText(string.Format("+{0}", power), _itemValueGuiPosition, Vector2.zero
						, new Color(1.0f, 0.3f, 0.5f, 1.0f), 60, 0.3f);
		makeGameGUIText(string.Format("+{0}", power), new Vector3(0f, 1f, 0.1f), new Vector2(288, -10)
						, new Color(1.0f, 0.3f, 0.5f, 1.0f), 50, 0.6f);
				
	}
	
	private void showGameEffect(GameObject effectOrigin, Vector3 itemPosition, float destroyDeley) {
		// Requests within 0.4 s of the last effect are dropped; for example, a pickup right after
		// a hit shows no item effect.
		if(!_isShowEffect) {
			_isShowEffect = true;
			StartCoroutine(endEffectsOverlapControl());
			//削除コルーチンが残っている場合は削除する
			if (_effectDestroyCoroutine != null) {
				StopCoroutine(_effectDestroyCoroutine);
				_effectDestroyCoroutine = null;
			} 
			// Old instance and pending destroy are cleared before the new effect is created.
			destroyEffect();
			_gameEffectObj = (GameObject)Instantiate(effectOrigin, itemPosition, Quaternion.identity);
			_effectDestroyCoroutine = destroyEffect(destroyDeley);
			StartCoroutine(_effectDestroyCoroutine);
		}
	}
	
	//エフェクトが被って再生されないように制御
	private IEnumerator endEffectsOverlapControl() {
		yield return new WaitForSeconds(0.4f);
		_isShowEffect = false;
	}
	
	private void destroyEffect() {
		if (_gameEffectObj) {
			Destroy(_gameEffectObj);
			_gameEffectObj = null;
		}
	}
	
	/// <summary>
	/// Destroys the current effect after the delay and forgets the coroutine handle.
	/// </summary>
	private IEnumerator destroyEffect(float delayTime) {
		yield return new WaitForSeconds(delayTime);
		destroyEffect();		
		_effectDestroyCoroutine = null;
	}
	
	//要素追加GUIテキストを作る
	private void makeGameGUIText (string text, Vector3 position, Vector2 offset, Color color, int size, float displayTime) {
		// Clones _itemText at a viewport position, applies the pixel offset, colour and size, and
		// then hands it to removeItemText.
		GameObject itemText = (GameObject)Instantiate(_itemText, position, Quaternion.identity);
		itemText.GetComponent<GUIText>().pixelOffset = offset;
		itemText.GetComponent<GUIText>().text = text;
		itemText.GetComponent<GUIText>().color = color;
		itemText.GetComponent<GUIText>().fontSize = size;
		StartCoroutine(removeItemText(itemText, color, displayTime));
	}
	
	//指定した時間が経過したら要素追加テキストを表示を止める
	private IEnumerator removeItemText(GameObject text, Color color, float waitTime) {
		yield return new WaitForSeconds(waitTime);
		while(true) {
			// color is a local copy, so each pass lowers only this fade's alpha by 0.1 every 0.05
			// s; from 1 this takes about ten steps.
			text.GetComponent<GUIText>().color = new Color (color.r, color.g, color.b, color.a -= 0.1f);
			if (text.GetComponent<GUIText>().color.a <= 0) {
				Destroy(text);
				yield break;
			}
			yield return new WaitForSeconds(0.05f);
		}
	}
	
	//メイン画面のGUIを表示させる
	private void showGameGuiText(string text, Color color) {
		// Setting the full colour also restores alpha after an earlier fade.
		_GUIText.GetComponent<GUIText>().color = color;
		_GUIText.GetComponent<GUIText>().text = text;		
	}
	
	//メイン画面のGUIを表示を止める
	private IEnumerator deleteGameGuiText(float showTime, float time) {
		// Waits showTime, then lowers alpha by 0.1 every time seconds, and empties the text once
		// alpha reaches 0.
		yield return new WaitForSeconds(showTime);
		while(true) {
			Color color = _GUIText.GetComponent<GUIText>().color;
			color.a -= 0.1f;
			_GUIText.GetComponent<GUIText>().color = color;
			if (color.a <= 0) {
				_GUIText.GetComponent<GUIText>().text = "";
				yield break;
			}
			yield return new WaitForSeconds(time);
		}
	}
	
	//()時間の制限
	public void CheckTime()
	{
		//時間切れ
		if (_playerTime <= 0) {
			// Only reachable while playing, because Update returns earlier once the round has
			// ended.
			BadEnd();
			showGameGuiText("TIME UP", new Color(0.0f, 0.5f, 1.0f, 1f));
			StartCoroutine(deleteGameGuiText(1.5f, 0.1f));
		}
	}

	//()GAME OVER関数
	public void BadEnd () {
		// Stops enemies and hides controls at once; the camera move and result come from
		// badEndProcess.
		SoundPlayer._Instance.PlaySeOne("SE_go");
		_gameEndFlag = true;
		_isStopEnemy = true;
		joystickInvalidation();
		string[] soundArray = new string[2]{"SE_lose_2", "SE_lose_1"};
		SoundPlayer._Instance.PlaySE(soundArray);
		StartCoroutine(badEndProcess());
	}
	
	//ゲームオーバー処理
	private IEnumerator badEndProcess() {
		//入力を許可しないようにゲーム上のObjectをセット
		StartCoroutine(unitychanLoseAnimation());
		// Waits for the camera move to finish before the banner and result.
		yield return StartCoroutine(GetComponent<CameraViewScript>().moveCameraAfterGoal());
		_adMobManager.ShowBanner();
		// After this pause the score is (int)(_Power*_MazeLevel + _playerTime*_MazeSize); for
		// example 0 HP with 40 s left at size 12 gives 480.
		yield return new WaitForSeconds(1.0f);
		//スコアの計算式
		int score = (int)(_Power * _MazeLevel + _playerTime * _MazeSize);
		//GameOverの場合は"GAME　OVER”にする
		string titleStr = "G A M E  O V E R";
		string hiScoreStr = null;
		//ハイスコア更新
		if (score > _hiScore) {
			// Only a strictly higher score is saved; a tie shows no record.
			_hiScore = score;
			//新記録の文字
			hiScoreStr = "NEW RECORD!!";
			//スコアをセーブ
			savePrefs();
		}
		reportScoreToGameCenter(score);
		displayGameOverView(titleStr, score, hiScoreStr);
	}
	
	//unitychanがアニメーションした際の硬直時間を回避
	private IEnumerator unitychanLoseAnimation() {
		// One-frame pulse on the "GameOver" animator bool.
		_unitychanAnimator.SetBool("GameOver", true);
		yield return null;
		_unitychanAnimator.SetBool("GameOver", false);
	}

	//()グッドエンド表示処理
	public void GoodEnd () {
		// Same shutdown as BadEnd, followed by the clear sequence in goodEndProcess.
		SoundPlayer._Instance.PlaySeOne("SE_clear");
		_gameEndFlag = true;
		_isStopEnemy = true;
		joystickInvalidation();
		showGameGuiText("STAGE CLEAR!!", Color.red);
		StartCoroutine(deleteGameGuiText(1, 0.1f));
		string[] soundArray = new string[3]{"SE_goal_1", "SE_goal_2", "SE_goal_3"};
		SoundPlayer._Instance.PlaySE(soundArray);
		StartCoroutine(goodEndProcess());
	}
	
	//少し待ってから残りの壁と敵を削除する
    IEnumerator destroyMaze()
	{
		// The lists are taken before the 1.2 s wait; walls near the goal were already removed by
		// destroyVicinityWalls.
		GameObject[] walls = GameObject.FindGameObjectsWithTag("ob_wall");
		GameObject[] enemys = GameObject.FindGameObjectsWithTag("sphere");
		yield return new WaitForSeconds(1.2f);
		int i = 0;
        //大きなマップの時は壊す間隔を広くする
        int correctionValue = 4;
        // Mazes of size 16 or more get a break effect on every 8th wall instead of every 4th.
        if (_MazeSize >= 16) {
            correctionValue = 8;
        }
		foreach(GameObject wall in walls)
	    {
	        Destroy(wall);
	        //エフェクトが多すぎて重い	        
	        if (i % correctionValue == 0) {
	        	// Destroy is deferred to the end of the frame, so the wall's position is still
	        	// readable here.
	        	GameObject effect = (GameObject)Instantiate(_EffectDestroy, wall.transform.position, Quaternion.identity);
        	    Destroy(effect, 1.5f);
        	}
        	i++;
    	}
    
	    yield return new WaitForSeconds(0.9f);
		foreach(GameObject enemy in enemys)
	    {
	        Destroy(enemy);
        	GameObject effect = (GameObject)Instantiate(_EffectDamage, enemy.transform.position, Quaternion.identity);
			Destroy(effect, 1.5f);
    	}
	}
	
	//ゴールエフェクトを上昇させる
	private IEnumerator moveGoalEffect(GameObject effect, float positionY) {
		// Rises 1.8 units per second until it reaches positionY, then is destroyed 3 s later; from
		// ground level with 1.8 that takes about one second.
		while(true) {
			Vector3 position = effect.transform.position;
			position.y +=1.8f * Time.deltaTime;
			effect.transform.position = position;
			if (effect.transform.position.y >= positionY) {
				Destroy(effect, 3.0f);
				yield break;
			}
			yield return null;
		}
	}

	//グッドエンド演出
	IEnumerator goodEndProcess() {
		// The goal effect appears at the goal before the goal and its marker are hidden.
		Vector3 goalPosition = _goal.transform.position;
		GameObject effectPrefab = (GameObject)Instantiate(_EffectGoal, goalPosition, Quaternion.identity);
		//ゴールを非表示
		_goal.SetActive(false);
		//ゴールマーカを非表示
		_goalMarker.SetActive(false);
		//周囲のウォールを削除
		destroyVicinityWalls(8f);
		//アイテム削除
		removeItems();
		//ゴール時のアニメーション
		_unitychanAnimator.SetBool("Goal", true);
		yield return null;
		_unitychanAnimator.SetBool("Goal", false);
		StartCoroutine(moveGoalEffect(effectPrefab, 1.8f));
		
        //破片演出
        StartCoroutine(destroyMaze());
		//カメラを見せる
		yield return StartCoroutine(GetComponent<CameraViewScript>().moveCameraGoodEnd());
		_adMobManager.ShowBanner();
		// Clear score = (int)((HP*level + seconds*size)*2) plus the stage bonus. At _stageData 11
		// (size 9, level 2) with 50 HP and 60 s: (100+540)*2 + 900 = 2180.
		yield return new WaitForSeconds(1.8f);
		//スコアの計算式
		int score = (int)((_Power * _MazeLevel + _playerTime * _MazeSize) * 2) + getBaseStageClearPoint();
		//GameClearの場合は"クリア”
		string titleStr = "S T A G E  C L E A R !";
		string hiScoreStr = null;
		//ハイスコア更新
		if (score > _hiScore) {
			_hiScore = score;
			//新記録の文字
			hiScoreStr = "NEW RECORD!!";
			//スコアをセーブ
			savePrefs();
		}
		reportScoreToGameCenter(score);
		
		//現在のステージ進捗
		int clearedStageLevel = getCurrentQuestLevel();
		if (_playerQuestLevel <= clearedStageLevel) {
			//次のステージ番号データをセットする
			_playerQuestLevel = clearedStageLevel + 1;
			// Progress only moves forward: clearing stage 3 with level 3 stored saves 4, while
			// replaying an earlier stage saves nothing.
			PlayerPrefs.SetInt(Constants.PlayerQuestLevelKey, _playerQuestLevel);
			//レビュー促進タイミングの場合、レビューを促進するためのデータを残す
			if (_playerQuestLevel > 3 && _playerQuestLevel % 3 == 1) {
				// Saved when the new level is 4, 7, 10 and so on, that is after an area's third
				// stage; the value stored is the area number.
				PlayerPrefs.SetInt(Constants.IsReviewRequestKey, _stageData / 10 % 10);
			}
			PlayerPrefs.Save();
			// Set here as well as in displayGameOverView, because the level just raised is already
			// above this stage.
			_isShowNextButton = true;
		}
		displayGameOverView(titleStr, score, hiScoreStr);
	}
	
	//現在のステージ数を総合ステージ数に変換とる
	private int getCurrentQuestLevel () {
		// Turns _stageData into a 1-based stage number: 31 gives (3−1)*3 + 2 = 8.
		int stageNumber = (_stageData/10)%10;
        int stageLevel = _stageData%10 + 1;
        int stageQuestNumber = (stageNumber - 1) * 3 + stageLevel;
		return stageQuestNumber;		
	}
	
	//ゲームオーバー表示
	private void displayGameOverView(string title, int score, string hiScore) {
		_gameOverTitle = title;
		// A null hiScore gives a single score line; otherwise the record text goes above the
		// score.
		if (hiScore == null) {
			_gameOverScore = String.Format("SCORE : {0}", score);
		} else {
			_gameOverScore = String.Format("{0}\nSCORE : {1}", hiScore, score);
		}
		
		//クリア済みのステージであれば次へボタンを出す
		if (_playerQuestLevel > getCurrentQuestLevel()) {
			// The button shows for any stage below the unlocked level, including stages lost on
			// replay.
			_isShowNextButton = true;
		}
		// The icon arrays are filled before the view flag turns on, since OnGUI reads index 0 as
		// soon as the flag is set.
		setShowUnisonAppsName();
		//選択ダイアログ表示
		_isShowGameOverView = true;
		StartCoroutine(fadeinGameOverViewAlpha());
    }
	
	//　ゲームオーバー演出を徐々に表示させる
	private IEnumerator fadeinGameOverViewAlpha() {
		float fadeTime = 3.0f;
		while(true) {
			// Rises by 3 per second, reaching full opacity in about a third of a second.
			_gameOverViewAlpha += fadeTime * Time.deltaTime;
			if (_gameOverViewAlpha >= 1.0f) {
				//3回に1回広告を表示する
				if (_interstitialAdCount++ % 3 == 1) {
					// The check uses the value before the increment, so counts 1, 4, 7 and so on
					// show an interstitial.
					_adMobManager.ShowInterstitial();
				}
				yield break;
			}
			yield return null;
		}
	}
	
	//周辺の壁を削除
	private void destroyVicinityWalls(float distance) {
		//周辺の壁リストを作る
		Transform[] walls = GameObject.FindGameObjectsWithTag("ob_wall")
							.Select(obj => obj.transform)
							.Where(tr => Vector3.Distance(tr.position, _goal.transform.position) < distance)
							.ToArray();
		// Each wall closer than distance to the goal (8 from goodEndProcess) is destroyed with a
		// break effect that lasts 1.5 s.
		foreach (Transform tr in walls) {
			//ウォールを削除
			Destroy(tr.gameObject);
			//ウォール削除の演出を作る
        	GameObject effect = (GameObject)Instantiate(_EffectDestroy, tr.position, Quaternion.identity);
			Destroy(effect, 1.5f);
		}
	}
	
	private void reportScoreToGameCenter(int score) {
    }
    
    //ステージクリア時のボーナスポイントを得る
    private int getBaseStageClearPoint () {
		// Clear bonus by stage number 1–18; any other number adds 0.
		int addPoint = 0;
        switch (getCurrentQuestLevel()) {
		    case 1:
				addPoint = 0;
		        break;
		    case 2:
				addPoint = 900;
		        break;
		    case 3:
				addPoint = 2600;
		        break;
		    case 4:
				addPoint = 5100;
		        break;
		    case 5:
				addPoint = 7800;
		        break;
		    case 6:
				addPoint = 10800;
		        break;
		    case 7:
				addPoint = 14300;
		        break;
		    case 8:
				addPoint = 17900;
		        break;
		    case 9:
				addPoint = 21800;
		        break;
		    case 10:
				addPoint = 26200;
		        break;
		    case 11:
				addPoint = 30800;
		        break;
		    case 12:
				addPoint = 35600;
		        break;
		    case 13:
				addPoint = 40600;
		        break;
		    case 14:
				addPoint = 45700;
		        break;
		    case 15:
				addPoint = 50900;
		        break;
		    case 16:
				addPoint = 56600;
		        break;
		    case 17:
				addPoint = 62400;
		        break;
		    case 18:
				addPoint = 68300;
		        break;
		    default:
		        break;
	    }
		return addPoint;
	}
	
	//Facebookにポストするボタン
	private void onPushFbButton() {
		// Ignored while a fade runs; otherwise it calls IOSPluginsScript with argument 2.
		if (_fadeManager._IsFade) {
			return;
		}
		GetComponent<IOSPluginsScript>().onPushFacebookButton(2);
	}
	
	//Twitterにポストするボタン
	private void onPushTwButton() {
		// Same fade guard as onPushFbButton, calling the Twitter handler with argument 2.
		if (_fadeManager._IsFade) {
			return;
		}
		GetComponent<IOSPluginsScript>().onPushTwitterButton(2);
	}
	
}

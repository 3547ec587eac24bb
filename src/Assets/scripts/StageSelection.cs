/*
 * Drives the stage-select screen: it restores saved progress, dresses the ground and sky for the
 * current stage group, draws an immediate-mode grid of locked and unlocked stage buttons, and on a
 * pick saves the choice and fades into the game scene. Start decides which of two intro coroutines
 * runs: a tutorial on a fresh save, otherwise a clear notice with a review or interstitial ad
 * prompt. Update spins the backdrop, refreshes the banner when orientation changes and handles the
 * Android back key. Most actions check the shared fade and dialog singletons first, so nothing
 * fires mid-transition or while a dialog is open.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class StageSelection : MonoBehaviour
{
	/// <summary>
	/// Inspector-assigned skins; Start picks one of them into _currentGuiSkin by device type.
	/// </summary>
	[SerializeField]
	private GUISkin _guiSkin;
	[SerializeField]
	private GUISkin _guiSkinIPad;

	private GUISkin _currentGuiSkin;
	private int _hiScore;
	/// <summary>
	/// Highest unlocked stage level, counted 1 upward with three levels per stage, so 7 means
	/// stages 1 and 2 are fully open plus 3-1.
	/// </summary>
	private int _stageLevel;
	/// <summary>
	/// Button picked during the current OnGUI pass, encoded as stageNo*10 + level - 1; 0 means
	/// nothing was picked.
	/// </summary>
	private int _selectStageNo;
	/// <summary>
	/// Pixels kept free under the layout, scaled by display magnification in Start.
	/// </summary>
	private int _guiAdSpace;
	private int _guiAdSpaceIcon;
	private int _unisonAdButtonSize;
	private string[] _unisonAppName;
	private string[] _stageName;
	private string _currentStageName;
	/// <summary>
	/// When false, OnGUI returns at once and the whole screen is hidden.
	/// </summary>
	private bool _isShowStage = true;
	/// <summary>
	/// Counts stageLevelUp calls; from the twentieth call on, each further call also raises
	/// _stageLevel.
	/// </summary>
	private int _urawazaCount;

	private ScreenOrientation _currentOrientation = ScreenOrientation.Portrait;

	// Use this for initialization
	private void Start()
	{
		int magnification = (int)Constants.getDisplayMagnification();

		// Tablet values are larger throughout: skin, bottom space (90 vs 50 per magnification
		// step), icon size and the 300 vs 130 offset used in the landscape bottom row.
		if (Constants.GetIosDeviceType == Constants.IosDeviceType.AndroidTablet)
		{
			_currentGuiSkin = _guiSkinIPad;
			_guiAdSpace = 90 * magnification;
			_guiAdSpaceIcon = Constants.IconAdSizeIpad;
			_unisonAdButtonSize = 300;

		} else {
			_currentGuiSkin = _guiSkin;
			_guiAdSpace = 50 * magnification;
			_guiAdSpaceIcon = Constants.IconAdSize;
			_unisonAdButtonSize = 130;
		}
		
		// Auto-rotation to all four orientations lets the player choose how to hold the device
		// before entering a stage.
		Screen.orientation = ScreenOrientation.AutoRotation;
		Screen.autorotateToPortrait = true;
		Screen.autorotateToPortraitUpsideDown = true;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;

		_hiScore = PlayerPrefs.GetInt(Constants.HiscoreSaveKey);
		// A missing key gives level 1, so a new save starts with only 1-1 open and triggers the
		// tutorial below.
		_stageLevel = PlayerPrefs.GetInt(Constants.PlayerQuestLevelKey,1);

		// Defaults are replaced by localized names when the system language is Japanese; index 0
		// is the only one the buttons read.
		_unisonAppName = new string[]{string.Empty, string.Empty, string.Empty};

		_unisonAppName[0] = "D-Pad Fighter";
		_unisonAppName[1] = "Beat Bears";
		_unisonAppName[2] = "FantasticSteps";

		// Six entries, one per stage group; requestReview also indexes this array by the saved
		// clear number.
		_stageName = new string[]{string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};
		
		if (Application.systemLanguage == SystemLanguage.Japanese)
		{
			_unisonAppName[0] = "十字キー戦士";
			_unisonAppName[1] = "♪おさんぽ♪";
			_unisonAppName[2] = "踏み外したら死亡";
			
			_stageName[0] = "ポップンスマイリーパーク";
			_stageName[1] = "雪ん娘しんしんステージ";
			_stageName[2] = "Aokin Dubの部屋";
			_stageName[3] = "ガーリー、ラブリー、\nティーパーティー";
			_stageName[4] = "エイリアンロボット地獄！";
			_stageName[5] = "裏面〜そして夢の中へ";

		} else {
			_stageName[0] = "pop'n smily park";
			_stageName[1] = "Snow gals park";
			_stageName[2] = "Room of Aokin Dub";
			_stageName[3] = "Girly, Lovery,\nTea Party";
			_stageName[4] = "Alien robot hell";
			_stageName[5] = "Other side 〜 \nAnd in the dream";
		}

		Texture groundTexture;
		Material skyMaterial;
		
		// Levels map to groups of three, so level 5 falls in the 4–6 case and shows _stageName[1];
		// anything from 16 up, and any value no case lists, takes the default.
		switch (_stageLevel)
		{
		case 1:
		case 2:
		case 3:
			groundTexture = (Texture)Resources.Load ("Floor/smileFloor");
			skyMaterial = (Material)Resources.Load("Skybox/Sunny 01A");
			_currentStageName = _stageName[0];
			break;
		case 4:
		case 5:
		case 6:
			groundTexture = (Texture)Resources.Load ("wall/snowWall");
			skyMaterial = (Material)Resources.Load("SkyBox Volume 2/DeepSpaceGreen/DSG");
			_currentStageName = _stageName[1];
			break;
		case 7:
		case 8:
		case 9:
			groundTexture = (Texture)Resources.Load ("Floor/2toneFloor");
			skyMaterial = (Material)Resources.Load("Skybox/Night 01A");
			_currentStageName = _stageName[2];
			break;
		case 10:
		case 11:
		case 12:
			groundTexture = (Texture)Resources.Load ("Floor/heartFloor");
			skyMaterial = (Material)Resources.Load("Skybox/Sunny 01A");
			_currentStageName = _stageName[3];
			break;
		case 13:
		case 14:
		case 15:
			groundTexture = (Texture)Resources.Load ("Floor/skullFloor");
			skyMaterial = (Material)Resources.Load("SkyBox Volume 2/DeepSpaceGreen/DSG");
			_currentStageName = _stageName[4];
			break;
		default:
			groundTexture = (Texture)Resources.Load ("Floor/starFloor");
			skyMaterial = (Material)Resources.Load("Skybox/Sunny 01A");
			_currentStageName = _stageName[5];
			break;
		}
		
		// Assumes a scene object named "Plane" and a Skybox component on this object; without them
		// these lines throw.
		GameObject ground = GameObject.Find("Plane");
		ground.GetComponent<Renderer>().material.mainTexture = groundTexture;
		// A 100x100 scale tiles the floor texture across the large plane.
		ground.GetComponent<Renderer>().material.mainTextureScale = new Vector2(100f,100f);
		GetComponent<Skybox>().material = skyMaterial;

		// Exactly one intro coroutine runs: the tutorial at level 1, the clear/review flow at
		// every other level.
		if (_stageLevel == 1)
		{
			StartCoroutine(showTutorial());
		} else {
			StartCoroutine(requestReview());
		}

		BgmPlayer.Instance.PlayBGM("rock");
	}
	
	private void Update()
	{
		// ステージセレクトの回転
		transform.Rotate(new Vector3(0,1f * Time.deltaTime,0));

		onCheckScreenOrientation();
		
		// Only acts while no dialog is open, so a held Escape key does not stack a second back-key
		// dialog over the first.
		if (Application.platform == RuntimePlatform.Android && !DialogScript._Instance._IsShowDialog && Input.GetKey(KeyCode.Escape))
		{
			// Application.Quit is attached to the dialog's remove callback before the dialog is
			// shown.
			DialogScript._Instance._DialogRemoveCallback += () => Application.Quit();
			DialogScript._Instance.showDialog(DialogScript.DialogType.AndroidBackKey, Constants.getAndroidBackKeyMessage());
		}
	}

	// スクリーン回転管理
	private void onCheckScreenOrientation()
	{
		// Compared before the stored value is updated, so the banner refreshes once per
		// orientation change rather than every frame.
		if (Screen.orientation != _currentOrientation)
		{
			AdMobManager.Instance.RefreshBanner();
		}

		_currentOrientation = Screen.orientation;
	}

	/// <summary>
	/// Swaps the visuals while the screen is faded in, then returns the in-memory level and score
	/// to a fresh state; it writes nothing to PlayerPrefs.
	/// </summary>
	public IEnumerator ResetStageLevel()
	{
		FadeManager.Instance.FadeIn();
		while(FadeManager.Instance._IsFade)
		{
			yield return null;
		}
		
		Texture groundTexture = (Texture)Resources.Load ("Floor/smileFloor");
		Material skyMaterial = (Material)Resources.Load("Skybox/Sunny 01A");
		
		GameObject ground = GameObject.Find("Plane");
		ground.GetComponent<Renderer>().material.mainTexture = groundTexture;
		ground.GetComponent<Renderer>().material.mainTextureScale = new Vector2(100f,100f);
		GetComponent<Skybox>().material = skyMaterial;
		_currentStageName = _stageName[0];
		_stageLevel = 1;
		_hiScore = 0;
		FadeManager.Instance.FadeOut();
	}
		
	// レビューリクエスト
	private IEnumerator requestReview()
	{
		// Waits for any running fade so the dialog appears on a visible screen.
		while (FadeManager.Instance._IsFade)
		{
			yield return null;
		}
		
		// Without the saved key the coroutine ends, so neither dialog nor interstitial counting
		// happens.
		if (!PlayerPrefs.HasKey(Constants.IsReviewRequestKey))
		{
			Debug.Log("レビューブレイク");
			yield break;
		}

		string firstText = null;
		string nextText = null;

		// 6 means every stage was cleared, 1 to 5 means that stage was just cleared, 0 falls
		// through to a random prompt; for example 2 names _stageName[1] as cleared and
		// _stageName[2] as unlocked.
		int showReviewNo = PlayerPrefs.GetInt(Constants.IsReviewRequestKey,0);
		
		if (showReviewNo == 6)
		{
			if (Application.systemLanguage == SystemLanguage.Japanese)
			{
				firstText = string.Format("{0}\nクリア！！\n全ステージ制覇！！\nおめでとう！！", _stageName[showReviewNo - 1]);
				nextText = string.Format("あなたならきっと\nできると思ってたわ！\nねえよかったらレビューを\n書いてくれないかな？");
			} else {
				firstText = string.Format("Finished the stage\n{0}!\nMission Complete!!", _stageName[showReviewNo - 1]);
				nextText = string.Format("Congratulations!\nYou got it!\nWould you please\nwrite a review?");
			}
		}else if (showReviewNo > 0)
		{
			if (Application.systemLanguage == SystemLanguage.Japanese)
			{
				firstText = string.Format("{0}\nクリア！\n{1}\nが\n解放されました！！", _stageName[showReviewNo - 1],  _stageName[showReviewNo]);
				nextText = string.Format("やったねおめでとう！\nねえよかったらレビューを\n書いてくれないかな？");
			} else {
				firstText = string.Format("Finished the stage\n{0}!\nRelease the stage\n{1}!", _stageName[showReviewNo - 1],  _stageName[showReviewNo]);
				nextText = string.Format("Congratulations!\nYou got it!\nWould you please\nwrite a review?");
			}

		} else {
			// レビューリクエスト
			int displayRate = 10 + PlayerPrefs.GetInt(Constants.ReviewDisplayRateKey,0)*3;
			if (displayRate > 20)
			{
				displayRate = 20;
			}

			// Random.Range with int arguments excludes the upper bound, so exactly one of
			// displayRate outcomes shows the prompt.
			if (UnityEngine.Random.Range(0, displayRate) == 0)
			{
				if (Application.systemLanguage == SystemLanguage.Japanese)
				{
					nextText = string.Format("プレイありがとう！\nねえよかったらレビューを\n書いてくれないかな？");
				} else {
					nextText = string.Format("Thanks for playing.\nI'll be happy\nif you leave a review\nwhen you have time.");
				}
			}
		}

		// firstText stays null on the random path, so only the review dialog can appear there.
		if (firstText != null)
		{
			DialogScript._Instance.showDialog(DialogScript.DialogType.OkButton,firstText);
		}

		// The review dialog must wait until the clear notice is closed, since both use the same
		// dialog singleton.
		while (DialogScript._Instance._IsShowDialog)
		{
			yield return null;
		}

		if (nextText != null)
		{
			// The key is removed only when a review prompt is shown, so the same clear notice does
			// not repeat on the next visit.
			PlayerPrefs.DeleteKey(Constants.IsReviewRequestKey);
			PlayerPrefs.Save();
			
			DialogScript._Instance.showDialog(DialogScript.DialogType.Review,nextText);
		} else {
			int interstitialAdCount = PlayerPrefs.GetInt(Constants.InterstitialAdCountSaveKey,0);
			// Post-increment tests the old count: a stored 1 shows the ad and saves 2, so ads
			// appear at stored counts 1, 7, 13 and so on, once per six visits without a review
			// prompt.
			if (interstitialAdCount++%6 == 1)
			{
				AdMobManager.Instance.ShowInterstitial();
			}
			PlayerPrefs.SetInt(Constants.InterstitialAdCountSaveKey,interstitialAdCount);
		}

		yield break;
	}

	// チュートリアル表示
	private IEnumerator showTutorial()
	{
		while (FadeManager.Instance._IsFade)
		{
			yield return null;
		}
		
		string[] tutorialText = new string[]{string.Empty,string.Empty,string.Empty,string.Empty};
		
		if (Application.systemLanguage == SystemLanguage.Japanese)
		{
			tutorialText[0] = "はーい！ユニティちゃんの\n不思議な迷路へようこそ！\nよろしくね！";
			tutorialText[1] = "画面は縦でも横でも\n好きな向きで遊べるよ！";
			tutorialText[2] = "ゲームが始まったら\n変更はできないから\n好きな向きで\nステージに入ってね！";
			tutorialText[3] = "それじゃさっそく\nステージ「1-1」\nをタップ！";
		} else {
			tutorialText[0] = "Hi, Welcome to the\nUnity-Chan\nin\nWonder maze\nNice to meet you all.";
			tutorialText[1] = "You can play the game\norientation of the\nscreen which you like.";
			tutorialText[2] = "You cannot change it,\nOnce the game is\nstarted. Please choose\nwhich you like before\nplay the game.";
			tutorialText[3] = "Now,\nTap to the\nstage 1-1.";
		}
		
		// Each dialog waits for the previous one to close, with a 0.1 s gap; the fourth is shown
		// and left open for the player.
		DialogScript._Instance.showDialog(DialogScript.DialogType.OkButton,tutorialText[0]);
		while (DialogScript._Instance._IsShowDialog)
		{
			yield return null;
		}
		
		yield return new WaitForSeconds(0.1f);
		
		DialogScript._Instance.showDialog(DialogScript.DialogType.OkButton,tutorialText[1]);
		while (DialogScript._Instance._IsShowDialog)
		{
			yield return null;
		}
		
		yield return new WaitForSeconds(0.1f);
		
		DialogScript._Instance.showDialog(DialogScript.DialogType.OkButton,tutorialText[2]);
		while (DialogScript._Instance._IsShowDialog)
		{
			yield return null;
		}
		
		yield return new WaitForSeconds(0.1f);
		DialogScript._Instance.showDialog(DialogScript.DialogType.OkButton,tutorialText[3]);
	}

	/// <summary>
	/// ステージレベルアップ
	/// </summary>
	public void stageLevelUp()
	{
		_urawazaCount++;
		if (_urawazaCount >= 20)
		{
			_stageLevel++;
		}
	}

	/// <summary>
	/// GUIの描画
	/// </summary>
	private void OnGUI()
	{
		// Runs on every GUI event, so all state read here must already be set by Start.
		if (!_isShowStage) return;

		GUI.skin = _currentGuiSkin;

		// Greys out and disables every button below while a dialog is shown, so no stage can be
		// picked behind it.
		if (DialogScript._Instance._IsShowDialog)
		{
			GUI.enabled = false;

		} else {
			GUI.enabled = true;
		}

		GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
		
		drawGuiStageSelect();
		
		GUILayout.EndArea();

		// The editor platform is treated as landscape, so the wide layout is always used when
		// running there.
		if (Screen.orientation == ScreenOrientation.LandscapeLeft || Application.platform == RuntimePlatform.OSXEditor || Screen.orientation == ScreenOrientation.LandscapeRight)
		{
			// Icon column on the left, stopping _guiAdSpace above the bottom; FlexibleSpace pushes
			// the button down to its end.
			GUILayout.BeginArea(new Rect(10, 0, _guiAdSpaceIcon,Screen.height - _guiAdSpace));

			GUILayout.FlexibleSpace();
			if (GUILayout.Button(_unisonAppName[0], "iconDF"))
			{
				DialogScript._Instance.onPushUnisonAppButton(DialogScript.AppNo.DF);
			}
			GUILayout.Space(24);

			GUILayout.EndArea();
		}
	}

	private void drawGuiStageSelect()
	{
		GUILayout.BeginVertical();
		
		// Reset per pass so a click is acted on only in the pass where makeStageButton reported
		// it.
		_selectStageNo = 0;
		
		if (Screen.orientation == ScreenOrientation.LandscapeLeft || Application.platform == RuntimePlatform.OSXEditor || Screen.orientation == ScreenOrientation.LandscapeRight)
		{
			// 横向き
			GUILayout.Space((_guiAdSpaceIcon - 90)/2);
			
			GUILayout.BeginHorizontal();
			
			GUILayout.Space(50);
			
			if (GUILayout.Button("", "line"))
			{
				onPushLineButton();
			}
			
			GUILayout.FlexibleSpace();
			
			if (GUILayout.Button("","unisonApp"))
			{
				OnPushUnisonButton();
			}
			
			GUILayout.Space(50);
			
			GUILayout.EndHorizontal();

			GUILayout.Space((_guiAdSpaceIcon - 90)/2);
			
			GUILayout.BeginHorizontal();
			
			GUILayout.FlexibleSpace();
			makeStageButton(1,1);
			GUILayout.FlexibleSpace();
			makeStageButton(1,2);
			GUILayout.FlexibleSpace();
			makeStageButton(1,3);
			GUILayout.FlexibleSpace();
			makeStageButton(2,1);
			GUILayout.FlexibleSpace();
			makeStageButton(2,2);
			GUILayout.FlexibleSpace();
			makeStageButton(2,3);
			GUILayout.FlexibleSpace();
			
			GUILayout.EndHorizontal();
			
			GUILayout.FlexibleSpace();
			
			GUILayout.BeginHorizontal();
			
			GUILayout.FlexibleSpace();
			makeStageButton(3,1);
			GUILayout.FlexibleSpace();
			makeStageButton(3,2);
			GUILayout.FlexibleSpace();
			makeStageButton(3,3);
			GUILayout.FlexibleSpace();
			makeStageButton(4,1);
			GUILayout.FlexibleSpace();
			makeStageButton(4,2);
			GUILayout.FlexibleSpace();
			makeStageButton(4,3);
			GUILayout.FlexibleSpace();
			
			GUILayout.EndHorizontal();
			
			GUILayout.FlexibleSpace();
			
			GUILayout.BeginHorizontal();
			// Leaves 10 + _unisonAdButtonSize pixels before the stage name, i.e. 140 on phones and
			// 310 on tablets.
			GUILayout.Space(10 + _unisonAdButtonSize);

			GUILayout.FlexibleSpace();
			
			if (GUILayout.Button(string.Format ("STAGE\n{0}",_currentStageName), "stageNameL"))
			{
				onPushCurrentStageButton();
			}
			
			GUILayout.FlexibleSpace();
			
			makeStageButton(5,1);
			GUILayout.FlexibleSpace();
			makeStageButton(5,2);
			GUILayout.FlexibleSpace();
			makeStageButton(5,3);
			
			GUILayout.FlexibleSpace();
			
			if (GUILayout.Button(string.Format("Best:{0}",_hiScore), "hiScore"))
			{
				onPushHiScoreResetButton();
			}
			
			GUILayout.FlexibleSpace();
			
			GUILayout.EndHorizontal();
		} else {
			GUILayout.Space(_guiAdSpaceIcon);
			
			GUILayout.BeginHorizontal();
			
			GUILayout.FlexibleSpace();
			makeStageButton(1,1);
			GUILayout.FlexibleSpace();
			makeStageButton(1,2);
			GUILayout.FlexibleSpace();
			makeStageButton(1,3);
			GUILayout.FlexibleSpace();
			makeStageButton(2,1);
			GUILayout.FlexibleSpace();
			makeStageButton(2,2);
			GUILayout.FlexibleSpace();
			makeStageButton(2,3);
			GUILayout.FlexibleSpace();
			
			GUILayout.EndHorizontal();
			
			GUILayout.FlexibleSpace();
			
			GUILayout.BeginHorizontal();
			
			GUILayout.FlexibleSpace();
			makeStageButton(3,1);
			GUILayout.FlexibleSpace();
			makeStageButton(3,2);
			GUILayout.FlexibleSpace();
			makeStageButton(3,3);
			GUILayout.FlexibleSpace();
			makeStageButton(4,1);
			GUILayout.FlexibleSpace();
			makeStageButton(4,2);
			GUILayout.FlexibleSpace();
			makeStageButton(4,3);
			GUILayout.FlexibleSpace();
			
			GUILayout.EndHorizontal();
			
			GUILayout.FlexibleSpace();
			
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			makeStageButton(5,1);
			GUILayout.FlexibleSpace();
			makeStageButton(5,2);
			GUILayout.FlexibleSpace();
			makeStageButton(5,3);
			
			GUILayout.FlexibleSpace();
			
			if (GUILayout.Button(string.Format("Best:{0}",_hiScore), "hiScore"))
			{
				onPushHiScoreResetButton();
			}
			
			GUILayout.FlexibleSpace();
			
			GUILayout.EndHorizontal();

			GUILayout.FlexibleSpace();
			
			// On screens up to 960 pixels tall the left icon button gets no caption; taller
			// screens show _unisonAppName[0] as its label.
			if (Screen.height <= 960)
			{
				GUILayout.BeginHorizontal();

				GUILayout.FlexibleSpace();
				if (GUILayout.Button("","iconDF"))
				{
					DialogScript._Instance.onPushUnisonAppButton(DialogScript.AppNo.DF);
				}
				GUILayout.FlexibleSpace();
				
				if (GUILayout.Button("","unisonApp"))
				{
					OnPushUnisonButton();
				}
				
				GUILayout.FlexibleSpace();
				
				if (GUILayout.Button("", "line"))
				{
					onPushLineButton();
				}
				
				GUILayout.FlexibleSpace();
				
				GUILayout.EndHorizontal();

			} else {
				GUILayout.BeginHorizontal();
				
				GUILayout.FlexibleSpace();
				if (GUILayout.Button(_unisonAppName[0],"iconDF"))
				{
					DialogScript._Instance.onPushUnisonAppButton(DialogScript.AppNo.DF);
				}
				GUILayout.FlexibleSpace();
				
				if (GUILayout.Button("","unisonApp"))
				{
					OnPushUnisonButton();
				}
				
				GUILayout.FlexibleSpace();
				
				if (GUILayout.Button("", "line"))
				{
					onPushLineButton();
				}
				
				GUILayout.FlexibleSpace();
				
				GUILayout.EndHorizontal();

			}

			GUILayout.FlexibleSpace();

			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			
			if (GUILayout.Button(string.Format ("STAGE\n{0}",_currentStageName), "stageNameP"))
			{
				onPushCurrentStageButton();
			}
			
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}
		
		// Both layouts end with the same bottom space set in Start.
		GUILayout.Space(_guiAdSpace);

		GUILayout.EndVertical();
		
		// The coroutine starts after EndVertical so the layout groups are closed before the scene
		// change begins.
		if (_selectStageNo != 0)
		{
			StartCoroutine(onPushStageButton(_selectStageNo));
		}
	}

	private void OnPushUnisonButton()
	{
		DialogScript._Instance.onPushUnisonAppButton(DialogScript.AppNo.HP);
	}

	private void playSE_OK()
	{
		SoundPlayer._Instance.PlaySeOne("SE_ok");
	}

	/// <summary>
	/// ステージボタン生成
	/// </summary>
	/// <param name="stageNo">Stage no.</param>
	/// <param name="stageLevel">Stage level.</param>
	private void makeStageButton(int stageNo, int stageLevel)
	{
		// Converts row and column to the 1-based level that unlocks it: row 2, column 3 needs
		// _stageLevel of at least 6.
		int showStageLevel = 3*(stageNo - 1) + stageLevel;
		
		if (_stageLevel >= showStageLevel)
		{
			string name = string.Format("{0} - {1}", stageNo, stageLevel);
			string stage = string.Format("stage{0}0", stageNo);

			if (GUILayout.Button(name, stage))
			{
				// Row 2, column 3 is saved as 22 and row 1, column 1 as 10, so a real pick is
				// never 0.
				_selectStageNo = stageNo * 10 + stageLevel - 1;
			}
		} else {
			// ロック
			string stage = string.Format("stage{0}0Lock", stageNo);

			// Locked buttons draw with a "Lock" style and do nothing when clicked.
			if (GUILayout.Button(string.Empty, stage))
			{
			}
		}
	}

	/// <summary>
	/// カレントステージ選択ボタン
	/// </summary>
	private void onPushCurrentStageButton()
	{
		int currentStage = _stageLevel;

		// Levels above 18 are clamped to 18 so the result stays within six stages of three levels.
		if (currentStage >= 19)
		{
			currentStage = 18;
		}

		currentStage--;
		// Same encoding as makeStageButton: level 7 becomes 6, then (2+1)*10 + 0 = 30, matching
		// row 3, column 1; level 18 gives 62.
		int selectStageLevel = (currentStage/3 + 1)*10 + currentStage%3;
		StartCoroutine(onPushStageButton(selectStageLevel));
	}

	private IEnumerator onPushStageButton(int stageNo)
	{
		// Ignored during a fade, which keeps a second click from restarting the transition.
		if (FadeManager.Instance._IsFade)
		{
			yield break;
		}

		playSE_OK();

		Debug.Log(string.Format("ステージセーブ{0}",stageNo));
		// Saved and flushed before leaving; the choice is passed on only as this preference value.
		PlayerPrefs.SetInt(Constants.SelectStageKey,stageNo);
		PlayerPrefs.Save();
		
		// One frame passes before the fade starts.
		yield return null;
		FadeManager.Instance.FadeIn();
		
		StartCoroutine(BgmPlayer.Instance.FadeOut(0.1f));
		
		// Both the screen fade and the music fade must finish before the BGM object is destroyed
		// and the scene loaded.
		while (FadeManager.Instance._IsFade || BgmPlayer.Instance._IsPlaying)
		{
			yield return null;
		}
		
		Destroy(BgmPlayer.Instance.gameObject);
		FadeManager.Instance.FadeOut();
		
		// Every stage uses one scene; which stage it is depends on the saved selection.
		SceneManager.LoadScene("stage1");
	}

	/// <summary>
	/// ハイスコアリセット
	/// </summary>
	private void onPushHiScoreResetButton()
	{
		if (FadeManager.Instance._IsFade)
		{
			return;
		}

		string text = null;

		if (Application.systemLanguage == SystemLanguage.Japanese)
		{
			text = "ゲームデータを\n消してもいい？";
		} else {
			text = "Are you sure\nyou want to reset\nyour saved game data?";
		}

		// Only asks for confirmation; this method erases nothing itself.
		DialogScript._Instance.showDialog(DialogScript.DialogType.Reset,text);
	}

	/// <summary>
	/// UAT表示
	/// </summary>
	/// <returns>画面遷移エフェクト</returns>
	private IEnumerator onPushUnisonAppButton()
	{
		if (FadeManager.Instance._IsFade)
		{
			yield break;
		}

		_isShowStage = false;

		FadeManager.Instance.cutIn();
		while (FadeManager.Instance._IsFade)
		{
			yield return null;
		}

		DialogScript._Instance._DialogRemoveCallback += removeUnisonAppViewCallback;
		DialogScript._Instance.showDialog(DialogScript.DialogType.UnisonApp,string.Empty);
		
		yield return new WaitForSeconds(0.1f);
		
		FadeManager.Instance.FadeOut();
		
		yield break;
	}

	/// <summary>
	/// UAT表示のコールバック
	/// </summary>
	private void removeUnisonAppViewCallback()
	{
		// Shows the stage-select GUI again once the dialog calls back on removal.
		_isShowStage = true;
	}

	/// <summary>
	/// Lineシェア
	/// </summary>
	private void onPushLineButton()
	{
		SnsManager.onPushLineButton();
	}

	/// <summary>
	/// FBシェア
	/// </summary>
	private void onPushFbButton()
	{
		if (FadeManager.Instance._IsFade)
		{
			return;
		}
		
		GetComponent<IOSPluginsScript>().onPushFacebookButton(1);
	}

	/// <summary>
	/// Twitterシェア
	/// </summary>
	private void onPushTwButton()
	{
		if (FadeManager.Instance._IsFade)
		{
			return;
		}

		GetComponent<IOSPluginsScript>().onPushTwitterButton(1);
	}
}

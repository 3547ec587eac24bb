using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The maze, played from the start.</summary>
	public class MazeTests
	{
		static int Time(string screen) { return int.Parse(Regex.Match(screen, "text \"TIME:(-?\\d+)\"").Groups[1].Value); }
		static string Hp(Play play) { return Regex.Match(play.Screen(), "text \"(HP:\\d+)\"").Groups[1].Value; }
		static GameObject Item(int itemNo) { return GameObject.FindGameObjectsWithTag("item").First(i => i.GetComponent<Item>()._itemNo == itemNo); }

		static void Hit(GameObject enemy)
		{
			enemy.transform.position = new Vector3(-50, 0, -50);
			for (int i = 0; i < 3; i++) Engine.Frame();
			Play.OntoUnitychan(enemy);
			for (int i = 0; i < 6; i++) Engine.Frame();
		}

		static string ReachGoal(Play play)
		{
			Play.ClearEnemies();
			Play.Find("unitychan").transform.position = Play.Find("goal").transform.position;
			return play.Do("wait 0.2", "screen", "wait 7");
		}

		[Fact]
		public void StageStartsWithItsMazeGoalUnitychanEnemiesItemsOpeningAndTimer()
		{
			using (Play play = new Play("StageLevel=2")) {
				string opening = play.Do("wait 0.5", "click 1 - 1", "wait 2", "screen");
				Assert.Contains("sound: uni1491", opening);
				Assert.DoesNotContain("text \"HP:", opening);
				Assert.DoesNotContain("button back", opening);
				Assert.Contains("enemies 4, items 6", opening);
				Assert.Equal(2, Play.Enemies<MazeSphereScript>().Length);
				Assert.Equal(4, GameObject.FindGameObjectsWithTag("item").Count(i => i.GetComponent<Item>()._itemNo > 0));
				Assert.True(GameObject.FindGameObjectsWithTag("ob_wall").Length > 4 * 21);
				Vector3 u = Play.Find("unitychan").transform.position, g = Play.Find("goal").transform.position;
				Assert.Contains(u.x, new[] { 1.3f, 19.7f });
				Assert.Equal(21f, u.x + g.x, 3);
				Assert.Equal(21f, u.z + g.z, 3);

				string play1 = play.Do("wait 3", "screen");
				Assert.Contains("text \"S T A R T !\"", play1);
				Assert.Contains("text \"STAGE1-1\"", play1);
				Assert.InRange(Time(play1), 38, 40);
				Assert.Contains("ad: banner hidden", play1);
				Assert.Contains("button back", play1);
			}
		}

		[Fact]
		public void FirstPlayShowsTenTutorialDialogsStopsTimeAndBlinksTheJoystick()
		{
			using (Play play = new Play()) {
				play.Do("wait 0.5", "click OK", "click OK", "click OK", "click OK", "click 1 - 1", "wait 6");
				string[] texts = { "Welcome to the\\nUnity-Chan", "I am KOHAKU.", "Please take me", "Please operate me", "Front and back is",
					"You lose the game", "You will get the", "Try to recover", "All right,", "Are you ready?" };
				foreach (string text in texts) {
					string screen = play.Do("wait 2.5", "screen", "wait 1", "screen");
					Assert.Contains("label dialogUiP \"" + text, screen);
					Assert.Equal(0f, UnityEngine.Time.timeScale);
					Assert.Equal(Time(screen.Substring(0, screen.LastIndexOf("scene:"))), Time(screen.Substring(screen.LastIndexOf("scene:"))));
					Assert.DoesNotContain("button back", screen);
					play.Do("click OK");
					if (text == "Please operate me") {
						play.Do("wait 0.2");
						Assert.Equal(new Color(1, 1, 0, 0.5f), Play.Find("Joystick").GetComponent<GUITexture>().color);
					}
				}
				Assert.Contains("button back", play.Do("wait 0.5", "screen"));
				Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.5f), Play.Find("Joystick").GetComponent<GUITexture>().color);
			}
		}

		[Fact]
		public void TheJoystickWalksAndTurnsUnitychanButNotDuringTheOpening()
		{
			using (Play play = new Play("StageLevel=2")) {
				play.Do("wait 0.5", "click 1 - 1", "wait 1");
				Transform unitychan = Play.Find("unitychan").transform, goal = Play.Find("goal").transform;
				Vector3 start = unitychan.position;
				play.Do("swipe 0 600 1");
				Assert.Equal(start, unitychan.position);

				play.Do("wait 3");
				Play.ClearEnemies();
				float before = Vector3.Distance(start, goal.position);
				play.Do("swipe 0 600 3");
				Assert.True(Vector3.Distance(unitychan.position, goal.position) < before - 4);
				Assert.True(Vector3.Distance(Camera.main.transform.position, unitychan.position) < 10);

				float facing = unitychan.eulerAngles.y;
				play.Do("swipe -600 0 2");
				Assert.InRange(Mathf.Repeat(facing - unitychan.eulerAngles.y, 360), 30, 300);
			}
		}

		[Fact]
		public void EnemiesHurtByTheirKindThenStiffnessAndInvincibility()
		{
			using (Play play = new Play("StageLevel=2")) {
				play.Start();
				GameObject sphere = Play.Enemies<MazeSphereScript>()[0], enemy = Play.Enemies<MazeEnemy2DScript>()[0];
				foreach (GameObject other in GameObject.FindGameObjectsWithTag("sphere")) if (other != sphere && other != enemy) Object.Destroy(other);
				Hit(sphere);
				string hit = play.Do("wait 0.5", "screen");
				Assert.Contains("sound: explosion_short_punchy_rnd_01", play.All);
				Assert.Contains("text \"HP:90\"", hit);
				Assert.Equal(162f, Camera.main.GetComponent<HPBer>()._HPBer.pixelInset.width);
				Assert.True(Play.App._IsdamageStopMove);
				Hit(enemy);
				Assert.Equal("HP:90", Hp(play));
				play.Do("wait 0.8");
				Assert.False(Play.App._IsdamageStopMove);
				Assert.True(Play.App._IsDamaging);
				play.Do("wait 1.2");
				Assert.False(Play.App._IsDamaging);
				Hit(enemy);
				Assert.Equal("HP:70", Hp(play));
			}
		}

		[Fact]
		public void HarderAreasHurtMoreAndNoHpIsGameOver()
		{
			using (Play play = new Play("StageLevel=19")) {
				play.Start("stageNameP");
				GameObject enemy = Play.Enemies<MazeEnemy2DScript>()[0];
				foreach (GameObject other in GameObject.FindGameObjectsWithTag("sphere")) if (other != enemy) Object.Destroy(other);
				Hit(enemy);
				Assert.Equal("HP:60", Hp(play));
				play.Do("wait 2.5");
				Hit(enemy);
				play.Do("wait 2.5");
				Hit(enemy);
				string end = play.Do("wait 0.2", "screen", "wait 4", "screen");
				Assert.Equal(0, Play.App._Power);
				Assert.Contains("text \"GAME OVER\"", end);
				Assert.Contains("sound: bomb_drop_01", play.All);
				Assert.Contains("label title \"G A M E  O V E R\"", end);
			}
		}

		[Fact]
		public void ItemsAddTimeAndHpButNeverAboveOneHundred()
		{
			using (Play play = new Play("StageLevel=2")) {
				play.Start();
				GameObject[] enemies = Play.Enemies<MazeEnemy2DScript>();
				foreach (GameObject sphere in Play.Enemies<MazeSphereScript>()) Object.Destroy(sphere);
				int time = Time(play.Screen());
				Play.OntoUnitychan(Item(0));
				string clock = play.Do("wait 0.1", "screen");
				Assert.Contains("sound: magic_01", clock);
				Assert.InRange(Time(clock) - time, 9, 10);
				Assert.Equal(5, GameObject.FindGameObjectsWithTag("item").Length);

				Hit(enemies[0]);
				Assert.Equal("HP:80", Hp(play));
				Play.OntoUnitychan(Item(1));
				Assert.Contains("sound: cute_rising_sequence_01", play.Do("wait 0.1"));
				Assert.Equal("HP:90", Hp(play));
				play.Do("wait 2.5");
				Hit(enemies[1]);
				Assert.Equal("HP:70", Hp(play));
				Play.OntoUnitychan(Item(2));
				play.Do("wait 0.1");
				Assert.Equal("HP:90", Hp(play));
				Play.OntoUnitychan(Item(2));
				play.Do("wait 0.1");
				Assert.Equal("HP:100", Hp(play));
			}
		}

		[Fact]
		public void TimeUpEndsTheGameWithTheScoreAndBestScore()
		{
			using (Play play = new Play("StageLevel=2")) {
				play.Start();
				Play.ClearEnemies();
				string end = play.Do("wait 38.7", "screen", "wait 4", "screen");
				Assert.Contains("text \"TIME UP\"", end);
				Assert.InRange(end.IndexOf("sound: uni1503"), 0, end.IndexOf("sound: uni1510"));
				Assert.Contains("label title \"G A M E  O V E R\"", end);
				Assert.Contains("label score \"NEW RECORD!!\\nSCORE : 100\"", end);
				Assert.Contains("HiScore=100", play.Prefs());
			}
			using (Play play = new Play("StageLevel=2 HiScore=500")) {
				play.Start();
				Play.ClearEnemies();
				Assert.Contains("label score \"SCORE : 100\"", play.Do("wait 43", "screen"));
				Assert.Contains("HiScore=500", play.Prefs());
			}
		}

		[Fact]
		public void ReachingTheGoalClearsTheStageScoresDoubleWithBonusAndUnlocksTheNext()
		{
			using (Play play = new Play("StageLevel=3")) {
				play.Start("1 - 3");
				int time = Time(play.Screen());
				string end = ReachGoal(play);
				Assert.Contains("log: ゴール", end);
				Assert.Contains("text \"STAGE CLEAR!!\"", end);
				Assert.Contains("sound: rocket_whoosh_rnd_01\nsound: uni1474", end);
				Match score = Regex.Match(play.Screen(), "label score \"NEW RECORD!!\\\\nSCORE : (\\d+)\"");
				Assert.Equal((100 * 4 + Play.App._MazeSize * time) * 2 + 2600, int.Parse(score.Groups[1].Value));
				string screen = play.Screen();
				Assert.Contains("label title \"S T A G E  C L E A R !\"", screen);
				Assert.Contains("button next", screen);
				Assert.Contains("HiScore=" + score.Groups[1].Value + "\nReviewRequest=1\nSelectStageKey=12\nStageLevel=4\n", play.Prefs());
				Assert.Contains("StageLevel=4", play.PrefsFile);
			}
			using (Play play = new Play("StageLevel=5")) {
				play.Start("1 - 2");
				ReachGoal(play);
				Assert.Contains("ReviewRequest=0\nSelectStageKey=11\nStageLevel=5\n", play.Prefs());
			}
		}

		[Fact]
		public void ResultButtonsReplayGoToTheNextStageShareAndGoHome()
		{
			using (Play play = new Play("StageLevel=2")) {
				play.Start();
				ReachGoal(play);
				Assert.Contains("open: http://line.me/R/msg/text/?3D+Action", play.Do("click line"));
				Assert.Contains("open: http://blog.example/brightfield/entry-12022618736.html", play.Do("click unisonApp"));
				Assert.Contains("open: https://play.google.com/store/apps/details?id=YOUR_DF_PACKAGE_ID&hl=ja", play.Do("click iconDF"));
				string replay = play.Do("click replay", "wait 5", "screen");
				Assert.Contains("text \"STAGE1-1\"", replay);
				Assert.Contains("enemies 4, items 6", replay);
				ReachGoal(play);
				string next = play.Do("click next", "wait 5", "screen");
				Assert.Contains("text \"STAGE1-2\"", next);
				Assert.Contains("enemies 8, items 10", next);
				ReachGoal(play);
				string home = play.Do("click home", "wait 2", "screen");
				Assert.Contains("scene: stageSelection", home);
				Assert.Contains("button stage10 \"1 - 1\"", home);
			}
		}

		[Fact]
		public void NextAfterTheLastStageGoesToTheEnding()
		{
			using (Play play = new Play("StageLevel=19")) {
				play.Start("stageNameP");
				Assert.Contains("text \"STAGE6-3\"", play.Screen());
				ReachGoal(play);
				Assert.Contains("scene: StartScene", play.Do("click next", "wait 2"));
				Assert.Equal(2, FadeManager.Instance._ShowTitleMode);
			}
		}

		[Fact]
		public void InLandscapeTheResultOpensTheAppsDialog()
		{
			using (Play play = new Play("StageLevel=2")) {
				play.Do("rotate landscape");
				play.Start();
				ReachGoal(play);
				string apps = play.Do("click unisonApp", "wait 0.5", "screen");
				Assert.Contains("button iconFS \"FantasticSteps\"", apps);
				Assert.DoesNotContain("label title", apps);
				string back = play.Do("wait 0.5", "click Close", "wait 1", "screen");
				Assert.Contains("label title \"S T A G E  C L E A R !\"", back);
				Assert.DoesNotContain("dialogButton", back);
				Assert.Contains("open: itms-apps://itunes.apple.com/app/idYOUR_FS_APP_ID", play.Do("click unisonApp", "wait 1", "click iconFS"));
			}
		}

		[Fact]
		public void TheBackButtonStopsTheGameAndAsksBeforeGoingHome()
		{
			using (Play play = new Play("StageLevel=2")) {
				play.Start();
				Play.ClearEnemies();
				string dialog = play.Do("click back", "wait 0.2", "screen");
				Assert.Contains("ad: banner shown", dialog);
				Assert.Contains("label dialogUiP \"Are you sure\\nyou want to\\nquit the game？\"", dialog);
				Assert.Equal(Time(dialog), Time(play.Do("wait 2", "screen")));
				Assert.Contains("ad: banner hidden", play.Do("click Continue"));
				Assert.True(Time(play.Do("wait 2", "screen")) < Time(dialog));
				Assert.Contains("scene: stageSelection", play.Do("click back", "click Quit", "wait 2"));
			}
		}

		[Fact]
		public void TheBackKeyInGameAsksBeforeQuittingTheApp()
		{
			using (Play play = new Play("StageLevel=2")) {
				play.Start();
				Play.ClearEnemies();
				Assert.Contains("quit the App？", play.Do("key escape", "wait 0.2", "screen"));
				Assert.Equal(0f, UnityEngine.Time.timeScale);
				Assert.DoesNotContain("quit\n", play.Do("click Continue", "wait 0.5"));
				Assert.Equal(1f, UnityEngine.Time.timeScale);
				Assert.EndsWith("quit\n", play.Do("key escape", "click Quit"));
			}
		}

		[Fact]
		public void TheBgmChangesInTurnWhenTheAreaChanges()
		{
			string[] bgm = { "rock", "pop", "reggae", "ska", "hiphop" };
			using (Play play = new Play("StageLevel=4")) {
				string start = play.Start("1 - 3");
				string first = Regex.Match(start.Substring(start.IndexOf("scene: stage1")), "sound: (rock|pop|reggae|ska|hiphop)").Groups[1].Value;
				Assert.Contains("sound: uni1491", start);
				ReachGoal(play);
				string next = play.Do("click next", "wait 5", "screen");
				Assert.Contains("text \"STAGE2-1\"", next);
				Assert.Contains("sound: " + bgm[(System.Array.IndexOf(bgm, first) + 1) % 5] + "\n", next);
				Assert.Contains("art: ground wall/snowWall, sky SkyBox Volume 2/DeepSpaceGreen/DSG", next);

				// A sound sequence stopped at its second sound plays no more of it, and the next one starts at its first
				SoundPlayer._Instance.PlaySE(new[] { "SE_goal_1", "SE_goal_2", "SE_goal_3" });
				Assert.Contains("sound: uni1475", play.Do("wait 1.5"));
				SoundManager.Instance.StopBGM();
				Assert.DoesNotContain("sound: tugi", play.Do("wait 2"));
				SoundPlayer._Instance.PlaySE(new[] { "SE_lose_1", "SE_lose_2" });
				Assert.EndsWith("sound: uni1510\n", play.All);
			}
		}

		[Fact]
		public void TheBannerHidesInPlayAndTheInterstitialShowsOnEveryThirdResult()
		{
			using (Play play = new Play("StageLevel=2 AdCountSaveKey=1")) {
				Assert.Contains("ad: banner hidden", play.Start());
				string first = ReachGoal(play);
				Assert.Contains("ad: banner shown", first);
				Assert.Contains("ad: interstitial shown", first);
				play.Do("click replay", "wait 5");
				string second = ReachGoal(play);
				Assert.DoesNotContain("interstitial", second);
				play.Do("click home", "wait 2");
				Assert.Contains("AdCountSaveKey=4", play.Prefs());
			}
		}
	}
}

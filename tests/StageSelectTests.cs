/*
 * Drives the stage select screen end to end through the Play harness, which writes a fresh prefs
 * file from its space-separated argument, seeds the engine's random source with 1 and builds a
 * Game from command-line arguments. Each test types commands such as wait, click, key and rotate,
 * then checks the printed text or the saved prefs. Do returns only what its own commands printed,
 * so output printed earlier is checked through All. Disposing each Play deletes the prefs file and
 * fails the test if any script error was printed.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The stage select, played from the start.</summary>
	public class StageSelectTests
	{
		[Fact]
		public void ScreenShowsUnlockedAndLockedStagesBestScoreStageNameArtAndBgm()
		{
			using (Play play = new Play("StageLevel=4 HiScore=1234")) {
				string screen = play.Do("wait 0.5", "screen");
				// The music line is printed during the wait, before the screen command, so it is
				// checked in All and not in the screen text.
				Assert.Contains("sound: rock", play.All);
				Assert.Contains("button stage10 \"1 - 3\"\n", screen);
				Assert.Contains("button stage20 \"2 - 1\"\n", screen);
				// With StageLevel=4 the 2 - 1 label is shown even though its lock button still
				// exists, while 2 - 2 gets no label at all.
				Assert.Contains("button stage20Lock \"\"\n", screen);
				Assert.Contains("button stage50Lock \"\"\n", screen);
				Assert.DoesNotContain("\"2 - 2\"", screen);
				Assert.Contains("button hiScore \"Best:1234\"", screen);
				Assert.Contains("button stageNameP \"STAGE\\nSnow gals park\"", screen);
				Assert.Contains("art: ground wall/snowWall, sky SkyBox Volume 2/DeepSpaceGreen/DSG", screen);
			}
		}

		[Fact]
		public void FirstStartShowsFourTutorialDialogsWhileTheStagesWait()
		{
			using (Play play = new Play()) {
				string first = play.Do("wait 0.5", "screen");
				Assert.Contains("label dialogUiP \"Hi, Welcome to the", first);
				// Stage buttons stay disabled until the fourth tutorial dialog is dismissed.
				Assert.Contains("button stage10 \"1 - 1\" disabled", first);
				Assert.Contains("You can play the game", play.Do("click OK", "wait 0.5", "screen"));
				Assert.Contains("You cannot change it", play.Do("click OK", "wait 0.5", "screen"));
				Assert.Contains("Tap to the\\nstage 1-1.", play.Do("click OK", "wait 0.5", "screen"));
				string after = play.Do("click OK", "wait 0.5", "screen");
				Assert.DoesNotContain("dialogButton", after);
				Assert.Contains("button stage10 \"1 - 1\"\n", after);
			}
		}

		[Fact]
		public void TheStageButtonPicksTheNewestStageAndTheFadeBlocksOtherChoices()
		{
			using (Play play = new Play("StageLevel=5")) {
				// The stage name button starts a fade, and the click on 1 - 1 arrives during it,
				// so that click must be ignored. StageLevel=5 then leads to stage 2-2, which is
				// saved as SelectStageKey=21.
				string output = play.Do("wait 0.5", "click stageNameP", "click 1 - 1", "wait 3");
				Assert.Contains("scene: stage1", output);
				Assert.Contains("SelectStageKey=21", play.Prefs());
				Assert.Contains("text \"STAGE2-2\"", play.Do("wait 3", "screen"));
			}
		}

		[Fact]
		public void ResetRemovesTheSavedGameDataOnlyWhenConfirmed()
		{
			using (Play play = new Play("StageLevel=7 HiScore=99 ReviewRequest=0 ReviewDisplayRate=1 AdCountSaveKey=3")) {
				// Cancel must leave every saved value in place.
				play.Do("wait 0.5", "click Best:99", "click Cancel", "wait 1");
				Assert.Contains("StageLevel=7", play.Prefs());
				string screen = play.Do("click Best:99", "click Remove", "wait 1.5", "screen");
				// Equal requires that only the ad counter is left after the reset, and that it has
				// gone from 3 to 4.
				Assert.Equal("AdCountSaveKey=4\n", play.Prefs());
				Assert.Contains("button hiScore \"Best:0\"", screen);
				// After the reset, the stage select falls back to the first area's name and art.
				Assert.Contains("STAGE\\npop'n smily park", screen);
				Assert.Contains("art: ground Floor/smileFloor, sky Skybox/Sunny 01A", screen);
			}
		}

		[Fact]
		public void AfterAnAreaIsClearedTheGameAsksForAReview()
		{
			using (Play play = new Play("StageLevel=4 ReviewRequest=1")) {
				string first = play.Do("wait 0.5", "screen");
				Assert.Contains("Finished the stage\\npop'n smily park!\\nRelease the stage\\nSnow gals park!", first);
				Assert.Contains("Would you please\\nwrite a review?", play.Do("click OK", "wait 0.5", "screen"));
				Assert.Contains("open: market://details?id=YOUR_MAZE_PACKAGE_ID", play.Do("click OK!"));
				// Accepting the review removes ReviewRequest and records ReviewDisplayRate=1,
				// while StageLevel is kept.
				Assert.Equal("ReviewDisplayRate=1\nStageLevel=4\n", play.Prefs());
			}
			// StageLevel=19 with ReviewRequest=6 shows the closing message before the same review
			// question.
			using (Play play = new Play("StageLevel=19 ReviewRequest=6")) {
				Assert.Contains("Other side 〜 \\nAnd in the dream!\\nMission Complete!!", play.Do("wait 0.5", "screen"));
				Assert.Contains("Would you please\\nwrite a review?", play.Do("click OK", "wait 0.5", "screen"));
			}
		}

		[Fact]
		public void WithoutAReviewTheInterstitialShowsOnEverySixthVisit()
		{
			using (Play play = new Play("StageLevel=2 ReviewRequest=0 AdCountSaveKey=1")) {
				// A counter of 1 shows the interstitial and is saved as 2.
				Assert.Contains("ad: interstitial shown ca-app-pub-XXXXXXXXXXXXXXXX/ANDROID_INTERSTITIAL", play.Do("wait 0.5"));
				Assert.Contains("AdCountSaveKey=2", play.Prefs());
			}
			using (Play play = new Play("StageLevel=2 ReviewRequest=0 AdCountSaveKey=2")) {
				// A counter of 2 shows no interstitial and is saved as 3.
				Assert.DoesNotContain("interstitial", play.Do("wait 0.5"));
				Assert.Contains("AdCountSaveKey=3", play.Prefs());
			}
		}

		[Fact]
		public void AppButtonsOpenTheHomepageAndTheStore()
		{
			using (Play play = new Play("StageLevel=2")) {
				Assert.Contains("open: http://blog.example/brightfield/entry-12022618736.html", play.Do("click unisonApp"));
				Assert.Contains("open: https://play.google.com/store/apps/details?id=YOUR_DF_PACKAGE_ID&hl=ja", play.Do("click iconDF"));
			}
		}

		[Fact]
		public void LineSharesTheEscapedTextAndUrl()
		{
			using (Play play = new Play("StageLevel=2")) {
				// The share text is form-encoded with lowercase hex. Spaces become +, the
				// apostrophe becomes %27 and the newline becomes %0a.
				Assert.Contains("open: http://line.me/R/msg/text/?3D+Action+Game+App!+UnityChan+In+WonderMaze+is+fun!+Let%27s+play+%2c+you+all!%0ahttps%3a%2f%2fitunes.apple.com%2fus%2fapp%2funitychan-in-wondermaze%2fidXXXXXXXXX%3fmt%3d8\n",
					play.Do("click line"));
			}
		}

		[Fact]
		public void TheBackKeyAsksBeforeQuitting()
		{
			using (Play play = new Play("StageLevel=2", "--lang", "ja")) {
				// The --lang ja argument makes the quit dialog and its buttons Japanese, which is
				// why the clicks use Japanese names.
				Assert.Contains("label dialogUiP \"アプリを終了しますか？\"", play.Do("wait 0.5", "key escape", "wait 0.2", "screen"));
				Assert.DoesNotContain("quit", play.Do("click やめない", "wait 0.5"));
				Assert.Contains("quit", play.Do("key escape", "click やめる"));
				Assert.True(play.Game.HasQuit);
			}
		}

		[Fact]
		public void TurningTheDeviceRefreshesTheBanner()
		{
			using (Play play = new Play("StageLevel=2")) {
				string output = play.Do("wait 0.5", "rotate landscape", "wait 0.2", "screen");
				// Rotating destroys the banner before a new one is requested, and the landscape
				// layout's stage name button appears.
				Assert.Contains("ad: banner destroyed ca-app-pub-XXXXXXXXXXXXXXXX/ANDROID_BANNER\nad: banner ca-app-pub-XXXXXXXXXXXXXXXX/ANDROID_BANNER Banner Bottom", output);
				Assert.Contains("button stageNameL", output);
			}
			using (Play play = new Play("StageLevel=2", "--screen", "1600x1000")) {
				// A 1600x1000 screen picks the tablet banner at Leaderboard size.
				Assert.Contains("ad: banner ca-app-pub-XXXXXXXXXXXXXXXX/ANDROID_TABLET_BANNER Leaderboard Bottom", play.Do("wait 0.5"));
			}
		}
	}
}

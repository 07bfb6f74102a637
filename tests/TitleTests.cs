/*
 * Drives the title screen through the built host and checks its menu, settings, review prompt,
 * back-button order, notifications, sound manager, ads and icon layout, mostly by counting or
 * looking up marker text in the output. Prefs files are written first to set up a state, and some
 * tests read the same file again on a second run to see what was kept. The last two tests also
 * build objects in this process to check the volume and layout directly.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests
{
	/// <summary>
	/// Counts literal matches that do not overlap; Escape keeps characters such as the dot in a
	/// marker from acting as pattern symbols.
	/// </summary>
	static int Count(string output, string text) { return Regex.Matches(output, Regex.Escape(text)).Count; }

	[Fact]
	public void MenuOpensTheMirrorTheListsAndTheStoreAndTheNoticeFollowsUnreadTips()
	{
		var output = Game.Play(Game.NewPrefs(), "show; tap PromotionButton; tap MirrorButton; wait 1; back; back; show; tap AdviserLetterButton");
		// The first title has no notice, but once the mirror has been visited and the title is
		// reached again, the notice shows.
		Assert.DoesNotContain("NoticeIcon", output.Before("open url:"));
		Assert.Contains("open url: https://store.example.com/android/developer", output);
		Assert.Contains("NoticeIcon", output.After("scene: Main").After("scene: Title"));
		Assert.Contains("scene: AdviserLetter", output);
	}

	[Fact]
	public void SettingsActAtOnceAndReadBackOnTheNextStart()
	{
		var prefs = Game.NewPrefs();
		// The first dump shows the starting state, with BGM and SE off and push and reward on;
		// sounds are printed only after SE is turned on, which is why the two BGM taps play none.
		var output = Game.Play(prefs, "tap SettingsButton; show; tap BgmToggle; tap BgmToggle; tap SeToggle; tap PushToggle; tap PushToggle; tap RewardToggle; tap CloseButton; show");
		Assert.Contains("  BgmToggle off\n  SeToggle off\n  PushToggle on\n  RewardToggle on\n", output);
		// Each toggle takes effect at once: BGM plays then stops, turning push off cancels the
		// notification, and turning it on schedules one again.
		Assert.Contains("bgm: play MAIN\nbgm: stop\nse: BUTTON_OK\nnotification: cancelled\nse: BUTTON_OK\nnotification: #0", output);
		Assert.Contains("se: BUTTON_OK\nse: BUTTON_CANSEL\n", output.After("notification: #0"));
		Assert.DoesNotContain("SettingsDialog", output.After("se: BUTTON_CANSEL"));

		var again = Game.Play(prefs, "tap SettingsButton; show");
		// On the next start BGM is off, SE and push are on and reward is off, just as they were
		// left.
		Assert.Contains("  BgmToggle off\n  SeToggle on\n  PushToggle on\n  RewardToggle off\n", again);
		Assert.Contains("se: BUTTON_OK", again);
	}

	[Theory]
	[InlineData("{\"envelope::revealedAdvisers\": 2}", false)]
	[InlineData("{\"envelope::revealedAdvisers\": 3}", true)]
	[InlineData("{\"envelope::revealedAdvisers\": 8, \"review::lastshown\": 3}", false)]
	[InlineData("{\"envelope::revealedAdvisers\": 9, \"review::lastshown\": 3}", true)]
	[InlineData("{\"envelope::revealedAdvisers\": 20, \"review::blocked\": 1}", false)]
	public void ReviewPromptShowsOnceSixMoreAdvisersAreRevealedUntilBlocked(string prefs, bool shown)
	{
		// The prompt shows at three revealed with nothing stored, then again at nine when it was
		// last shown at three, but not at eight, and never once blocked.
		Assert.Equal(shown, Game.Play(Game.NewPrefs(prefs), "show").Contains("ReviewWindow"));
	}

	[Theory]
	[InlineData("ReviewYesButton", "\"review::blocked\": 1")]
	[InlineData("ReviewNeverButton", "\"review::blocked\": 1")]
	[InlineData("ReviewLaterButton", "\"review::lastshown\": 3")]
	public void ReviewAnswersAreKept(string button, string kept)
	{
		var prefs = Game.NewPrefs("{\"envelope::revealedAdvisers\": 3}");
		var output = Game.Play(prefs, "tap " + button + "; show");
		Assert.DoesNotContain("ReviewWindow", output.After("nend Start"));
		// Only the yes answer opens the store page.
		Assert.Equal(button == "ReviewYesButton", output.Contains("open url: https://store.example.com/android/mirror"));
		// Yes and never both block the prompt, while later stores the count at which it was shown.
		Assert.Contains(kept, File.ReadAllText(prefs));
	}

	[Fact]
	public void BackClosesTheReviewThenTheSettingsThenAsksToQuit()
	{
		var output = Game.Play(Game.NewPrefs("{\"envelope::revealedAdvisers\": 3}"),
			"tap SettingsButton; back; show; back; show; back; dialog no; show; back; dialog yes; show");
		var first = output.After("SettingsDialog").Before("dialog:");
		// The first back closes only the review window, and the settings dialog shows in just the
		// first dump after it.
		Assert.DoesNotContain("ReviewWindow", first.After("MirrorButton"));
		Assert.Equal(1, Count(output.After("nend Start").Before("dialog:"), "SettingsDialog"));
		Assert.Contains("dialog: アプリを終了する？ | [終了する] [戻る]", output);
		// Answering no returns to the title, and the yes that follows ends the run with quit.
		Assert.Contains("MirrorButton", output.After("dialog:"));
		Assert.EndsWith("quit\n", output);
	}

	[Fact]
	public void DailyNotificationOnStartAndResumeUnlessPushIsOffOrAllAreRevealed()
	{
		// One notification is scheduled at start and one on resume; push off, or all advisers
		// revealed, stops both.
		Assert.Equal(2, Count(Game.Play(Game.NewPrefs(), "pause; resume"), "notification: #0 in 8639"));
		Assert.DoesNotContain("notification:", Game.Play(Game.NewPrefs("{\"settings::pushEnabled\": 0}"), "pause; resume"));
		Assert.DoesNotContain("notification:", Game.Play(Game.NewPrefs("{\"envelope::isAllAdvisersAreRevealed\": 1}"), "pause; resume"));
	}

	[Fact]
	public void OneSoundManagerIsKeptAcrossScenesAndPlaysOnlyWhatIsOn()
	{
		var output = Game.Play(Game.NewPrefs("{\"settings::bgmEnabled\": 1}"), "tap MirrorButton; wait 1; back; back; show");
		// BGM starts only once, even though the title is reached twice.
		Assert.Equal(1, Count(output, "bgm: play MAIN"));
		Assert.DoesNotContain("se:", output);
		// After coming back, the dump begins with a single SoundManager, so no second one was
		// made.
		Assert.StartsWith("SoundManager\nTitleManager", output.After("scene: Main").After("nend Start\n"));

		Host.Reset();
		var sound = new GameObject("SoundManager").AddComponent<SoundManager>();
		var bgm = sound.GetComponent<AudioSource>();
		sound.MuteBGM();
		// Muting sets the volume to 0 and unmuting sets it back to 1.
		Assert.Equal(0, bgm.volume);
		sound.UnmuteBGM();
		Assert.Equal(1, bgm.volume);
	}

	[Fact]
	public void BannerOnlyOncePerRunAndNativeAdStopsWhilePaused()
	{
		var output = Game.Play(Game.NewPrefs(), "tap MirrorButton; back; back; pause; wait 31; resume");
		Assert.Equal(1, Count(output, "ad: banner"));
		// The dev key line is printed unchanged.
		Assert.Contains("ad: appsflyer key YOUR_APPSFLYER_DEV_KEY", output);
		// The second title's first load and the two of the resume; none while paused.
		Assert.Equal(3, Count(output.After("scene: Main").After("scene: Title"), "ad: native ad shown"));
	}

	[Fact]
	public void IconsMoveToTheEdgesOnlyOnTallerScreens()
	{
		// A plain run that only quits still prints the status bar and full screen state.
		Assert.Contains("status bar: Visible, full screen: False", Game.Run(Game.NewPrefs(), "quit"));
		foreach (var (width, moved) in new[] { (720, true), (640, false) })
		{
			Host.Reset();
			// A 720 by 1200 screen should move the icons, while a 640 by 1136 screen should not.
			Host.Start(null, false, width, width == 720 ? 1200 : 1136);
			var background = new GameObject("Background", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
			background.preserveAspect = true;
			var left = (RectTransform)new GameObject("Left", typeof(RectTransform)).transform;
			var right = (RectTransform)new GameObject("Right", typeof(RectTransform)).transform;
			left.anchoredPosition = new Vector2(-220, 0);
			right.anchoredPosition = new Vector2(220, 0);
			left.sizeDelta = right.sizeDelta = new Vector2(100, 100);
			var camera = new GameObject("Main Camera", typeof(Camera), typeof(RepositionByAspect)).GetComponent<RepositionByAspect>();
			// The private background and rect lists are filled before the first frame so the
			// component finds them when it runs.
			Scenes.Set(camera, "backgrounds", new[] { background });
			Scenes.Set(camera, "rects", new[] { left, right });
			Host.Frame();
			Assert.Equal(!moved, background.preserveAspect);
			// Moved icons are anchored to the middle of each side edge and pushed in by half of
			// their 100 width, giving 50 and -50; otherwise they keep their anchor and their -220
			// and 220 positions.
			Assert.Equal(moved ? new Vector2(0, 0.5f) : new Vector2(0.5f, 0.5f), left.anchorMin);
			Assert.Equal(moved ? new Vector2(50, 0) : new Vector2(-220, 0), left.anchoredPosition);
			Assert.Equal(moved ? new Vector2(-50, 0) : new Vector2(220, 0), right.anchoredPosition);
		}
	}
}

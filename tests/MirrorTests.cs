/*
 * Most tests run the built host through Game.Play with a prefs file of their own, open the mirror
 * from the title and assert on the text the host prints, such as scene changes, sounds, ad and
 * share lines and the object dumps that "show" writes. Two tests instead build objects in this
 * process with Host and Scenes and call the components directly, to check effects that never show
 * up in the printed output. The checks cover where the camera image sits and how it zooms,
 * brightness limits, the reverse toggles, freezing, the tutorial and back-button order, the
 * adviser popup and reward video, and sharing.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MirrorTests
{
	/// <summary> Adviser 1 read today, so nothing is unread and a reward is permitted. </summary>
	static string ReadToday(string more = "")
	{
		// The extra text in more is placed just before the closing brace, so a caller must begin
		// it with a comma, as in ", \"settings::seEnabled\": 1".
		return "{\"envelope::lastRevealedAt\": \"" + Game.Date(0) + "\", \"envelope::revealedAdvisers\": 1, \"envelope::adviser::1::status\": 2" + more + "}";
	}

	/// <summary>
	/// With null prefs, NewPrefs writes no file, so the host starts with nothing stored; the
	/// one-second wait comes before the test's own commands.
	/// </summary>
	static string Mirror(string prefs, string commands) { return Game.Play(Game.NewPrefs(prefs), "tap MirrorButton; wait 1; " + commands); }

	/// <summary>
	/// This is the camera line with no zoom and the mirrored rotation; other tests find it again
	/// after a change to prove the default came back.
	/// </summary>
	const string Mesh = "Webcam texture WebCamTexture 640x640 position (0, 0.156, 0) scale (3.238, 3.238, 1) rotation (0, 1, 0, 0)";

	[Fact]
	public void CameraPlaysOnTheMeshAboveTheBannerAndZooms()
	{
		// Dumping before and after the slider puts both scales in one output, and the position
		// stays the same while the scale grows about 1.5 times.
		var output = Mirror(null, "show; slide ScaleSlider 1.5; show");
		Assert.Contains(Mesh, output);
		Assert.Contains("Webcam texture WebCamTexture 640x640 position (0, 0.156, 0) scale (4.856, 4.856, 1)", output);
	}

	[Fact]
	public void BrightnessStepsStayWithinItsBounds()
	{
		var output = Mirror(null, "tap TutorialCloseButton; " + string.Concat(Enumerable.Repeat("tap BrighterButton; ", 6)) + string.Concat(Enumerable.Repeat("tap DarkerButton; ", 9)));
		// Each logged brightness value is collected in order.
		var levels = Regex.Matches(output, @"brightness: ([\d.]+)").Select(m => m.Groups[1].Value);
		// The first 0.5 is logged before any tap, and the five brighter taps after it reach 1, so
		// the sixth prints 1 again; darker steps down by 0.1 to 0.2 on the eighth tap and the
		// ninth prints 0.2 again.
		Assert.Equal("0.5 0.6 0.7 0.8 0.9 1 1 0.9 0.8 0.7 0.6 0.5 0.4 0.3 0.2 0.2", string.Join(" ", levels));
	}

	[Fact]
	public void ReverseStopsMirroringAndSwapsTheToggles()
	{
		var output = Mirror(null, "tap TutorialCloseButton; tap ReversedToggle; show; tap NormalToggle; show");
		// Reversed shows the identity rotation, and the newline pins that value to the end of a
		// line.
		Assert.Contains("rotation (0, 0, 0, 1)\n", output);
		Assert.Contains("  NormalToggle off\n  ReversedToggle on\n", output);
		// After is measured from the first dump, so this finds the default mirrored mesh again
		// once NormalToggle is tapped.
		Assert.Contains(Mesh, output.After("ReversedToggle on"));
		Assert.Contains("  NormalToggle on\n  ReversedToggle off\n", output.After("ReversedToggle on"));
	}

	[Fact]
	public void FreezeWaitsForItsDelayThenHoldsACopyOfTheFrame()
	{
		var output = Mirror(null, "tap ScreenButton; wait 1; tap ScreenButton; show; tap ScreenButton; show");
		Assert.Contains("ScreenButton is disabled", output);
		Assert.Contains("Webcam texture Texture2D 640x640", output);
		Assert.Contains("PauseLabel \"一時停止中\"", output);
		// The text past the frozen texture and the next SoundManager line is the later dump, which
		// has no pause label and the live camera again, so a third tap unfreezes.
		Assert.DoesNotContain("PauseLabel", output.After("Texture2D").After("SoundManager"));
		Assert.Contains("Webcam texture WebCamTexture", output.After("Texture2D"));
	}

	[Fact]
	public void TutorialShowsOnTheFirstVisitOnlyAndBackClosesItBeforeTheRewardDialogGoesFirst()
	{
		var prefs = Game.NewPrefs(ReadToday(", \"settings::seEnabled\": 1"));
		// seEnabled is on so that the cancel sound is printed; the reward dialog opens over the
		// tutorial, which is still showing on this first visit.
		var output = Game.Play(prefs, "tap MirrorButton; wait 1; tap BabaPopup; show; back; show; back; show; back");
		Assert.Contains("TutorialCanvas\n  TutorialCloseButton\nRewardDialog", output);
		// The first back removes only the reward dialog and leaves the tutorial; the second
		// removes the tutorial, and the third leaves for the title.
		Assert.Contains("TutorialCanvas\n  TutorialCloseButton\nAdBannerBackground", output.After("RewardDialog"));
		Assert.DoesNotContain("TutorialCanvas", output.After("RewardDialog").After("TutorialCanvas").After("SoundManager"));
		Assert.Contains("se: BUTTON_CANSEL\nscene: Title", output);

		// The same prefs file is used again, so this second visit opens with no tutorial until
		// TutorialButton is tapped.
		var again = Game.Play(prefs, "tap MirrorButton; show; tap TutorialButton; show; tap TutorialCloseButton; show");
		var main = again.After("scene: Main");
		Assert.DoesNotContain("TutorialCanvas", main.Before("se: BUTTON_OK"));
		// The OK sounds split this run: the tutorial shows between the TutorialButton sound and
		// the close sound, and only the interface shows after it.
		Assert.Contains("TutorialCanvas", main.After("se: BUTTON_OK").Before("se: BUTTON_OK\nSoundManager"));
		Assert.Contains("UICanvas", main.After("se: BUTTON_OK").After("se: BUTTON_OK\nSoundManager"));
	}

	[Fact]
	public void PopupTellsOfTheUnreadTipFirstAndLeadsToTheList()
	{
		// Fresh prefs leave a tip unread, so the popup names it and tapping it opens the list.
		var output = Mirror(null, "show; tap BabaPopup");
		Assert.Contains("BabaMessage \"新しい豆知識が届いているよ\"", output);
		Assert.Contains("scene: AdviserLetter", output);
	}

	[Fact]
	public void PopupOffersTheVideoWhenARewardIsPermitted()
	{
		var output = Mirror(ReadToday(), "show; tap BabaPopup; tap RewardNoButton; show; tap BabaPopup; tap RewardYesButton; show");
		Assert.Contains("BabaMessage \"動画を見ると今日の豆知識がもう一つ読めるよ\"", output);
		Assert.DoesNotContain("RewardDialog", output.Before("scene: AdviserLetter"));
		Assert.Contains("TitleText \"電気代は待機電力から\"", output.After("scene: AdviserLetter"));

		// The popup is gone when the reward ad setting is off or a reward was already given today.
		Assert.DoesNotContain("BabaPopup", Mirror(ReadToday(", \"settings::rewardAdEnabled\": 0"), "wait 1; show"));
		Assert.DoesNotContain("BabaPopup", Mirror(ReadToday(", \"adviserads::lastrewardedat\": \"" + Game.Date(0) + "\""), "wait 1; show"));
	}

	[Fact]
	public void TakingTheVideoReleasesTheCameraBeforeTheListOpens()
	{
		// Runs in this process so the camera object can be read directly; no frame passes between
		// the call and the check, so the camera has to stop inside OnClickRewardYes itself.
		Host.Reset();
		new GameObject("SoundManager").AddComponent<SoundManager>();
		Host.SceneBuilder = Scenes.Build;
		Host.LoadScene("Main");
		Host.Frame();
		var camera = (WebCamTexture)GameObject.Find("Webcam").GetComponent<Renderer>().material.mainTexture;
		Assert.True(camera.isPlaying);
		((MainManager)Object.FindObjectOfType(typeof(MainManager))).OnClickRewardYes();
		Assert.False(camera.isPlaying);
	}

	[Fact]
	public void ShareSendsTheScreenshotToEachService()
	{
		var output = Mirror(null, "tap TutorialCloseButton; tap Twitter; tap Facebook; tap Line; show");
		foreach (var service in new[] { "Twitter", "Facebook", "Line" })
		{
			var shared = Regex.Match(output, "share: " + service + ": 鏡で今日の自分をチェックしたよ！ https://store.example.com/android/mirror image (.+\\.png)\n");
			Assert.True(shared.Success, service);
			// The first four bytes are the PNG file signature, so each path is a real image.
			Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(shared.Groups[1].Value).Take(4));
		}
		// The three share buttons are still listed after sharing.
		Assert.Contains("    Twitter\n    Facebook\n    Line\n", output);
	}

	[Fact]
	public void ShareWithAnUnknownServiceLogsAnErrorAndLeavesTheButtonsOn()
	{
		Host.Reset();
		var container = new GameObject("ShareButtons");
		var button = new GameObject("Mail", typeof(Button)).GetComponent<Button>();
		button.transform.SetParent(container.transform);
		var share = container.AddComponent<PostSNS>();
		// Scenes.Set fills the component's container field, the same way the scene builder does.
		Scenes.Set(share, "container", container);
		var output = new StringWriter();
		var console = System.Console.Out;
		// Console output is captured so the logged error can be compared, and it is put back in
		// finally so a failure here does not silence later tests.
		System.Console.SetOut(output);
		try { share.kickSender("Mail"); Host.Frame(); }
		finally { System.Console.SetOut(console); }
		Assert.Equal("error: Mail IS NOT VALID SNS TYPE!\n", output.ToString());
		// A type it does not know only logs an error and leaves the button on.
		Assert.True(button.interactable);
	}
}

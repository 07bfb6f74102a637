/*
 * Runs the host twice on one prefs file: granting the camera reaches the title with its ads,
 * notification and four menu buttons, while refusing leads to a second dialog whose answer quits.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void CameraGrantLeadsToTheTitleAndDenialQuits()
	{
		var prefs = Game.NewPrefs();
		var granted = Game.Play(prefs, "show");
		Assert.Contains("dialog: カメラの許可 | 鏡を使うためにカメラを許可してください。 | [OK]", granted);
		Assert.Contains("ad: appsflyer app id com.example.mirror", granted);
		var title = granted.After("permission prompt: android.permission.CAMERA").After("scene: Title");
		Assert.Contains("ad: banner ca-app-pub-3940256099942544/6300978111", title);
		Assert.Matches(@"notification: #0 in 8639[89] s: おばあちゃん鏡: \S+", title);
		Assert.Contains("ad: native ad shown", title);
		Assert.Contains("MirrorButton\nAdviserLetterButton\nPromotionButton\nSettingsButton", title);

		// Run is used instead of Play so the test can deny; the first dialog yes answers the
		// prompt and the second answers the quit dialog.
		var denied = Game.Run(prefs, "dialog yes; deny; dialog yes; show");
		Assert.Contains("dialog: カメラの許可", denied);
		Assert.EndsWith("dialog: カメラが使えません | カメラが許可されなかったのでアプリを終了します。 | [終了]\nquit\n", denied);
	}
}

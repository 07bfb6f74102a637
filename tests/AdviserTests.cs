/*
 * Tests for the adviser and letter screens. Most tests seed a prefs file, run a command script
 * through Game.Play, then check the printed object trees and the prefs stored afterwards. Lists
 * opens the adviser list from the title first. Calls within one test share the prefs file, so each
 * run starts from the state the previous run saved. The last two tests skip the scene: after
 * Host.Reset they build the objects by hand and call the components directly.
 */
using System;
using System.IO;
using System.Linq;
using Envelope;
using UnityEngine;
using Xunit;

public class AdviserTests
{
	/// <summary> Prefs with these advisers and letters stored in these statuses and the last reveal that many days ago. </summary>
	static string Prefs(int revealedDaysAgo, int[] advisers, Status adviserStatus, int[] letters = null, string more = "")
	{
		// Each adviser id becomes an "envelope::adviser::<id>::status" entry holding the Status
		// value as an int, and each letter id becomes a letter entry fixed at 2. For example,
		// advisers {1} with READ and letters {1} give two entries: adviser 1 as READ and letter 1
		// as 2.
		var entries = advisers.Select(id => "\"envelope::adviser::" + id + "::status\": " + (int)adviserStatus)
			.Concat((letters ?? new int[0]).Select(id => "\"envelope::letter::" + id + "::status\": 2"));
		// The unread count matches the statuses: it is the adviser count only when they are seeded
		// as UNLOCKED, and 0 for READ.
		int unread = adviserStatus == Status.UNLOCKED ? advisers.Length : 0;
		// The reveal count is always the number of advisers given. The `more` text is pasted last
		// and must start with its own comma.
		return Game.NewPrefs("{" + string.Join(", ", entries) + ", \"envelope::revealedAdvisers\": " + advisers.Length + ", \"envelope::unreadAdvisers\": " + unread
			+ ", \"envelope::lastRevealedAt\": \"" + Game.Date(-revealedDaysAgo) + "\"" + more + "}");
	}

	/// <summary>
	/// Every script first taps AdviserLetterButton and waits, so the test's own commands act on the
	/// adviser list. The options, such as "--development", are passed on to Game.Play.
	/// </summary>
	static string Lists(string prefs, string commands, params string[] options) { return Game.Play(prefs, "tap AdviserLetterButton; wait 1; " + commands, options); }

	[Fact]
	public void OneAdviserAndAnAffordableLetterAreRevealedOncePerDay()
	{
		var prefs = Game.NewPrefs();
		Assert.Contains("Text \"窓ふきは曇りの日に\"", Lists(prefs, "show"));
		var first = Game.Read(prefs);
		// On fresh prefs the first opening gives five 1s: adviser 1 in the status the unread count
		// tracks, one revealed, one unread, letter 1 in that same status, and one unread letter.
		Assert.Equal("1 1 1 1 1", string.Join(" ", new[] { "adviser::1::status", "revealedAdvisers", "unreadAdvisers", "letter::1::status", "unreadLetters" }.Select(k => first["envelope::" + k])));

		// A second opening on the same day reveals nothing more, so the count stays at 1.
		Lists(prefs, "show");
		Assert.Equal(1, (int)Game.Read(prefs)["envelope::revealedAdvisers"]);

		// Every stored occurrence of today's date prefix (the first ten characters of Game.Date)
		// is rewritten to yesterday's. The game then sees the last reveal as a day old and reveals
		// adviser 2 on the next opening.
		File.WriteAllText(prefs, File.ReadAllText(prefs).Replace(Game.Date(0).Substring(0, 10), Game.Date(-1).Substring(0, 10)));
		Assert.Contains("Text \"電気代は待機電力から\"", Lists(prefs, "show"));
		Assert.Equal(2, (int)Game.Read(prefs)["envelope::revealedAdvisers"]);
		Assert.Equal(1, (int)Game.Read(prefs)["envelope::adviser::2::status"]);
	}

	[Fact]
	public void ALetterUnlocksOnceItsPriceInAdvisersIsRevealed()
	{
		// Adviser 1 and letter 1 are read and the last reveal was a day ago. This opening brings
		// the reveal count to 2, which is still too few for letter 2.
		var prefs = Prefs(1, new[] { 1 }, Status.READ, new[] { 1 });
		Lists(prefs, "show");
		Assert.False(Game.Read(prefs).ContainsKey("envelope::letter::2::status"));

		// A day later a third reveal is made, and letter 2 unlocks with status 1.
		File.WriteAllText(prefs, File.ReadAllText(prefs).Replace(Game.Date(0).Substring(0, 10), Game.Date(-1).Substring(0, 10)));
		Lists(prefs, "show");
		Assert.Equal(1, (int)Game.Read(prefs)["envelope::letter::2::status"]);
	}

	[Fact]
	public void LettersStillUnlockAfterTheLastAdviser()
	{
		// All twelve advisers are read and the last reveal was yesterday. Nothing is left to
		// reveal, so the all-revealed flag is set and the count stays 12, yet letter 1 still
		// unlocks.
		var prefs = Prefs(1, Enumerable.Range(1, 12).ToArray(), Status.READ);
		Lists(prefs, "show");
		var after = Game.Read(prefs);
		Assert.Equal(1, (int)after["envelope::isAllAdvisersAreRevealed"]);
		Assert.Equal(12, (int)after["envelope::revealedAdvisers"]);
		Assert.Equal(1, (int)after["envelope::letter::1::status"]);
	}

	[Fact]
	public void ListShowsTheRowsNearTheViewWithBadgesAndSearchScrollsToAGroup()
	{
		var advisers = new[] { 1, 2, 3, 4, 5, 7, 8, 9, 10, 11 };
		// The extra entries repeat the keys for adviser 2's status and the unread count. The
		// assertions expect adviser 2 unread, shown by one badge under SAVING and by the tab
		// badge.
		var prefs = Prefs(0, advisers, Status.READ, null, ", \"envelope::adviser::2::status\": 1, \"envelope::unreadAdvisers\": 1");
		var output = Lists(prefs, "show; tap BEAUTY; wait 1; show");
		Assert.Contains("    CLEANING\n    SAVING\n      Badge\n    BEAUTY\n    COOKING\n    STORAGE\n    EVENTS (disabled)\n  AdviserTabBadge\n", output);
		var rows = output.After("AdviserScrollView").Before("AdviserTab");
		// Only 7 rows are built for the ten advisers, which shows that rows exist just near the
		// visible part of the list.
		Assert.Equal(7, rows.Split("AdviserItem(Clone)").Length - 1);
		Assert.StartsWith("\n    Content\n      AdviserItem(Clone)\n        Icon sprite icon_CLEANING\n        Text \"重曹で油汚れ\"\n      AdviserItem(Clone)\n        Icon sprite icon_CLEANING\n        Text \"窓ふきは曇りの日に\"", rows);
		// The second printed list follows the tap on BEAUTY. By then the first cleaning row is out
		// of range and a storage row is built instead.
		var scrolled = output.After("AdviserScrollView").After("AdviserScrollView");
		Assert.DoesNotContain("重曹で油汚れ", scrolled);
		Assert.Contains("立てて収納", scrolled);
	}

	[Fact]
	public void DetailShowsTheAdviserAndMarksItReadOnce()
	{
		var prefs = Game.NewPrefs();
		var output = Lists(prefs, "tap AdviserItem(Clone); show; back; tap AdviserItem(Clone) 1; tap AdviserDetailCloseButton; show; back");
		Assert.Contains("  AdviserDetail\n    Icon sprite icon_CLEANING\n    TitleText \"窓ふきは曇りの日に\"\n    DetailScrollView\n      DetailText \"晴れた日は", output);
		// This takes the output after the second detail print and its following SoundManager line.
		// That covers the state after the close button, then the return to Title.
		var closed = output.After("AdviserDetail").After("AdviserDetail").After("SoundManager");
		Assert.DoesNotContain("AdviserDetail", closed);
		Assert.DoesNotContain("Badge", closed);
		Assert.EndsWith("scene: Title", closed.Before("\nnotification:"));
		// Reading adviser 1 once drops the unread count to 0 and moves its status from 1 to 2. The
		// second opening leaves both values as they are.
		Assert.Equal(0, (int)Game.Read(prefs)["envelope::unreadAdvisers"]);
		Assert.Equal(2, (int)Game.Read(prefs)["envelope::adviser::1::status"]);
	}

	[Fact]
	public void LettersOpenTheirImageAndAreReadOnce()
	{
		var prefs = Game.NewPrefs();
		var output = Lists(prefs, "tap LetterTab; show; tap LetterItem(Clone); show; back; tap LetterItem(Clone); tap LetterDetailCloseButton; show; tap AdviserTab; show; tap TitleBackButton");
		Assert.Contains("LetterList\n  LetterTabBadge\n  LetterScrollView\n    Content\n      LetterItem(Clone)\n        Badge\n        Icon sprite letter_icon_1\n        Text \"はじめての手紙\"", output);
		Assert.Contains("  LetterDetail\n    ScrollView\n      Content\n        LetterImage sprite tegami01\n", output);
		Assert.Contains("LetterList\n  LetterScrollView\n    Content\n      LetterItem(Clone)\n        Icon", output);
		// This keeps the text up to the last return to Title. The tree printed just before it must
		// again begin with the adviser list after leaving the letter tab.
		var last = output.Substring(0, output.LastIndexOf("scene: Title"));
		Assert.StartsWith("SoundManager\nAdviserLetterManager\nAdviserList", last.Substring(last.LastIndexOf("SoundManager")));
		Assert.Contains("scene: Title", output);
		Assert.Equal(0, (int)Game.Read(prefs)["envelope::unreadLetters"]);
	}

	[Fact]
	public void RewardedVideoUnsealsTheNextAdviserOnceADay()
	{
		var prefs = Prefs(0, new[] { 1 }, Status.READ);
		// After waiting, BabaFace appears. Tapping No only closes the dialog. Tapping Yes plays
		// the video, unseals adviser 2 and opens its detail.
		var output = Lists(prefs, "wait 3; show; tap BabaFace; tap RewardNoButton; tap BabaFace; show; tap RewardYesButton; show; tap AdviserDetailCloseButton; show");
		Assert.Contains("TitleBackButton\nBabaFace\n", output.Before("RewardDialog"));
		Assert.Contains("RewardDialog\n  RewardYesButton\n  RewardNoButton\nBabaFace", output);
		Assert.Contains("TitleText \"電気代は待機電力から\"", output);
		Assert.Contains("ad: rewarded video playing\nad: rewarded video watched to its end", output);
		Assert.DoesNotContain("BabaFace", output.After("watched to its end"));
		Assert.True(Game.Read(prefs).ContainsKey("adviserads::lastrewardedat"));
		// Once the reward is stored, a later run on the same day no longer shows BabaFace.
		Assert.DoesNotContain("BabaFace", Lists(prefs, "wait 4; show"));

		// Eleven advisers are read and the last reveal was yesterday, so opening reveals adviser
		// 12. The prefs are then edited to mark it read, leaving no sealed adviser to offer.
		var last = Prefs(1, Enumerable.Range(1, 11).ToArray(), Status.READ);
		Lists(last, "show");
		var read = Game.Read(last);
		read["envelope::adviser::12::status"] = (int)Status.READ;
		read["envelope::unreadAdvisers"] = 0;
		File.WriteAllText(last, read.ToString());
		Assert.DoesNotContain("BabaFace", Lists(last, "wait 4; show"));
	}

	[Fact]
	public void DebugCanvasReleasesReadsAndPurgesOnlyInADevelopmentBuild()
	{
		var prefs = Game.NewPrefs();
		// Only with "--development" does the debug canvas exist. Its release button reveals
		// adviser 2 at once, without waiting a day.
		var output = Lists(prefs, "tap ReleaseAdviserButton; show", "--development");
		Assert.Contains("Text \"電気代は待機電力から\"", output);
		Assert.Equal(2, (int)Game.Read(prefs)["envelope::revealedAdvisers"]);
		output = Lists(prefs, "tap ReleaseAllButton; tap ReadAllButton; show", "--development");
		Assert.Equal(1, (int)Game.Read(prefs)["envelope::isAllAdvisersAreRevealed"]);
		// After release-all and read-all, no badge remains in the trees printed after the "nend
		// Start" line and the next SoundManager.
		Assert.DoesNotContain("Badge", output.After("nend Start").After("SoundManager"));
		Assert.Contains("scene: title", Lists(prefs, "tap PurgeButton", "--development"));
		// Purging leaves "notificate_date" as the only stored key.
		Assert.Equal(new[] { "notificate_date" }, Game.Read(prefs).Properties().Select(p => p.Name));
		// Without "--development" no DebugCanvas is built.
		Assert.DoesNotContain("DebugCanvas", Lists(Game.NewPrefs(), "show"));
	}

	[Fact]
	public void FirstAppearAndUnreadTablesFollowTheSortedGroups()
	{
		// Host.Reset opens prefs with no file, so nothing this test stores touches disk.
		Host.Reset();
		// Each tuple gives an id, a group and a status. The adviser is built from JSON with only
		// id and group, then given its status.
		var advisers = new[] { (1, 1, Status.READ), (2, 2, Status.UNLOCKED), (7, 1, Status.UNLOCKED), (3, 3, Status.READ) }.Select(a => {
			var adviser = JsonUtility.FromJson<Adviser>("{\"id\": " + a.Item1 + ", \"group\": " + a.Item2 + "}");
			adviser.Status = a.Item3;
			return adviser;
		}).ToArray();
		var view = new GameObject("AdviserScrollView", typeof(RectTransform), typeof(UnityEngine.UI.ScrollRect));
		view.GetComponent<UnityEngine.UI.ScrollRect>().content = (RectTransform)new GameObject("Content", typeof(RectTransform)).transform;
		var list = view.AddComponent<AdviserScrollView>();
		var prefab = new GameObject("Item", typeof(RectTransform));
		((RectTransform)prefab.transform).sizeDelta = new Vector2(600, 100);
		Scenes.Set(list, "_itemPrefab", prefab);
		list.Load((a, id) => { }, advisers);
		// Sorted by group, advisers 1 and 7 (group 1) take rows 0 and 1, adviser 2 takes row 2 and
		// adviser 3 takes row 3. That gives CLEANING=0, SAVING=2 and BEAUTY=3.
		Assert.Equal("CLEANING=0 SAVING=2 BEAUTY=3", string.Join(" ", list.GetFirstAppearTable().Select(kv => kv.Key + "=" + kv.Value)));
		// Only the unlocked advisers count as unread: adviser 7 in CLEANING and adviser 2 in
		// SAVING.
		Assert.Equal("CLEANING=1 SAVING=1", string.Join(" ", list.GetUnreadTable().Select(kv => kv.Key + "=" + kv.Value)));
	}

	[Fact]
	public void RewardEventsPlayAWaitingVideoSaveTheDayMuteTheMusicAndReportFailures()
	{
		Host.Reset();
		var sound = new GameObject("SoundManager").AddComponent<SoundManager>();
		var listener = new GameObject("AdviserLetterManager");
		var blocking = new GameObject("BlockingBackground");
		var error = new GameObject("ErrorModal");
		var baba = new GameObject("BabaFace");
		error.SetActive(false);
		var reward = listener.AddComponent<AdviserRewardAdManager>();
		Scenes.Set(reward, "_BlockingBackground", blocking);
		Scenes.Set(reward, "errorModal", error);
		Scenes.Set(listener.AddComponent<AdviserBabaManager>(), "babaContainer", baba);
		reward.SoundManager = sound;
		reward.Prepare();
		// Prepare alone stores no reward time.
		Assert.False(GlobalConditions.LastRewardedAt > DateTime.MinValue);

		// This first Show records the reward time at once, leaves BabaFace and the blocking
		// background hidden, and keeps the music at full volume.
		reward.Show();
		Assert.True(GlobalConditions.LastRewardedAt > DateTime.Now.AddMinutes(-1));
		Assert.False(baba.activeSelf || blocking.activeSelf);
		Assert.Equal(1, sound.GetComponent<AudioSource>().volume);

		// Clearing the reward time lets Show run again. This time the background blocks until the
		// LOADEDREWARDED event arrives, which stores the time and unblocks it.
		GlobalConditions.LastRewardedAt = DateTime.MinValue;
		reward.Show();
		Assert.True(blocking.activeSelf);
		listener.SendMessage("onAppLovinEventReceived", "LOADEDREWARDED");
		Assert.True(GlobalConditions.LastRewardedAt > DateTime.MinValue);
		Assert.False(blocking.activeSelf);

		reward.Show();
		// The music is muted while the video plays and set back to 1 when it stops.
		listener.SendMessage("onAppLovinEventReceived", "VIDEOBEGAN");
		Assert.Equal(0, sound.GetComponent<AudioSource>().volume);
		listener.SendMessage("onAppLovinEventReceived", "VIDEOSTOPPED");
		Assert.Equal(1, sound.GetComponent<AudioSource>().volume);

		reward.Show();
		// A load failure removes the blocking background and shows the error modal.
		listener.SendMessage("onAppLovinEventReceived", "LOADREWARDEDFAILED");
		Assert.False(blocking.activeSelf);
		Assert.True(error.activeSelf);
	}
}

/*
 * Static accessors over PlayerPrefs for audio, ad and push settings, envelope progress counters
 * and the last reward time. Every read and write goes straight to PlayerPrefs, with no cached
 * copy. EnvelopeManager updates the counters and flags as envelopes unseal. RewardPermitted
 * combines these values with the settings to decide whether a reward may be offered.
 */
using UnityEngine;
using System;
using System.Globalization;

public class GlobalConditions
{
	private const string KEY_BGM = "settings::bgmEnabled";
	private const string KEY_SE = "settings::seEnabled";
	private const string KEY_REWARDAD = "settings::rewardAdEnabled";
	private const string KEY_PUSH = "settings::pushEnabled";

	private const string KEY_ISALLADVISERSREVEALED = "envelope::isAllAdvisersAreRevealed";
	private const string KEY_ISALLLETTERSREVEALED = "envelope::isAllLettersAreRevealed";
	private const string KEY_UNREADADVISERS = "envelope::unreadAdvisers";
	private const string KEY_UNREADLETTERS = "envelope::unreadLetters";
	private const string KEY_REVEALEDADVISERS = "envelope::revealedAdvisers";

	private static bool BoolGetter ( string key, bool fallback )
	{
		// Bools are stored as the ints 1 and 0. A missing key reads as the fallback, and any
		// nonzero stored value reads as true.
		return Convert.ToBoolean (PlayerPrefs.GetInt (key, Convert.ToInt32 (fallback)));
	}

	private static void BoolSetter ( string key, bool val )
	{
		PlayerPrefs.SetInt (key, Convert.ToInt32 (val));
	}

	public static int UnreadAdvisers
	{
		get { return PlayerPrefs.GetInt (KEY_UNREADADVISERS, 0); }
		set { PlayerPrefs.SetInt (KEY_UNREADADVISERS, value);}
	}

	public static int UnreadLetters
	{
		get { return PlayerPrefs.GetInt (KEY_UNREADLETTERS, 0); }
		set { PlayerPrefs.SetInt (KEY_UNREADLETTERS, value);}
	}

	public static int RevealedAdvisers
	{
		get { return PlayerPrefs.GetInt (KEY_REVEALEDADVISERS, 0); }
		set { PlayerPrefs.SetInt (KEY_REVEALEDADVISERS, value);}
	}

	public static bool IsAllAdvisersAreRevealed
	{
		get { return BoolGetter (KEY_ISALLADVISERSREVEALED, false); }
		set { BoolSetter (KEY_ISALLADVISERSREVEALED, value); }
	}

	public static bool IsAllLettersAreRevealed
	{
		get { return BoolGetter (KEY_ISALLLETTERSREVEALED, false); }
		set { BoolSetter (KEY_ISALLLETTERSREVEALED, value); }
	}

	public static readonly DateTimeFormatInfo dateFormat = DateTimeFormatInfo.InvariantInfo;
	public const string KEY_LASTREWARDEDAT = "adviserads::lastrewardedat";
	public static DateTime LastRewardedAt
	{
		get
		{
			if ( PlayerPrefs.HasKey( KEY_LASTREWARDEDAT ) )
			{
				var str = PlayerPrefs.GetString( KEY_LASTREWARDEDAT );
				// The time is read and written with the invariant culture, so the stored text
				// parses the same under any device locale. With no key, MinValue lets the first
				// reward through.
				return DateTime.Parse( str, dateFormat );
			}
			return DateTime.MinValue;
		}
		set
		{
			var str = value.ToString( dateFormat );
			PlayerPrefs.SetString( KEY_LASTREWARDEDAT, str );
		}
	}

	public static bool BgmEnabled {
		get { return BoolGetter( KEY_BGM, false );}
		set { BoolSetter(KEY_BGM, value); }
	}

	public static bool SeEnabled {
		get { return BoolGetter( KEY_SE, false ); }
		set { BoolSetter(KEY_SE, value); }
	}

	public static bool RewardEnabled {
		get { return BoolGetter( KEY_REWARDAD, true ); }
		set { BoolSetter(KEY_REWARDAD, value); }
	}

	public static bool PushEnabled {
		get { return BoolGetter( KEY_PUSH, true ); }
		set { BoolSetter(KEY_PUSH, value); }
	}

	public static bool RewardPermitted{
		get {
			if(!RewardEnabled) return false;
			if (IsAllAdvisersAreRevealed) return false;
			if (UnreadAdvisers > 0) return false;
			// Debug builds skip only the daily wait; the three checks above still apply.
			if (Debug.isDebugBuild) return true;

			var now = DateTime.Now;
			// Counts calendar days like the reveal loop: a reward at 22:00 on day 5 blocks the
			// next one until 00:00 on day 6.
			if (now.Date < LastRewardedAt.Date.AddDays (1)) return false;

			return true;
		}
	}
}

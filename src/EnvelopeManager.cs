/*
 * Loads adviser and letter envelopes from a JSON resource into static sorted sequences that every
 * instance shares, and attaches their icons. Start restores the last reveal time and starts a
 * coroutine that checks each second whether a new calendar day has begun. On a new day, Unseal
 * unlocks the next locked adviser and, if affordable, the next locked letter, updates
 * GlobalConditions and notifies IEnvelopeHandler components on this GameObject. The query methods
 * return only envelopes whose status is not LOCKED.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Mirror.Handlers;
using System;
using UnityEngine.EventSystems;
using System.Linq;

[Serializable]
internal class Envelopes
{
	public List<Envelope.Adviser> advisers;
	public List<Envelope.Letter> letters;
}

public class EnvelopeManager : MonoBehaviour
{
	[SerializeField] private Sprite[] _adviserIcons;
	[SerializeField] private Sprite[] _letterIcons;

	private const string ADVISER_FILE = "advisers";
	private const string KEY_LASTREVEALEDAT = "envelope::lastRevealedAt";

	/// <summary>
	/// Static, so the asset loads once per run. These are deferred OrderBy queries, re-sorted by Id
	/// on each enumeration, but they yield the same envelope objects each time.
	/// </summary>
	private static IOrderedEnumerable<Envelope.Adviser> advisers = null;
	private static IOrderedEnumerable<Envelope.Letter> letters = null;

	private DateTime lastRevealedAt = DateTime.MinValue;

	private void Awake ()
	{
		if (advisers == null || letters == null) {
			LoadEnvelopesFromAsset (ADVISER_FILE);
		}
	}

	private void Start ()
	{
		if (PlayerPrefs.HasKey (KEY_LASTREVEALEDAT)) {
			var last = PlayerPrefs.GetString (KEY_LASTREVEALEDAT);
			lastRevealedAt = DateTime.Parse (last, GlobalConditions.dateFormat);
		}
		StartCoroutine (RevealEnvelopeLoop ());
	}

	private IEnumerator RevealEnvelopeLoop ()
	{
		while (true) {
			var now = System.DateTime.Now;

			// Compares calendar days, not 24-hour spans: a reveal at 23:59 on day 1 allows the
			// next one at 00:00 on day 2. With no saved time, MinValue makes the first check pass.
			if( now.Date >= lastRevealedAt.Date.AddDays( 1 ) ){
				Unseal();
			}
			yield return new WaitForSeconds( 1 );
		}
	}

	public IEnumerable<Envelope.Adviser> GetAdvisers()
	{
		return advisers.Where( e => e.Status != Envelope.Status.LOCKED );
	}

	public IEnumerable<Envelope.Letter> GetLetters()
	{
		return letters.Where( e => e.Status != Envelope.Status.LOCKED );
	}

	public int Unseal()
	{
		int unsealedId = -1;

		if (!GlobalConditions.IsAllAdvisersAreRevealed) {
			try {
				unsealedId = UnsealAdviser ();

				ExecuteEvents.Execute<IEnvelopeHandler> (gameObject, null,
					delegate (IEnvelopeHandler target, BaseEventData info) {
						target.OnUnsealed ();
					});

				lastRevealedAt = System.DateTime.Now;
				PlayerPrefs.SetString (KEY_LASTREVEALEDAT, lastRevealedAt.ToString (GlobalConditions.dateFormat));
			} catch (System.InvalidOperationException) {
				GlobalConditions.IsAllAdvisersAreRevealed = true;
			}
		}

		if (!GlobalConditions.IsAllLettersAreRevealed) {
			try {
				UnsealLetter ();
			} catch (System.InvalidOperationException) {
				// Thrown when no locked letter is affordable. The flag is set only if no letters
				// are locked at all, so letters that cost too much are tried again later.
				GlobalConditions.IsAllLettersAreRevealed = !letters.Any( e => e.Status == Envelope.Status.LOCKED );
			}
		}

		return unsealedId;
	}

	private int UnsealAdviser()
	{
		var target = advisers.Where(a => a.Status == Envelope.Status.LOCKED).First();
		target.Status = Envelope.Status.UNLOCKED;
		GlobalConditions.RevealedAdvisers += 1;
		GlobalConditions.UnreadAdvisers += 1;
		// Set with the last reveal, so no reward is offered for an adviser that is not there.
		GlobalConditions.IsAllAdvisersAreRevealed = !advisers.Any( a => a.Status == Envelope.Status.LOCKED );
		return target.Id;
	}

	private int UnsealLetter()
	{
		var revealed = GlobalConditions.RevealedAdvisers;
		// A letter unlocks only if it is still LOCKED and its price is at most the revealed
		// adviser count. For example, price 5 needs 5 advisers.
		var target = letters.Where( a => a.Status == Envelope.Status.LOCKED && a.Price <= revealed).First();
		target.Status = Envelope.Status.UNLOCKED;
		GlobalConditions.UnreadLetters += 1;
		return target.Id;
	}

	private void LoadEnvelopesFromAsset( string assetname )
	{
		var asset = Resources.Load( assetname ) as TextAsset;
		var env = JsonUtility.FromJson<Envelopes> (asset.text);

		advisers = env.advisers.OrderBy( e=>e.Id );
		foreach( var item in advisers ){
			// The group's enum value indexes the icon array, so NONE takes index 0.
			item.Icon = _adviserIcons [(int)item.Group];
		}

		letters = env.letters.OrderBy( e=>e.Id );
		foreach( var item in letters ){
			// Letter ids are treated as 1-based: id 1 uses index 0.
			item.Icon = _letterIcons [item.Id - 1];
		}
	}
}

/*
 * Decides when to show the store review window and keeps the user's answer in PlayerPrefs. Show
 * opens it only while not blocked and once at least 6 more advisers have been revealed since the
 * last "later"; "yes" opens the store page and, like "never", blocks it for good.
 */
using System;
using UnityEngine;

public class ReviewManager : MonoBehaviour {

	/// <summary>
	/// Starting at -3 means the first prompt comes at 3 revealed advisers, since 3 - (-3) = 6 meets
	/// the threshold; after "later" at 3, the next needs 9.
	/// </summary>
	private const int INITIAL_ADVISER_COUNT = -3;
	private const int ADVISER_THRESHOLD = 6;
	private const string KEY_LASTSHOWNADVISERCOUNT = "review::lastshown";
	private const string KEY_ISREVIEWWINDOWBLOCKED = "review::blocked";

	public GameObject _reviewWindow;

	private SoundManager soundManager;

	public bool IsReviewWindowShown {
		get { return _reviewWindow.activeSelf; }
	}

	private bool IsBlocked {
		get {
			return Convert.ToBoolean(PlayerPrefs.GetInt(KEY_ISREVIEWWINDOWBLOCKED, Convert.ToInt32(false)));
		}
		set {
			PlayerPrefs.SetInt(KEY_ISREVIEWWINDOWBLOCKED, Convert.ToInt32(value));
		}
	}

	private int LastShownAdviserCount {
		get {
			return PlayerPrefs.GetInt(KEY_LASTSHOWNADVISERCOUNT, INITIAL_ADVISER_COUNT);
		}
		set {
			PlayerPrefs.SetInt(KEY_LASTSHOWNADVISERCOUNT, value);
		}
	}

	private void Start() {
		soundManager = (SoundManager)FindObjectOfType(typeof(SoundManager));
	}

	public void Show() {
		if (IsBlocked || GlobalConditions.RevealedAdvisers - LastShownAdviserCount < ADVISER_THRESHOLD) {
			return;
		}
		_reviewWindow.SetActive(true);
	}

	public void CloseModal() {
		soundManager.PlaySE(SoundManager.SE.BUTTON_OK);
		_reviewWindow.SetActive(false);
	}

	public void OnClickYes() {
		Application.OpenURL(GameDef.Instance.STORE_URL);
		IsBlocked = true;
		CloseModal();
	}

	public void OnClickLater() {
		LastShownAdviserCount = GlobalConditions.RevealedAdvisers;
		CloseModal();
	}

	public void OnClickNever() {
		IsBlocked = true;
		CloseModal();
	}

}

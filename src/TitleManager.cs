/*
 * Runs the title screen: on entry it shows the unread notice, offers the review prompt and starts
 * the main BGM, and it routes buttons to scene loads or the store. Escape closes the review window
 * first, then the settings dialog, and only otherwise asks to quit through the QuitDialog on the
 * same GameObject.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleManager : MonoBehaviour {

	public GameObject _settingsDialog;

	[SerializeField] private GameObject adviserLetterNoticeIcon;

	private SoundManager soundManager;
	private ReviewManager reviewManager;

	private void Start() {
		// The notice icon is only switched on here; with no unread letters or advisers it keeps
		// whatever state the scene gave it.
		if (GlobalConditions.UnreadLetters + GlobalConditions.UnreadAdvisers > 0) {
			adviserLetterNoticeIcon.SetActive(true);
		}

		reviewManager = (ReviewManager)FindObjectOfType(typeof(ReviewManager));
		reviewManager.Show();

		soundManager = (SoundManager)FindObjectOfType(typeof(SoundManager));
		soundManager.SetBGM(SoundManager.BGM.MAIN);
	}

	private void Update() {
		if (Input.GetKeyUp(KeyCode.Escape)) {
			if (reviewManager.IsReviewWindowShown) {
				reviewManager.CloseModal();
			} else if (_settingsDialog.activeSelf) {
				_settingsDialog.SetActive(false);
			} else {
				gameObject.GetComponent<QuitDialog>().Show();
			}
		}
	}

	public void OnClickMirror() {
		soundManager.PlaySE(SoundManager.SE.BUTTON_OK);
		SceneManager.LoadScene("Main");
	}

	public void OnClickAdviserLetter() {
		soundManager.PlaySE(SoundManager.SE.BUTTON_OK);
		SceneManager.LoadScene("AdviserLetter");
	}

	public void OnClickPromotion() {
		soundManager.PlaySE(SoundManager.SE.BUTTON_OK);
		Application.OpenURL(GameDef.Instance.ANOTHER_STORE_URL);
	}

	public void OnClickSettings() {
		soundManager.PlaySE(SoundManager.SE.BUTTON_OK);
		Debug.Log("設定画面がアクティブになりました");
		_settingsDialog.SetActive(true);
	}

	public void OnCameraPermissionGranted() {
		SceneManager.LoadScene("Main");
	}

}

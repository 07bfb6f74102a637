/*
 * Runs the mirror scene's UI: buttons and the slider forward to WebCamController, sound cues go to
 * SoundManager, and each scene change here calls the controller's exit before LoadScene. Start
 * sizes the ad banner backdrop and hands its height to the camera as a bottom offset, shows the
 * tutorial on first launch and mutes BGM, which OnClickBack unmutes. MainBabaManager is set up in
 * UNREAD mode or, failing that, ADVERT mode, both on start and on each resume, and OnUnsealed
 * switches it to UNREAD.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Mirror.Handlers;

public class MainManager : MonoBehaviour, IEnvelopeHandler {

	public WebCamController _webcamController;
	public Slider _scaleSlider;
	public GameObject _tutorialCanvasObj;
	public GameObject _uiCanvasObj;
	public GameObject _rewardDialogObj;

	[SerializeField] private RectTransform adBannerBackground;
	[SerializeField] private ToggleButton toggleNormal;
	[SerializeField] private ToggleButton toggleReversed;
	[SerializeField] private MainBabaManager babaManager;

	/// <summary>
	/// Height in reference UI units that the banner is scaled to; a 100 px banner on a 2272 px tall
	/// screen becomes 100 / 2272 * 1136 = 50 units.
	/// </summary>
	private const int REFERENCE_HEIGHT = 1136;
	private const string TUTORIAL_KEY = "isTutorialFinished";

	private bool _isCameraReverse;
	private SoundManager soundManager;

	private void Start() {
		InitializeBabaManager();
		StretchAdBackground();

		// Only the key's presence is tested here, not its stored value, so the tutorial opens by
		// itself once, on the first run that finds no key.
		if (!PlayerPrefs.HasKey(TUTORIAL_KEY)) {
			PlayerPrefs.SetString(TUTORIAL_KEY, "true");
			SetTutorialVisibility(true);
		}

		soundManager = (SoundManager)FindObjectOfType(typeof(SoundManager));
		soundManager.MuteBGM();
	}

	private void StretchAdBackground() {
		int height = AdmobAdapter.GetHeight();
		Vector2 size = adBannerBackground.sizeDelta;
		size.y = (float)height / Screen.height * REFERENCE_HEIGHT;
		adBannerBackground.sizeDelta = size;

		RectOffset offset = _webcamController.webcamOffset;
		// The camera's bottom offset is rounded up, so a fractional banner height such as 49.3
		// still reserves 50 units.
		offset.bottom = Mathf.CeilToInt(size.y);
		_webcamController.webcamOffset = offset;

		Vector2 pos = adBannerBackground.anchoredPosition;
		// Half the banner height, 25 units in the example above.
		pos.y = (float)height / Screen.height * REFERENCE_HEIGHT / 2f;
		adBannerBackground.anchoredPosition = pos;
	}

	private void OnApplicationPause(bool pauseStatus) {
		if (!pauseStatus) {
			InitializeBabaManager();
		}
	}

	private void Update() {
		// Escape closes the topmost layer first: the reward dialog, then the tutorial, and only
		// when neither is open does it leave for the title.
		if (Input.GetKeyUp(KeyCode.Escape)) {
			if (_rewardDialogObj.activeSelf) {
				DismissRewardDialog();
			} else if (_tutorialCanvasObj.activeSelf) {
				SetTutorialVisibility(false);
			} else {
				OnClickBack();
			}
		}
	}

	//タイトルに戻る
	public void OnClickBack() {
		_webcamController.exit();
		soundManager.UnmuteBGM();
		soundManager.PlaySE(SoundManager.SE.BUTTON_CANSEL);
		SceneManager.LoadScene("Title");
	}

	//ズームを調整
	public void OnValueChangedScaleSlider() {
		_webcamController.zoom(_scaleSlider.value);
	}

	//明るさ調整
	public void OnClickedBrighter() {
		_webcamController.brighten();
		soundManager.PlaySE(SoundManager.SE.BUTTON_OK);
	}

	//暗さ調整
	public void OnClickedDarker() {
		_webcamController.darken();
		soundManager.PlaySE(SoundManager.SE.BUTTON_OK);
	}

	//反射方向変更
	public void OnClickCameraReverse() {
		// The local flag and the controller's flip flag both start false and flip together, so the
		// two toggles show the controller's state.
		_isCameraReverse = !_isCameraReverse;
		_webcamController.reverse();

		toggleNormal.isOn = !_isCameraReverse;
		toggleReversed.isOn = _isCameraReverse;
	}

	//遊び方表示
	public void OnClickTutorialShow() {
		SetTutorialVisibility(true);
		soundManager.PlaySE(SoundManager.SE.BUTTON_OK);
	}

	//遊び方非表示
	public void OnClickTutorialDismiss() {
		SetTutorialVisibility(false);
		soundManager.PlaySE(SoundManager.SE.BUTTON_OK);
	}

	//広告から開く
	public void OnClickRewardYes() {
		_webcamController.exit();
		// The flag is set before the scene load so it is already in GlobalObject when the letter
		// scene starts.
		GlobalObject.Instance.Set(AdviserLetterManager.KEY_UNSEAL_BY_AD, true);
		soundManager.PlaySE(SoundManager.SE.BUTTON_OK);
		SceneManager.LoadScene("AdviserLetter");
	}

	public void DismissRewardDialog() {
		_rewardDialogObj.SetActive(false);
		soundManager.PlaySE(SoundManager.SE.BUTTON_CANSEL);
	}

	//遊び方UIの切り替え
	private void SetTutorialVisibility(bool b) {
		_uiCanvasObj.SetActive(!b);
		_tutorialCanvasObj.SetActive(b);
	}

	private void InitializeBabaManager() {
		// Unread letters take priority; the ad offer is set up only while some advisers are
		// unrevealed and rewards are permitted, and otherwise the manager is not initialized at
		// all.
		if (GlobalConditions.UnreadAdvisers > 0) {
			babaManager.Initialize(MainBabaManager.BabaMode.UNREAD, OnClickBabaUnread);
		} else if (!GlobalConditions.IsAllAdvisersAreRevealed && GlobalConditions.RewardPermitted) {
			babaManager.Initialize(MainBabaManager.BabaMode.ADVERT, OnClickBabaAdvert);
		}
	}

	//その日の豆知識開封時
	public void OnUnsealed() {
		babaManager.Initialize(MainBabaManager.BabaMode.UNREAD, OnClickBabaUnread);
	}

	//広告からその日の豆知識を開く
	private void OnClickBabaAdvert() {
		_rewardDialogObj.SetActive(true);
		soundManager.PlaySE(SoundManager.SE.BUTTON_OK);
	}

	//その日の豆知識者開封
	private void OnClickBabaUnread() {
		_webcamController.exit();
		soundManager.PlaySE(SoundManager.SE.BUTTON_OK);
		SceneManager.LoadScene("AdviserLetter");
	}

}

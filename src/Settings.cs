/*
 * Mirrors the stored BGM, SE, push and reward settings in four toggles and writes each change back
 * to GlobalConditions. Turning push on or off also reserves or cancels the notification through
 * NotificationManager, which is looked up on each click.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour {

	[SerializeField] private Toggle bgmButton;
	[SerializeField] private Toggle seButton;
	[SerializeField] private Toggle pushButton;
	[SerializeField] private Toggle rewardButton;

	private SoundManager soundManager;

	private void Start() {
		soundManager = (SoundManager)FindObjectOfType(typeof(SoundManager));
		InitializeButtons();
	}

	private void InitializeButtons() {
		bool se = GlobalConditions.SeEnabled;
		// SE is switched off while the toggles are set, because assigning isOn raises
		// onValueChanged when the value changes, and any handler bound there that plays SE stays
		// silent; the saved value is put back afterwards.
		GlobalConditions.SeEnabled = false;

		bgmButton.isOn = GlobalConditions.BgmEnabled;
		seButton.isOn = se;
		pushButton.isOn = GlobalConditions.PushEnabled;
		rewardButton.isOn = GlobalConditions.RewardEnabled;

		GlobalConditions.SeEnabled = se;
	}

	public void OnClickBGM() {
		GlobalConditions.BgmEnabled = bgmButton.isOn;
		soundManager.PlaySE(SoundManager.SE.BUTTON_OK);
	}

	public void OnClickSE() {
		GlobalConditions.SeEnabled = seButton.isOn;
		soundManager.PlaySE(SoundManager.SE.BUTTON_OK);
	}

	public void OnClickPush() {
		GlobalConditions.PushEnabled = pushButton.isOn;
		NotificationManager nm = (NotificationManager)FindObjectOfType(typeof(NotificationManager));
		if (GlobalConditions.PushEnabled) {
			nm.ReserveNotification();
		} else {
			nm.CancelNotification();
		}
		soundManager.PlaySE(SoundManager.SE.BUTTON_OK);
	}

	public void OnClickReward() {
		GlobalConditions.RewardEnabled = rewardButton.isOn;
		soundManager.PlaySE(SoundManager.SE.BUTTON_OK);
	}

	public void OnClickClose() {
		soundManager.PlaySE(SoundManager.SE.BUTTON_CANSEL);
		gameObject.SetActive(false);
	}

}

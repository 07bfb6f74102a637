/*
 * Makes a Toggle act as one choice of a pair: once switched on it stops being clickable and raises
 * onPressed, so the user cannot turn it off directly and only code, as in MainManager, resets it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class ToggleButton : MonoBehaviour {

	[System.Serializable]
	public class ToggleButtonEvent : UnityEvent {}

	public ToggleButtonEvent onPressed = new ToggleButtonEvent();

	private Toggle toggle;

	public bool isOn {
		get { return toggle.isOn; }
		set { toggle.isOn = value; }
	}

	private void Start() {
		toggle = gameObject.GetComponent<Toggle>();
		toggle.onValueChanged.AddListener(SwitchToggle);
		toggle.onValueChanged.AddListener(OnValueEnabled);
	}

	private void OnValueEnabled(bool isOn) {
		if (isOn) { onPressed.Invoke(); }
	}

	private void SwitchToggle(bool isOn) {
		toggle.interactable = !isOn;
		toggle.isOn = isOn;
	}

}

/*
 * Shows a native Android quit confirmation and ends the app when its positive button is pressed.
 * The Java click listener runs on the Android UI thread, so it only sets a flag that Update, on
 * Unity's main thread, turns into Application.Quit.
 */
using UnityEngine;

public class QuitDialog : MonoBehaviour {

	private const string CONFIRM_MESSAGE = "アプリを終了する？";
	private const string YES = "終了する";
	private const string NO = "戻る";

	private bool quit;

	private void Update() {
		if (quit == true) {
			Application.Quit();
		}
	}

	public void Show() {
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		// The dialog is built on the activity's UI thread, as Android views require.
		activity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
			AndroidJavaObject builder = new AndroidJavaObject("android.app.AlertDialog$Builder", activity);
			builder.Call<AndroidJavaObject>("setMessage", CONFIRM_MESSAGE);
			builder.Call<AndroidJavaObject>("setCancelable", true);
			builder.Call<AndroidJavaObject>("setPositiveButton", YES, new PositiveButtonListener(this));
			// A null listener on the negative button just dismisses the dialog; since it is
			// cancelable, Back dismisses it too.
			builder.Call<AndroidJavaObject>("setNegativeButton", NO, null);
			AndroidJavaObject dialog = builder.Call<AndroidJavaObject>("create");
			dialog.Call("show");
		}));
	}

	public void Quit() {
		quit = true;
	}

	private class PositiveButtonListener : AndroidJavaProxy {
		private QuitDialog self;
		public PositiveButtonListener(QuitDialog obj) : base("android.content.DialogInterface$OnClickListener") {
			self = obj;
		}
		public void onClick(AndroidJavaObject obj, int value ) {
			self.Quit();
		}
	}

}

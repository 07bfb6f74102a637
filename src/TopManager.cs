/*
 * Gates the app on camera permission before the title screen. If permission is missing, Start
 * shows an info dialog whose button requests it and sets isPermissionRequesting, which keeps
 * Update from loading Title; each resume then checks again and either clears the flag or shows an
 * error dialog whose button quits. With permission already granted, the first Update loads Title.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TopManager : MonoBehaviour {

	private const string CAMERA = "android.permission.CAMERA";

	private bool isPermissionRequesting;
	private bool shouldQuit;

	private void Start() {
		GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.PRIRIMEX);

		if (!AndroidPermissionCheck.CheckPermission(CAMERA)) {
			isPermissionRequesting = true;
			ShowDialog(GameDef.Instance.MESSAGE_PERMISSION_INFO_TITLE, GameDef.Instance.MESSAGE_PERMISSION_INFO_DETAIL, GameDef.Instance.MESSAGE_PERMISSION_INFO_OK, new PermissionCallback());
		}
	}

	/// <summary>
	/// The quit flag is set from a Java click listener on the Android UI thread, so
	/// Application.Quit is called here on Unity's main thread instead.
	/// </summary>
	private void Update() {
		if (shouldQuit) {
			Application.Quit();
		}

		if (!isPermissionRequesting) {
			SceneManager.LoadScene("Title");
		}
	}

	private void OnApplicationPause(bool pauseStatus) {
		if (!pauseStatus && isPermissionRequesting) {
			// While permission stays denied the flag stays set, so Title never loads and every
			// resume shows the error dialog again.
			if (!AndroidPermissionCheck.CheckPermission(CAMERA)) {
				ShowDialog(GameDef.Instance.MESSAGE_PERMISSION_ERROR_TITLE, GameDef.Instance.MESSAGE_PERMISSION_ERROR_DETAIL, GameDef.Instance.MESSAGE_PERMISSION_ERROR_OK, new QuitCallback(this));
			} else {
				isPermissionRequesting = false;
			}
		}
	}

	public void Quit() {
		shouldQuit = true;
	}

	private void ShowDialog(string title, string message, string label, AndroidJavaProxy callback) {
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
			AndroidJavaObject builder = new AndroidJavaObject("android.app.AlertDialog$Builder", activity);
			// Not cancelable, so the dialog closes only through its single button.
			builder.Call<AndroidJavaObject>("setCancelable", false);
			builder.Call<AndroidJavaObject>("setTitle", title);
			builder.Call<AndroidJavaObject>("setMessage", message);
			builder.Call<AndroidJavaObject>("setPositiveButton", label, callback);
			AndroidJavaObject dialog = builder.Call<AndroidJavaObject>("create");
			dialog.Call("show");
		}));
	}

	private class PermissionCallback : AndroidJavaProxy {
		public PermissionCallback() : base("android.content.DialogInterface$OnClickListener") {}
		public void onClick(AndroidJavaObject obj, int value) {
			AndroidPermissionCheck.RequestPermission(CAMERA);
		}
	}

	private class QuitCallback : AndroidJavaProxy {
		private TopManager self;
		public QuitCallback(TopManager self) : base("android.content.DialogInterface$OnClickListener") {
			this.self = self;
		}
		public void onClick(AndroidJavaObject obj, int value) {
			self.Quit();
		}
	}

}

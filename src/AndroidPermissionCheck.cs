/*
 * Checks and requests a named Android permission by calling two static methods of a Java class
 * through JNI.
 */
using UnityEngine;

public class AndroidPermissionCheck : MonoBehaviour {

	private const string CLASSNAME = "jp.co.pririmex.mirror.permissioncheck.Permission";

	public static bool CheckPermission(string permissionName) {
		bool permitted;
		// The using block releases the JNI class reference after each call.
		using (var permission = new AndroidJavaClass(CLASSNAME)) {
			permitted = permission.CallStatic<bool>("hasPermission", permissionName);
		}
		return permitted;
	}

	public static void RequestPermission(string permissionName) {
		using (var permission = new AndroidJavaClass(CLASSNAME)) {
			permission.CallStatic("requestPermission", permissionName);
		}
	}
}

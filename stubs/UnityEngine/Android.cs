// Stand-in for Unity's Android bridge and the phone behind it (neither is on these machines):
// only the Java classes that the game names, each acting as the phone would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject : IDisposable
	{
		internal readonly string className;
		internal readonly Dictionary<string, object[]> values = new Dictionary<string, object[]>();

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public void Call(string methodName, params object[] args) { Phone.Call(this, methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return (T)Phone.Call(this, methodName, args); }
		public void CallStatic(string methodName, params object[] args) { Phone.Call(this, methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return (T)Phone.Call(this, methodName, args); }
		public T GetStatic<T>(string fieldName) { return (T)(object)new AndroidJavaObject(className + "." + fieldName); }
		public void Dispose() { }

		internal string Value(string name) { return values.TryGetValue(name, out var v) ? v[0]?.ToString() : null; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public class AndroidJavaProxy
	{
		public AndroidJavaProxy(string javaInterface) { }

		/// <summary> A Java call on the proxy reaches the C# method of that name. </summary>
		public virtual AndroidJavaObject Invoke(string methodName, object[] args)
		{
			var method = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
			method.Invoke(this, args);
			return null;
		}
	}

	/// <summary> The phone: its granted permissions, its open dialog and the Java classes the game calls. </summary>
	internal static class Phone
	{
		internal static readonly HashSet<string> granted = new HashSet<string>();
		internal static string pendingPermission;
		internal static AndroidJavaObject dialog;

		internal static object Call(AndroidJavaObject o, string method, object[] args)
		{
			if (method.StartsWith("set"))
			{
				o.values[method.Substring(3)] = args;
				return o;
			}
			switch (o.className + "#" + method)
			{
				case "com.unity3d.player.UnityPlayer.currentActivity#runOnUiThread":
					((AndroidJavaRunnable)args[0])();
					return null;
				case "android.app.AlertDialog$Builder#create":
					var created = new AndroidJavaObject("android.app.AlertDialog");
					foreach (var kv in o.values) created.values[kv.Key] = kv.Value;
					return created;
				case "android.app.AlertDialog#show":
					dialog = o;
					var parts = new[] { o.Value("Title"), o.Value("Message"),
						string.Join(" ", new[] { o.Value("PositiveButton"), o.Value("NegativeButton") }.Where(b => b != null).Select(b => "[" + b + "]")) };
					Console.WriteLine("dialog: " + string.Join(" | ", parts.Where(p => !string.IsNullOrEmpty(p))));
					return null;
				case "jp.co.pririmex.mirror.permissioncheck.Permission#hasPermission":
					return granted.Contains((string)args[0]);
				case "jp.co.pririmex.mirror.permissioncheck.Permission#requestPermission":
					pendingPermission = (string)args[0];
					Console.WriteLine("permission prompt: " + pendingPermission);
					Host.Pause(true);
					return null;
				case "com.google.android.gms.ads.AdSize.BANNER#getHeightInPixels":
					return (int)Math.Round(50 * Screen.dpi / 160f);
				case "jp.co.pririmex.localnotification.LocalNotification#registerNotification":
					Console.WriteLine(string.Format("notification: #{0} in {1} s: {2}: {3}", o.Value("NotificationId"), o.Value("Interval"), o.Value("Title"), o.Value("Message")));
					return null;
				case "jp.co.pririmex.localnotification.LocalNotification#cancelNotification":
					Console.WriteLine("notification: cancelled");
					return null;
			}
			if (o.className.StartsWith("jp.co.pririmex.mirror.postsns.") && method == "sendIntent")
			{
				var image = o.Value("Image");
				Console.WriteLine("share: " + o.className.Split('.').Last() + ": " + o.Value("Message") + " " + o.Value("Url") + (image == null ? "" : " image " + image));
				return null;
			}
			throw new InvalidOperationException("no such Java method on this phone: " + o.className + "." + method);
		}

		/// <summary> Presses a button of the open dialog: its listener's onClick, or only a close. </summary>
		internal static bool Press(bool positive)
		{
			if (dialog == null) return false;
			var pressed = dialog;
			dialog = null;
			if (pressed.values.TryGetValue(positive ? "PositiveButton" : "NegativeButton", out var button) && button[1] is AndroidJavaProxy listener)
				listener.Invoke("onClick", new object[] { pressed, positive ? -1 : -2 });
			return true;
		}

		/// <summary> Records the answer to the permission prompt and resumes the app. </summary>
		internal static bool Answer(bool allow)
		{
			if (pendingPermission == null) return false;
			if (allow) granted.Add(pendingPermission);
			pendingPermission = null;
			Host.Pause(false);
			return true;
		}
	}
}

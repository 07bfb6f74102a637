// Stand-in for the part of Unity that runs the game (Unity is not on these machines): the few hooks
// by which the host program in example/ and the tests start it, run frames and act as the user.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary> Builds the scene of that name; set by the host. </summary>
		public static Action<string> SceneBuilder;

		public static bool QuitRequested { get; internal set; }

		public static void Start(string prefsFile, bool development, int screenWidth, int screenHeight)
		{
			PlayerPrefs.Open(prefsFile);
			Debug.isDebugBuild = development;
			Screen.width = screenWidth;
			Screen.height = screenHeight;
		}

		public static void LoadScene(string name) { Engine.BuildScene(name); }
		/// <summary> Runs one frame; true when a scene was loaded at its end, whose first frame is still to come. </summary>
		public static bool Frame() { return Engine.Frame(); }
		public static void Back() { Input.escapeUp = true; }
		public static bool PressDialog(bool positive) { return Phone.Press(positive); }
		public static bool AnswerPermission(bool allow) { return Phone.Answer(allow); }

		public static void Pause(bool paused)
		{
			foreach (var m in Engine.ActiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
				Engine.Call(m, "OnApplicationPause", paused);
		}

		public static IEnumerable<GameObject> Roots { get { return Engine.roots.ToList(); } }
		public static IEnumerable<GameObject> Children(GameObject g) { return g.transform.children.Select(c => c.gameObject).ToList(); }

		/// <summary> Destroys every object and forgets prefs, frames and the phone's answers, for a test's own run. </summary>
		public static void Reset()
		{
			Engine.Reset();
			Engine.kept.Clear();
			PlayerPrefs.Open(null);
			Phone.granted.Clear();
			Phone.dialog = null;
			QuitRequested = false;
		}
	}
}

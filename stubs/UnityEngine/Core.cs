// Stand-in for the Unity engine's object model (Unity is not on these machines): objects and
// components, the transform hierarchy, the life cycle called by name, coroutines, Destroy at the
// end of the frame, Instantiate and SendMessage. The host drives it through Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; } = "";
		internal bool destroyed;

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b) { return (Alive(a) || Alive(b)) ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		internal Object Copy() { return (Object)MemberwiseClone(); }

		public static void Destroy(Object o) { Engine.destroyQueue.Add(o); }

		public static void DontDestroyOnLoad(Object o)
		{
			var g = o as GameObject ?? ((Component)o).gameObject;
			while (g.transform.parent != null) g = g.transform.parent.gameObject;
			Engine.kept.Add(g);
		}

		public static Object FindObjectOfType(Type type)
		{
			return Engine.ActiveObjects().SelectMany(g => g.components).FirstOrDefault(c => type.IsInstanceOfType(c));
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			var map = new Dictionary<Object, Object>();
			var copy = Engine.CloneTree((GameObject)(Object)original, null, map);
			foreach (var c in map.Values.OfType<Component>()) Engine.Remap(c, map);
			copy.name = original.name + "(Clone)";
			Engine.roots.Add(copy);
			if (copy.activeInHierarchy) Engine.Activation(copy, true);
			return (T)(Object)copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;

		public Transform transform { get; internal set; }

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.roots.Add(this);
			foreach (var t in types.Where(t => t != typeof(RectTransform))) AddComponent(t);
		}

		internal GameObject() { }

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) Engine.Activation(this, !was);
		}

		public static GameObject Find(string name)
		{
			return Engine.ActiveObjects().FirstOrDefault(g => g.name == name);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy && !Engine.loading && c is MonoBehaviour m) Engine.Enable(m);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			Engine.Walk(this, false, g => found.AddRange(g.components.OfType<T>()));
			return found.ToArray();
		}

		public void SendMessage(string methodName, object value = null)
		{
			foreach (var m in components.OfType<MonoBehaviour>().ToList())
				Engine.Call(m, methodName, value == null ? new object[0] : new[] { value });
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent { get { return parentTransform; } }

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			bool was = gameObject.activeInHierarchy;
			if (parentTransform != null) parentTransform.children.Remove(this); else Engine.roots.Remove(gameObject);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this); else Engine.roots.Add(gameObject);
			if (was != gameObject.activeInHierarchy) Engine.Activation(gameObject, !was);
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (var part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Transform FindChild(string path) { return Find(path); }
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public Coroutine StartCoroutine(string methodName)
		{
			var co = StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName, 0).Invoke(this, null));
			co.methodName = methodName;
			return co;
		}

		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		/// <summary> Stops the coroutines of this behaviour that StartCoroutine started by that name. </summary>
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			var asset = (T)Activator.CreateInstance(typeof(T), true);
			var onEnable = Engine.Method(typeof(T), "OnEnable", 0);
			if (onEnable != null) Engine.Guard(() => onEnable.Invoke(asset, null));
			return asset;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal object wait;
		internal float resumeAt;
		internal int steppedAt;
		internal bool done;
	}

	public sealed class WaitForEndOfFrame { }
	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary> The engine's own work: walks, life cycle, coroutines, frames, destroys and scene loads. </summary>
	internal static class Engine
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static bool loading;
		internal static string pendingScene;
		internal static int frame;

		internal static void Walk(GameObject g, bool activeOnly, Action<GameObject> f)
		{
			f(g);
			foreach (var c in g.transform.children.ToList())
				if (!activeOnly || c.gameObject.active) Walk(c.gameObject, activeOnly, f);
		}

		internal static List<GameObject> ActiveObjects()
		{
			var list = new List<GameObject>();
			foreach (var r in roots.ToList().Where(r => r.active)) Walk(r, true, list.Add);
			return list;
		}

		internal static MethodInfo Method(Type type, string name, int args)
		{
			if (methods.TryGetValue((type, name, args), out var found)) return found;
			for (var t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
			return methods[(type, name, args)] = found;
		}

		/// <summary> As Unity does, an exception thrown from a callback is logged and the frame goes on. </summary>
		internal static void Guard(Action action)
		{
			try { action(); }
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Console.WriteLine("exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
			}
		}

		internal static void Call(MonoBehaviour m, string name, params object[] args)
		{
			var method = Method(m.GetType(), name, args.Length);
			if (method != null && !m.destroyed) Guard(() => method.Invoke(m, args));
		}

		internal static void Enable(MonoBehaviour m)
		{
			if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
			Call(m, "OnEnable");
		}

		internal static void Activation(GameObject g, bool on)
		{
			if (loading) return;
			Walk(g, true, o => {
				foreach (var m in o.components.OfType<MonoBehaviour>().ToList())
				{
					if (on) { Enable(m); continue; }
					Call(m, "OnDisable");
					foreach (var c in coroutines.Where(c => c.owner == m)) c.done = true;
				}
			});
		}

		internal static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject { name = source.name, active = source.active };
			map[source] = g;
			foreach (var c in source.components)
			{
				var copy = (Component)c.Copy();
				copy.gameObject = g;
				if (copy is MonoBehaviour m) m.awoken = m.started = false;
				g.components.Add(copy);
				map[c] = copy;
			}
			g.transform = (Transform)map[source.transform];
			g.transform.parentTransform = parent;
			g.transform.children = source.transform.children.Select(c => CloneTree(c.gameObject, g.transform, map).transform).ToList();
			return g;
		}

		/// <summary> References inside the copied hierarchy point at the copies; events are the copy's own. </summary>
		internal static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (var t = c.GetType(); t != null; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var value = f.GetValue(c);
					if (value is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
					else if (value is Events.UnityEventBase) f.SetValue(c, Activator.CreateInstance(value.GetType()));
				}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			Step(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (var co in coroutines.Where(c => c.owner == owner && c.methodName == methodName)) co.done = true;
		}

		static void Step(Coroutine co)
		{
			co.steppedAt = frame;
			Guard(() => {
				co.done = true;
				if (!co.routine.MoveNext()) return;
				co.done = false;
				co.wait = co.routine.Current;
				if (co.wait is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
			});
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in coroutines.ToList())
			{
				if (co.done || !co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
				if ((co.wait is WaitForEndOfFrame) != endOfFrame) continue;
				if (!endOfFrame && co.steppedAt == frame) continue;
				if (co.wait is WaitForSeconds && Time.time < co.resumeAt - 0.0001f) continue;
				Step(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		/// <summary> Runs one frame; true when a scene was loaded at its end. </summary>
		internal static bool Frame()
		{
			frame++;
			Time.deltaTime = 1f / 30f;
			Time.time += Time.deltaTime;
			ProcessPending();
			var monos = ActiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (var m in monos.Where(m => !m.started && m.gameObject.activeInHierarchy)) { m.started = true; Call(m, "Start"); }
			foreach (var m in monos.Where(m => m.started && m.gameObject.activeInHierarchy)) Call(m, "Update");
			RunCoroutines(false);
			RunCoroutines(true);
			Input.escapeUp = false;
			return ProcessPending();
		}

		internal static bool ProcessPending()
		{
			while (destroyQueue.Count > 0)
			{
				var o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				if (o is GameObject g) DestroyNow(g);
				else if (o is Component c && c.gameObject != null)
				{
					if (c is MonoBehaviour m && c.gameObject.activeInHierarchy) Call(m, "OnDisable");
					c.gameObject.components.Remove(c);
					c.destroyed = true;
				}
				else if (!ReferenceEquals(o, null)) o.destroyed = true;
			}
			if (pendingScene == null) return false;
			var scene = pendingScene;
			pendingScene = null;
			Console.WriteLine("scene: " + scene);
			foreach (var r in roots.Where(r => !kept.Contains(r)).ToList()) DestroyNow(r);
			BuildScene(scene);
			return true;
		}

		internal static void BuildScene(string scene)
		{
			var before = roots.ToList();
			loading = true;
			try { Host.SceneBuilder(scene); } finally { loading = false; }
			foreach (var r in roots.Except(before).ToList().Where(r => r.active)) Activation(r, true);
		}

		static void DestroyNow(GameObject g)
		{
			if (g.destroyed) return;
			if (g.activeInHierarchy) Activation(g, false);
			Walk(g, false, o => { o.destroyed = true; o.components.ForEach(c => c.destroyed = true); });
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			roots.Remove(g);
			kept.Remove(g);
		}

		internal static void Reset()
		{
			foreach (var r in roots.ToList()) DestroyNow(r);
			coroutines.Clear();
			destroyQueue.Clear();
			pendingScene = null;
		}
	}
}

// Stand-in for the Unity player loop: the scene's objects, Awake/Start/Update/coroutines/OnGUI in
// Unity's order, Destroy and LoadLevel at the end of the frame, SendMessage by reflection, and the
// host's side (scenes and resources that the .unity files and prefabs would hold, the held keys,
// the clicked button, the recorded screen).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object wait;
			public float until;
			public bool done;
		}

		static List<GameObject> objects = new List<GameObject>();
		static List<Routine> routines = new List<Routine>();
		static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static string pendingLevel;
		static bool loading;

		public static bool MakingPrefab;
		public static string SceneName = "";
		public static bool QuitRequested;
		public static float GroundY;
		public static Action<string> Print = Console.WriteLine;

		// Game time back to 0, as when the program starts (the tests start each game so).
		public static void ResetClock() { Time.Reset(); }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterResource(string name, Object obj) { resources[name] = obj; }
		internal static Object Resource(string name) { Object o; resources.TryGetValue(name, out o); return o; }

		internal static void Add(GameObject go) { if(!objects.Contains(go)) objects.Add(go); }
		public static GameObject[] Objects() { return objects.ToArray(); }

		internal static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			string key = type.FullName + "." + name + withArg;
			MethodInfo found;
			if(methods.TryGetValue(key, out found)) return found;
			for(Type t = type; t != null && found == null; t = t.BaseType)
				foreach(MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if(m.Name == name && m.GetParameters().Length == (withArg ? 1 : 0)) { found = m; break; }
			if(found == null && withArg) found = FindMethod(type, name, false);
			methods[key] = found;
			return found;
		}

		static object Call(Component c, string name, object arg, bool withArg)
		{
			MethodInfo m = FindMethod(c.GetType(), name, withArg);
			if(m == null) return null;
			object[] args = new object[0];
			if(m.GetParameters().Length == 1)
			{
				Type pt = m.GetParameters()[0].ParameterType;
				args = new object[] { arg != null && !pt.IsInstanceOfType(arg) && arg is IConvertible ? Convert.ChangeType(arg, pt) : arg };
			}
			object r;
			// As in Unity, a script's exception is logged and the frame goes on.
			try { r = m.Invoke(c, args); }
			catch(TargetInvocationException ex) { Debug.LogError(ex.InnerException); return null; }
			if(r is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
			return r;
		}

		internal static void Awake(Component c)
		{
			if(c.awoken || loading || !c.go.inScene) return;
			c.awoken = true;
			Call(c, "Awake", null, false);
		}

		internal static void Send(GameObject go, string name, object value, bool withArg, bool children)
		{
			foreach(Component c in go.components.ToArray())
				if(!c.destroyed && c is Behaviour) Call(c, name, value, withArg);
			if(children)
				foreach(Transform t in go.transform)
					if(t.gameObject.activeInHierarchy) Send(t.gameObject, name, value, withArg, true);
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e)
		{
			Routine r = new Routine();
			r.owner = owner;
			r.stack.Push(e);
			owner.routines.Add(r);
			routines.Add(r);
			Advance(r);
			return new Coroutine(r);
		}

		static bool Ready(Routine r, bool endOfFrame)
		{
			if(r.wait is WaitForEndOfFrame) return endOfFrame;
			if(endOfFrame) return false;
			if(r.wait is WaitForSeconds) return Time.time >= r.until;
			if(r.wait is Coroutine) return ((Coroutine)r.wait).routine.done;
			return true;
		}

		static void Advance(Routine r)
		{
			while(!r.done)
			{
				if(r.owner.destroyed || r.owner.go == null || r.owner.go.destroyed) { r.done = true; break; }
				IEnumerator e = r.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch(Exception ex) { Debug.LogError(ex); r.done = true; break; }
				if(!more)
				{
					r.stack.Pop();
					if(r.stack.Count == 0) r.done = true;
					continue;
				}
				object y = e.Current;
				if(y is IEnumerator) { r.stack.Push((IEnumerator)y); continue; }
				r.wait = y;
				if(y is WaitForSeconds) r.until = Time.time + ((WaitForSeconds)y).seconds;
				break;
			}
		}

		static void RunRoutines(bool endOfFrame)
		{
			foreach(Routine r in routines.ToArray())
				if(!r.done && Ready(r, endOfFrame)) Advance(r);
			routines.RemoveAll(delegate(Routine r) { return r.done; });
		}

		static bool Live(Component c) { return !c.destroyed && c.go.inScene && !c.go.destroyed && c.go.activeInHierarchy; }
		static bool Enabled(Component c) { return Live(c) && (!(c is Behaviour) || ((Behaviour)c).enabled); }

		static List<Component> LiveComponents()
		{
			List<Component> all = new List<Component>();
			foreach(GameObject go in objects.ToArray())
				foreach(Component c in go.components.ToArray())
					if(c is Behaviour && Enabled(c)) all.Add(c);
			return all;
		}

		// One frame of the player loop.
		public static void Step()
		{
			Time.Advance();
			foreach(Component c in LiveComponents())
				if(!c.started && Enabled(c)) { c.started = true; Call(c, "Start", null, false); }
			// FixedUpdate runs exactly once per frame here, whereas Unity runs it on a fixed
			// timestep, zero or several times per frame.
			foreach(Component c in LiveComponents()) if(c.started && Enabled(c)) Call(c, "FixedUpdate", null, false);
			foreach(Component c in LiveComponents()) if(c.started && Enabled(c)) Call(c, "Update", null, false);
			RunRoutines(false);
			GUI.BeginFrame();
			foreach(Component c in LiveComponents()) if(c.started && Enabled(c)) Call(c, "OnGUI", null, false);
			GUI.EndFrame();
			RunRoutines(true);
			Input.EndFrame();
			EndFrame();
		}

		internal static void DestroyLater(Object obj, float t)
		{
			if((object)obj != null) doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if((object)obj == null || obj.destroyed) return;
			obj.destroyed = true;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if(c is Transform) go = c.gameObject;
			else if((object)c != null) c.go.components.RemoveAll(delegate(Component x) { return ReferenceEquals(x, c); });
			if((object)go != null)
			{
				go.destroyed = true;
				foreach(Component gc in go.components) gc.destroyed = true;
				foreach(Transform t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
				if(go.transform.parentT != null) go.transform.parentT.children.RemoveAll(delegate(Transform x) { return ReferenceEquals(x, go.transform); });
				objects.RemoveAll(delegate(GameObject x) { return ReferenceEquals(x, go); });
			}
		}

		static void EndFrame()
		{
			foreach(KeyValuePair<Object, float> d in doomed.ToArray())
				if(d.Value <= Time.time) { doomed.Remove(d); DestroyNow(d.Key); }
			if(pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
		}

		internal static void RequestLevel(string name)
		{
			pendingLevel = name;
		}

		// Builds the named scene from the registry, as loading a .unity file would.
		public static void Load(string name)
		{
			PlayerPrefs.Save();
			if(!scenes.ContainsKey(name))
			{
				Print("[scene \"" + name + "\" is not in this build]");
				return;
			}
			foreach(GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear();
			routines.Clear();
			doomed.Clear();
			SceneName = name;
			loading = true;
			try { scenes[name](); }
			finally { loading = false; }
			foreach(GameObject go in objects.ToArray())
				foreach(Component c in go.components.ToArray()) Awake(c);
		}

		// Runs frames until the given game time has passed (frames, when the game is paused).
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds * Application.targetFrameRate);
			for(int i = 0; i < frames && !QuitRequested; i++) Step();
		}
	}

	public class Coroutine
	{
		internal Engine.Routine routine;
		internal Coroutine(Engine.Routine r) { routine = r; }
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame : YieldInstruction { }
}

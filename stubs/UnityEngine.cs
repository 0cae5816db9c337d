// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform,
// MonoBehaviour) and the host loop that sends its messages. No rendering and no physics: the
// host (a test or the example) sets what physics would give and sends collisions itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string _name = "";
		internal bool destroyed;
		public virtual string name { get { return _name; } set { _name = value; } }

		/// <summary>Destroys at once; null is ignored.</summary>
		public static void Destroy(Object obj) {
			if (obj is GameObject go) {
				Host.remove(go);
			} else if (obj is Component c && !c.destroyed) {
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			go.kept = true;
		}

		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }

		// A destroyed object equals null, as in the engine, so cached instances refresh after a load.
		public static bool operator ==(Object a, Object b) {
			bool an = !a, bn = !b;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other && this == other; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		bool activeSelf = true;
		public string tag = "Untagged";
		public readonly Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			transform.attach(this);
			Host.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		/// <summary>Sends OnEnable (after a first Awake) or OnDisable to what changes with it.</summary>
		public void SetActive(bool value) {
			if (value == activeSelf) return;
			List<GameObject> before = Host.activeTree(this);
			activeSelf = value;
			if (value) {
				foreach (GameObject go in Host.activeTree(this))
					foreach (MonoBehaviour b in go.behaviours()) Host.wake(b);
			} else {
				foreach (GameObject go in before)
					foreach (MonoBehaviour b in go.behaviours())
						if (b.awoken && b.enabled) Host.call(b, "OnDisable");
			}
		}

		internal IEnumerable<MonoBehaviour> behaviours() { return components.OfType<MonoBehaviour>().ToArray(); }

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public Component GetComponent(string type) {
			return components.FirstOrDefault(c => c.GetType().Name == type);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string type) {
			return AddComponent(typeof(GameObject).Assembly.GetType("UnityEngine." + type));
		}
		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.attach(this);
			if (!Host.building && activeInHierarchy && c is MonoBehaviour b) Host.wake(b);
			return c;
		}

		/// <summary>Components of this object and its descendants, active objects only.</summary>
		public T[] GetComponentsInChildren<T>() {
			return Host.activeTree(this).SelectMany(go => go.components.OfType<T>()).ToArray();
		}

		/// <summary>Calls the method of that name on every script here, with the argument if it takes one.</summary>
		public void SendMessage(string methodName, object value = null) {
			foreach (MonoBehaviour b in behaviours()) Host.call(b, methodName, value);
		}

		public void SendMessageUpwards(string methodName) {
			for (Transform t = transform; t != null; t = t.parent) t.gameObject.SendMessage(methodName);
		}

		/// <summary>Finds an active object by name, or by a "parent/child" path.</summary>
		public static GameObject Find(string path) {
			string[] parts = path.Split('/');
			return Host.objects.FirstOrDefault(go => go.activeInHierarchy && matches(go.transform, parts));
		}

		static bool matches(Transform t, string[] parts) {
			for (int i = parts.Length - 1; i >= 0; i--, t = t.parent) {
				if (t == null || t.gameObject.name != parts[i]) return false;
			}
			return true;
		}
	}

	public class Component : Object {
		GameObject _gameObject;
		internal void attach(GameObject go) { _gameObject = go; go.components.Add(this); }

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }
		public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
		public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }
		public Rigidbody rigidbody { get { return _gameObject.rigidbody; } }
		public Renderer renderer { get { return _gameObject.renderer; } }

		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return _gameObject.GetComponent(type); }
		public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type) {
			return _gameObject.GetComponentsInChildren<Component>().Where(type.IsInstanceOfType).ToArray();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		/// <summary>Runs the named IEnumerator method to its first yield; the host resumes it.</summary>
		public void StartCoroutine(string methodName) {
			IEnumerator routine = (IEnumerator)Host.method(GetType(), methodName).Invoke(this, null);
			Host.coroutines.Add(new Host.Coroutine { owner = this, name = methodName, routine = routine });
			Host.resume(Host.coroutines[Host.coroutines.Count - 1]);
		}

		public void StopCoroutine(string methodName) {
			Host.coroutines.RemoveAll(c => c.owner == this && c.name == methodName);
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// The host's part of the engine: scenes registered by level name and built in code, and the
	/// loop that sends Awake, OnEnable, Start, FixedUpdate, Update and OnGUI and resumes coroutines.
	/// </summary>
	public static class Host {
		internal class Coroutine {
			public MonoBehaviour owner;
			public string name;
			public IEnumerator routine;
			public double resumeAt;
			public int frame;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Action> later = new List<Action>();
		internal static bool building;
		static string pendingLevel;
		static int frame;
		static double now, levelStart;

		public static void Register(string level, Action build) { scenes[level] = build; }

		/// <summary>
		/// Clears the objects not kept by DontDestroyOnLoad, builds the scene (the registered one,
		/// or build) and sends Awake and OnEnable to its active objects.
		/// </summary>
		public static void Load(string level, Action build = null) {
			foreach (GameObject go in objects.Where(o => !o.kept && o.transform.parent == null).ToArray()) remove(go);
			Application.loadedLevelName = level;
			levelStart = now;
			Time.timeSinceLevelLoad = 0;
			int built = objects.Count;
			building = true;
			try {
				(build ?? (scenes.TryGetValue(level, out Action b) ? b : null))?.Invoke();
			} finally {
				building = false;
			}
			foreach (GameObject go in objects.Skip(built).Where(o => o.activeInHierarchy).ToArray())
				foreach (MonoBehaviour b in go.behaviours()) wake(b);
		}

		/// <summary>Everything back to a blank start: no objects, no coroutines, time 0.</summary>
		public static void Reset() {
			foreach (GameObject go in objects.ToArray()) remove(go);
			coroutines.Clear();
			later.Clear();
			pendingLevel = null;
			now = levelStart = 0;
			Time.time = Time.timeSinceLevelLoad = 0;
			Time.timeScale = 1;
			Input.Reset();
		}

		/// <summary>Runs action at the next step, as an answer that comes in later.</summary>
		public static void Later(Action action) { later.Add(action); }

		/// <summary>One frame of dt seconds.</summary>
		public static void Step(float dt = 0.02f) {
			frame++;
			now += dt * Time.timeScale;
			Time.deltaTime = dt * Time.timeScale;
			Time.time = (float)now;
			Time.timeSinceLevelLoad = (float)(now - levelStart);
			Action[] answers = later.ToArray();
			later.Clear();
			foreach (Action a in answers) a();
			foreach (MonoBehaviour b in running()) {
				if (!b.started) { b.started = true; call(b, "Start"); }
			}
			foreach (MonoBehaviour b in running()) call(b, "FixedUpdate");
			foreach (MonoBehaviour b in running()) call(b, "Update");
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.frame < frame && now >= c.resumeAt && c.owner && c.owner.gameObject.activeInHierarchy) resume(c);
			}
			GUILayout.drawn.Clear();
			foreach (MonoBehaviour b in running()) call(b, "OnGUI");
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
		}

		/// <summary>Steps of dt until the given seconds have passed.</summary>
		public static void Run(float seconds, float dt = 0.02f) {
			for (float t = 0; t < seconds - dt / 2; t += dt) Step(dt);
		}

		internal static void requestLoad(string level) { pendingLevel = level; }

		static MonoBehaviour[] running() {
			return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.behaviours())
				.Where(b => b.enabled && b.awoken && !b.destroyed).ToArray();
		}

		internal static void resume(Coroutine c) {
			c.frame = frame;
			if (!c.routine.MoveNext()) { coroutines.Remove(c); return; }
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.resumeAt = now + (wait != null ? wait.seconds : 0);
		}

		internal static void wake(MonoBehaviour b) {
			if (!b.awoken) { b.awoken = true; call(b, "Awake"); }
			if (b.enabled && !b.destroyed) call(b, "OnEnable");
		}

		internal static List<GameObject> activeTree(GameObject root) {
			List<GameObject> list = new List<GameObject>();
			if (!root.activeInHierarchy) return list;
			list.Add(root);
			foreach (Transform child in root.transform.children.ToArray()) list.AddRange(activeTree(child.gameObject));
			return list;
		}

		internal static void remove(GameObject go) {
			foreach (Transform child in go.transform.children.ToArray()) remove(child.gameObject);
			go.transform.parent?.children.Remove(go.transform);
			objects.Remove(go);
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			coroutines.RemoveAll(c => c.owner.gameObject == go);
		}

		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

		/// <summary>The method of that name here or in a base class; with an argument, the one that takes it first.</summary>
		internal static MethodInfo method(Type type, string name, bool withArg = false) {
			if (!methods.TryGetValue((type, name, withArg), out MethodInfo m)) {
				for (Type t = type; m == null && t != null; t = t.BaseType) {
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == name && x.GetParameters().Length <= 1)
						.OrderBy(x => x.GetParameters().Length == (withArg ? 1 : 0) ? 0 : 1).FirstOrDefault();
				}
				methods[(type, name, withArg)] = m;
			}
			return m;
		}

		/// <summary>Sends a message: the method is called with the argument if it takes one.</summary>
		internal static void call(MonoBehaviour b, string name, object arg = null) {
			MethodInfo m = method(b.GetType(), name, arg != null);
			if (m == null) return;
			try {
				m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null);
			} catch (TargetInvocationException e) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}
}

// Stands in for the Unity engine's player loop. The host's entry points (scenes, frames, reset, the live objects)
// and the machinery behind GameObject and MonoBehaviour: messages by name, coroutines, Invoke, Destroy, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		const double FrameTime = 1.0 / 30.0;
		const double Eps = 1e-5; // slack for the sums of 1/30 s when a wait is compared with Time.time

		static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();        // live scene objects, creation order
		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<InvokeCall> s_invokes = new List<InvokeCall>();
		static readonly List<Object> s_destroys = new List<Object>();
		static List<Component> s_built;       // set while a scene is built: Awake waits until the build is done
		static bool s_endOfFrame;
		internal static string s_pendingLevel;
		internal static int frame;

		/// <summary>Exceptions thrown by the game's messages, coroutines and invokes (logged and skipped, as Unity does).</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		class InvokeCall { public MonoBehaviour target; public string name; public double due; public float rate; public bool repeat; public bool gone; }

		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

		public static void RegisterScene(string name, Action build) { s_scenes[name] = build; }

		// Destroys the objects of the scene in force (not DontDestroyOnLoad ones) and builds the named one. Components
		// built get their unset public fields filled with blank placeholders; then Awake and OnEnable run for them.
		public static void LoadScene(string name)
		{
			Action build;
			if (!s_scenes.TryGetValue(name, out build)) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
			foreach (GameObject g in objects.ToArray())
				if (!g.m_destroyed && g.m_transform.m_parent == null && !g.m_keep) DestroyNow(g, true);
			Application.s_loadedLevelName = name;
			List<Component> built = new List<Component>();
			s_built = built;
			try { build(); FillPlaceholders(built); }
			finally { s_built = null; }
			foreach (Component c in built) if (c is MonoBehaviour b) Activate(b);
		}

		// One frame of 1/30 s.
		public static void Step()
		{
			frame++;
			Time.s_delta = (float)(FrameTime * Time.timeScale);
			Time.s_time += FrameTime * Time.timeScale;
			Time.s_real += FrameTime;
			Input.NextFrame();
			foreach (MonoBehaviour b in s_behaviours.ToArray())
				if (Live(b) && !b.m_started)
				{
					b.m_started = true;
					if (Call(b, "Start", null, false) is IEnumerator routine) StartCoroutine(b, routine, null);
				}
			foreach (MonoBehaviour b in s_behaviours.ToArray()) if (Live(b) && b.m_started) Call(b, "Update", null, false);
			foreach (InvokeCall i in s_invokes.ToArray())
			{
				if (i.gone || Time.s_time < i.due - Eps) continue;
				if (i.repeat && i.rate > 0f) i.due += i.rate; else { i.gone = true; s_invokes.Remove(i); }
				if (FindMethod(i.target.GetType(), i.name, false) == null) Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.name + " couldn't be called.");
				else Call(i.target, i.name, null, false);
			}
			foreach (Coroutine c in s_coroutines.ToArray())
				if (!c.m_done && c.m_frame != frame && (c.m_mode == 0 || (c.m_mode == 1 && Time.s_time >= c.m_until - Eps) || (c.m_mode == 4 && c.m_www.isDone))) Advance(c);
			foreach (MonoBehaviour b in s_behaviours.ToArray()) if (Live(b) && b.m_started) Call(b, "LateUpdate", null, false);
			s_endOfFrame = true;
			foreach (Coroutine c in s_coroutines.ToArray()) if (!c.m_done && c.m_mode == 2 && c.m_frame <= frame) Advance(c);
			s_endOfFrame = false;
			while (s_destroys.Count > 0)
			{
				Object[] list = s_destroys.ToArray();
				s_destroys.Clear();
				foreach (Object o in list) DestroyNow(o, true);
			}
			if (s_pendingLevel != null) { string level = s_pendingLevel; s_pendingLevel = null; LoadScene(level); }
		}

		// For tests: everything gone (no messages), time and records back to the start. Registered scenes stay.
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) DestroyNow(g, false);
			objects.Clear(); s_behaviours.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_destroys.Clear();
			s_pendingLevel = null; s_built = null; frame = 0; Errors.Clear();
			Time.s_time = 0; Time.s_real = 0; Time.s_delta = 0f; Time.timeScale = 1f;
			Application.openedURLs.Clear(); WWW.requests.Clear(); Application.quitRequested = false; Application.s_loadedLevelName = "";
			PlayerPrefs.Reload(); Resources.Clear(); Random.Reseed();
			Input.Clear();
		}

		static bool Live(MonoBehaviour b) { return !b.m_destroyed && b.m_enabled && b.m_awoken && b.m_go.activeInHierarchy; }

		// ---- messages ----

		static readonly Dictionary<(Type, string, bool), MethodInfo> s_methods = new Dictionary<(Type, string, bool), MethodInfo>();

		// The game's method by name, whatever its access, on the runtime type or its bases: one taking no argument, or,
		// when an argument is sent, preferably one taking it.
		internal static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			MethodInfo found;
			if (s_methods.TryGetValue((type, name, withArg), out found)) return found;
			for (int pass = withArg ? 0 : 1; pass < 2 && found == null; pass++)
			{
				int count = pass == 0 ? 1 : 0;
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == count) { found = m; break; }
			}
			s_methods[(type, name, withArg)] = found;
			return found;
		}

		internal static object Call(MonoBehaviour target, string name, object arg, bool withArg)
		{
			MethodInfo m = FindMethod(target.GetType(), name, withArg);
			if (m == null) return null;
			try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { arg }); }
			catch (TargetInvocationException e) { Report(e.InnerException); return null; }
		}

		static void Report(Exception e)
		{
			Errors.Add(e);
			Console.Error.WriteLine("Exception: " + e);
		}

		// Awake once the object is active, then OnEnable while enabled. Waits while a scene is being built.
		internal static void Activate(MonoBehaviour b)
		{
			if (s_built != null || b.m_destroyed || !b.m_go.activeInHierarchy) return;
			if (!b.m_awoken) { b.m_awoken = true; Call(b, "Awake", null, false); }
			if (b.m_enabled && !b.m_onEnabled && !b.m_destroyed && b.m_go.activeInHierarchy) { b.m_onEnabled = true; Call(b, "OnEnable", null, false); }
		}

		internal static void Deactivate(MonoBehaviour b)
		{
			if (b.m_onEnabled) { b.m_onEnabled = false; Call(b, "OnDisable", null, false); }
		}

		// Runs a change of active state or parent; objects that became active or inactive get their messages, and
		// the coroutines of those that became inactive stop.
		internal static void ChangeActive(GameObject root, Action change)
		{
			List<GameObject> tree = new List<GameObject>();
			Collect(root.m_transform, tree);
			bool[] before = new bool[tree.Count];
			for (int i = 0; i < tree.Count; i++) before[i] = tree[i].activeInHierarchy;
			change();
			for (int i = 0; i < tree.Count; i++)
			{
				GameObject g = tree[i];
				if (g.m_destroyed || before[i] == g.activeInHierarchy) continue;
				foreach (Component c in g.m_comps.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null) continue;
					if (before[i]) { Deactivate(b); StopCoroutines(b, null); }
					else Activate(b);
				}
			}
		}

		static void Collect(Transform t, List<GameObject> list)
		{
			list.Add(t.m_go);
			foreach (Transform c in t.m_children) Collect(c, list);
		}

		// ---- components ----

		internal static bool CanAdd(Type t)
		{
			return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Component) && t != typeof(Behaviour)
				&& t != typeof(MonoBehaviour) && t != typeof(Transform);
		}

		internal static void Attach(GameObject g, Component c) { c.m_go = g; g.m_comps.Add(c); }

		internal static Component AddComponent(GameObject g, Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.m_type != null && CanAdd(r.m_type) && !HasComponent(g, r.m_type)) AddComponent(g, r.m_type);
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(g, c);
			Created(c);
			if (s_built == null && c is MonoBehaviour b) Activate(b);
			return c;
		}

		static bool HasComponent(GameObject g, Type t)
		{
			foreach (Component c in g.m_comps) if (t.IsInstanceOfType(c)) return true;
			return false;
		}

		static void Created(Component c)
		{
			if (c is MonoBehaviour b) s_behaviours.Add(b);
			if (s_built != null) s_built.Add(c);
		}

		internal static GameObject Placeholder(string name, bool asset)
		{
			GameObject g = new GameObject(name);
			g.m_placeholder = true;
			if (asset) { g.m_asset = true; objects.Remove(g); }
			return g;
		}

		// A blank object of the type, named: a placeholder GameObject for GameObject and component types.
		internal static Object Blank(string name, Type type, bool asset)
		{
			if (type == typeof(GameObject)) return Placeholder(name, asset);
			if (type == typeof(Transform)) return Placeholder(name, asset).m_transform;
			if (CanAdd(type)) return AddComponent(Placeholder(name, asset), type);
			if (!typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
				return null;
			Object o = (Object)Activator.CreateInstance(type, true);
			o.m_name = name;
			return o;
		}

		// Each unset public field of an engine type gets a blank named after the field; the blanks' own fields are
		// filled too, except with a type already on the chain that led to them.
		static void FillPlaceholders(List<Component> built)
		{
			Dictionary<Component, HashSet<Type>> chains = new Dictionary<Component, HashSet<Type>>();
			for (int i = 0; i < built.Count; i++)
			{
				Component c = built[i];
				HashSet<Type> chain;
				if (!chains.TryGetValue(c, out chain)) chain = new HashSet<Type> { c.GetType() };
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					Type ft = f.FieldType;
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !typeof(Object).IsAssignableFrom(ft) || f.GetValue(c) != null || chain.Contains(ft)) continue;
					Object v = Blank(f.Name, ft, false);
					if (v == null) continue;
					if (v is Component vc && !(v is Transform)) chains[vc] = new HashSet<Type>(chain) { ft };
					f.SetValue(c, v);
				}
			}
		}

		// ---- destroy ----

		internal static void Destroy(Object o)
		{
			if (ReferenceEquals(o, null) || o.m_destroyed || s_destroys.Contains(o)) return;
			if (o is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
			s_destroys.Add(o);
		}

		static void DestroyNow(Object o, bool messages)
		{
			if (o.m_destroyed) return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				foreach (Transform child in g.m_transform.m_children.ToArray()) DestroyNow(child.m_go, messages);
				foreach (Component c in g.m_comps.ToArray()) DestroyComponent(c, messages);
				Transform t = g.m_transform;
				if (t.m_parent != null) { t.m_parent.m_children.Remove(t); t.m_parent = null; }
				g.m_destroyed = true;
				objects.Remove(g);
			}
			else if (o is Component c)
			{
				c.m_go.m_comps.Remove(c);
				DestroyComponent(c, messages);
			}
			else o.m_destroyed = true;
		}

		static void DestroyComponent(Component c, bool messages)
		{
			if (c is MonoBehaviour b)
			{
				if (messages) { Deactivate(b); if (b.m_awoken) Call(b, "OnDestroy", null, false); }
				s_behaviours.Remove(b);
				StopCoroutines(b, null);
				CancelInvokes(b, null);
			}
			c.m_destroyed = true;
		}

		// ---- instantiate ----

		// A deep copy of the object's hierarchy. References into the copied hierarchy point at the copies; the game's
		// scripts get their serialized (public) fields copied, the engine's components all their fields.
		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.m_go;
			if (src == null)
			{
				Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.m_name = original.m_name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> made = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneTree(src, null, map, made);
			root.m_name = src.m_name + "(Clone)";
			root.m_transform.m_lp = position;
			root.m_transform.m_lr = rotation;
			foreach (KeyValuePair<Component, Component> p in made) CopyFields(p.Key, p.Value, map);
			foreach (KeyValuePair<Component, Component> p in made) Created(p.Value);
			if (s_built == null) foreach (KeyValuePair<Component, Component> p in made) if (p.Value is MonoBehaviour b) Activate(b);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> made)
		{
			GameObject g = new GameObject(src.m_name);
			g.layer = src.layer; g.tag = src.tag; g.m_active = src.m_active; g.m_placeholder = src.m_placeholder;
			Transform t = g.m_transform, s = src.m_transform;
			t.m_lp = s.m_lp; t.m_lr = s.m_lr; t.m_ls = s.m_ls;
			if (parent != null) { t.m_parent = parent; parent.m_children.Add(t); }
			map[src] = g;
			map[s] = t;
			foreach (Component c in src.m_comps)
			{
				if (c is Transform) continue;
				Component d = (Component)Activator.CreateInstance(c.GetType(), true);
				Attach(g, d);
				if (c is Behaviour cb) ((Behaviour)d).m_enabled = cb.m_enabled;
				map[c] = d;
				made.Add(new KeyValuePair<Component, Component>(c, d));
			}
			foreach (Transform child in s.m_children) CloneTree(child.m_go, t, map, made);
			return g;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsLiteral || (!engine && !Serialized(f))) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map, !engine));
				}
			}
		}

		// What Unity keeps of a script: public fields that are not read-only or [NonSerialized], of a kind it saves.
		static bool Serialized(FieldInfo f)
		{
			return f.IsPublic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Saveable(f.FieldType, true);
		}

		static bool Saveable(Type t, bool outer)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (outer && t.IsArray && t.GetArrayRank() == 1) return Saveable(t.GetElementType(), false);
			if (outer && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Saveable(t.GetGenericArguments()[0], false);
			if (t.IsValueType && t.Namespace == "UnityEngine") return true;
			return !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(IEnumerable).IsAssignableFrom(t);
		}

		// Object references are redirected into the copy. For scripts, arrays and lists are copied, as Unity does.
		static object CopyValue(object v, Dictionary<Object, Object> map, bool script)
		{
			Object o = v as Object;
			if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			if (!script || v == null) return v;
			if (v is Array a)
			{
				Array b = (Array)a.Clone();
				for (int i = 0; i < b.Length; i++) b.SetValue(CopyValue(b.GetValue(i), map, false), i);
				return b;
			}
			if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list) copy.Add(CopyValue(e, map, false));
				return copy;
			}
			return v;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (owner.m_destroyed || !owner.m_go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { m_owner = owner, m_routine = routine, m_name = name };
			s_coroutines.Add(c);
			Advance(c);
			return c;
		}

		// Runs the coroutine to its next yield and notes what it waits for.
		static void Advance(Coroutine c)
		{
			c.m_frame = frame;
			bool more;
			try { more = c.m_routine.MoveNext(); }
			catch (Exception e) { Report(e); more = false; }
			if (c.m_done) return;
			if (!more) { Finish(c); return; }
			object y = c.m_routine.Current;
			c.m_child = null;
			c.m_mode = 0;
			if (y is WaitForSeconds w) { c.m_mode = 1; c.m_until = Time.s_time + w.m_seconds; }
			else if (y is WaitForEndOfFrame) { c.m_mode = 2; c.m_frame = s_endOfFrame ? frame + 1 : frame; }
			else if (y is Coroutine k && !k.m_done) { c.m_mode = 3; c.m_child = k; k.m_waiters.Add(c); }
			else if (y is WWW r) { c.m_mode = 4; c.m_www = r; }
		}

		// A finished coroutine lets the ones waiting on it go on at once.
		static void Finish(Coroutine c)
		{
			c.m_done = true;
			s_coroutines.Remove(c);
			foreach (Coroutine p in c.m_waiters.ToArray()) if (!p.m_done && p.m_child == c) Advance(p);
		}

		// A stopped coroutine's waiters keep waiting, as in Unity.
		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
				if (c.m_owner == (object)owner && (name == null || c.m_name == name)) { c.m_done = true; s_coroutines.Remove(c); }
		}

		// ---- invoke (scaled time) ----

		internal static void AddInvoke(MonoBehaviour b, string name, float delay, float rate, bool repeat)
		{
			s_invokes.Add(new InvokeCall { target = b, name = name, due = Time.s_time + delay, rate = rate, repeat = repeat });
		}

		internal static void CancelInvokes(MonoBehaviour b, string name)
		{
			foreach (InvokeCall i in s_invokes.ToArray())
				if (i.target == (object)b && (name == null || i.name == name)) { i.gone = true; s_invokes.Remove(i); }
		}

		internal static bool IsInvoking(MonoBehaviour b, string name)
		{
			foreach (InvokeCall i in s_invokes) if (i.target == (object)b && i.name == name) return true;
			return false;
		}
	}
}

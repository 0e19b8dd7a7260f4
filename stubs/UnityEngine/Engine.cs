// Stand-in for the Unity engine's player loop: runs the scripts headless, one frame at a time, driven by the player or a test.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Headless
{
	public static class Engine
	{
		public const float FrameTime = 0.02f;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<(Object target, float time)> destroyQueue = new List<(Object, float)>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly Dictionary<string, Action> layouts = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly Dictionary<string, Func<Object>> resources = new Dictionary<string, Func<Object>>();
		static readonly List<Component> pendingActivation = new List<Component>();
		static string pendingScene;
		static int building;

		/// <summary>Every exception a script threw, logged as Unity logs it and kept for the tests.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static event Action<string> SceneLoaded;
		public static string DataPath { get; private set; } = "save";
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

		class InvokeEntry { public MonoBehaviour target; public string method; public float time, repeat; }

		/// <summary>Starts afresh: no objects, time zero, PlayerPrefs and files in the data folder.</summary>
		public static void Reset(string dataPath)
		{
			foreach (var g in objects.ToList()) g.destroyed = true;
			objects.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear(); pendingActivation.Clear();
			Exceptions.Clear(); pendingScene = null; building = 0;
			DataPath = Path.GetFullPath(dataPath);
			Directory.CreateDirectory(DataPath);
			Time.Reset(); Input.Reset(); PlayerPrefs.Load();
			Application.loadedLevelName = ""; Application.loadedLevel = -1;
		}

		/// <summary>Adds a scene to the build order; its layout builds its objects, null when it has none.</summary>
		public static void RegisterScene(string name, Action layout) { layouts[name] = layout; if (!sceneOrder.Contains(name)) sceneOrder.Add(name); }
		internal static string SceneName(int index) { return index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : null; }

		/// <summary>Registers an asset built in code under the Resources path that the scripts load.</summary>
		public static void RegisterResource(string path, Func<Object> build) { resources[path] = build; }
		internal static Object RegisteredResource(string path)
		{
			Func<Object> build;
			return resources.TryGetValue(path, out build) ? build() : null;
		}

		/// <summary>Builds a prefab: its objects get no messages, stay out of the scene and survive scene loads.</summary>
		public static GameObject Prefab(Func<GameObject> build)
		{
			GameObject root = null;
			Build(() => root = Asset(build()));
			return root;
		}

		/// <summary>Makes a prefab: the hierarchy leaves the scene, gets no messages and survives scene loads.</summary>
		public static GameObject Asset(GameObject root)
		{
			foreach (var g in Hierarchy(root, true).ToList()) { g.asset = true; objects.Remove(g); pendingActivation.RemoveAll(c => c.owner == g); }
			return root;
		}

		// ---- scenes ----
		public static void LoadScene(string name) { pendingScene = name; }
		/// <summary>The scene the application starts with: as in Unity, it gets no OnLevelWasLoaded.</summary>
		public static void StartScene(string name) { LoadSceneNow(name, false); }
		public static void LoadSceneNow(string name) { LoadSceneNow(name, true); }
		static void LoadSceneNow(string name, bool sendLoaded)
		{
			pendingScene = null;
			foreach (var g in objects.Where(g => g.transform.parentTransform == null && !g.kept).ToList()) DestroyNow(g);
			Application.loadedLevelName = name;
			Application.loadedLevel = sceneOrder.IndexOf(name);
			Action layout;
			if (layouts.TryGetValue(name, out layout) && layout != null) Build(layout);
			else Console.WriteLine("[scene] '" + name + "' has no layout: the scene is empty.");
			foreach (var g in SceneObjects().Where(g => sendLoaded && g.activeInHierarchy).ToList())
				foreach (var c in g.components.OfType<MonoBehaviour>().ToList())
				{
					if (c.destroyed || !g.activeInHierarchy) continue;
					var m = Method(c.GetType(), "OnLevelWasLoaded");
					if (m != null) Call(c, m, Application.loadedLevel, true);
				}
			DestroyDue();
			Console.WriteLine("[scene] loaded " + name);
			SceneLoaded?.Invoke(name);
		}

		/// <summary>Runs code that builds objects, deferring Awake and OnEnable until it has set them up, as a scene load does.</summary>
		public static void Build(Action build)
		{
			building++;
			try { build(); }
			finally { building--; }
			if (building == 0) FlushActivation();
		}

		static void FlushActivation()
		{
			while (pendingActivation.Count > 0)
			{
				var list = pendingActivation.ToList();
				pendingActivation.Clear();
				foreach (var c in list) if (!c.destroyed && c.owner.activeInHierarchy) Activate(c);
			}
		}

		// ---- the frame ----
		public static void Run(float seconds) { int frames = Mathf.CeilToInt(seconds / FrameTime); for (int i = 0; i < frames; i++) Frame(); }

		public static void Frame()
		{
			Time.Advance();
			Input.BeginFrame();
			foreach (var b in Behaviours()) if (!b.started && b.enabled && b.owner.activeInHierarchy && !b.destroyed) { b.started = true; CallMessage(b, "Start"); }
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f && Time.timeScale > 0)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				// Bodies move before the FixedUpdate calls of the same fixed step in this stub,
				// whereas Unity runs each fixed step's FixedUpdate calls first and its physics
				// simulation after them.
				foreach (var body in SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<IPhysicsBody>().ToList()) body.Step(Time.fixedDeltaTime);
				foreach (var b in Behaviours()) if (Running(b)) CallMessage(b, "FixedUpdate");
			}
			foreach (var b in Behaviours()) if (Running(b)) CallMessage(b, "Update");
			foreach (var i in invokes.ToList())
			{
				if (!invokes.Contains(i) || Time.time < i.time) continue;
				if (i.target.destroyed) { invokes.Remove(i); continue; }
				if (i.repeat > 0) i.time += i.repeat; else invokes.Remove(i);
				CallMethod(i.target, i.method, null, false);
			}
			ResumeCoroutines(false);
			foreach (var b in Behaviours()) if (Running(b)) CallMessage(b, "LateUpdate");
			ResumeCoroutines(true);
			DestroyDue();
			Input.EndFrame();
			if (pendingScene != null) LoadSceneNow(pendingScene);
		}

		static void DestroyDue()
		{
			foreach (var d in destroyQueue.ToList()) if (d.time <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.target); }
		}

		static bool Running(Behaviour b) { return b.started && b.enabled && !b.destroyed && b.owner.activeInHierarchy; }
		static List<MonoBehaviour> Behaviours() { return SceneObjects().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList(); }
		public static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed).ToList(); }

		// ---- objects ----
		internal static void Register(GameObject g)
		{
			objects.Add(g);
		}

		internal static Component Attach(GameObject g, Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.owner = g;
			g.components.Add(c);
			if (c is Transform) return c;
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in new[] { r.m_Type0, r.m_Type1 }) if (t != null && g.GetComponent(t) == null) g.AddComponent(t);
			// A scene's or a prefab's component comes with the values Unity's serializer gives its fields.
			if (building > 0 && c is MonoBehaviour) JsonAsset.Defaults(c, 0);
			if (g.asset) return c;
			if (building > 0) pendingActivation.Add(c);
			else if (g.activeInHierarchy) Activate(c);
			return c;
		}

		static void Activate(Component c)
		{
			var b = c as Behaviour;
			if (b == null) return;
			if (!b.awoken) { b.awoken = true; if (b is MonoBehaviour) CallMessage(b, "Awake"); }
			if (b.destroyed || !b.owner.activeInHierarchy) return;
			if (b.enabled && !b.enableSent) { b.enableSent = true; if (b is MonoBehaviour) CallMessage(b, "OnEnable"); }
		}

		static void Deactivate(Component c)
		{
			var b = c as Behaviour;
			if (b == null) return;
			SendDisable(b);
			if (b is MonoBehaviour m) StopCoroutines(m, x => true);
		}

		static void SendDisable(Behaviour b)
		{
			if (b.enableSent) { b.enableSent = false; if (b is MonoBehaviour) CallMessage(b, "OnDisable"); }
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.owner == null || b.owner.asset || building > 0 || !b.owner.activeInHierarchy) return;
			if (b.enabled) Activate(b);
			else SendDisable(b);
		}

		internal static void SetActive(GameObject g, bool value)
		{
			if (g.self == value) return;
			bool was = g.activeInHierarchy;
			g.self = value;
			if (was != g.activeInHierarchy) ActivationChanged(g);
		}

		internal static void ActivationChanged(GameObject g)
		{
			if (g.asset || building > 0) return;
			bool active = g.activeInHierarchy;
			foreach (var h in Hierarchy(g, true).Where(h => h == g || h.activeSelf).ToList())
			{
				if (active && !h.activeInHierarchy) continue;
				foreach (var c in h.components.ToList())
				{
					if (c.destroyed) continue;
					if (active) Activate(c);
					else Deactivate(c);
				}
			}
		}

		public static IEnumerable<GameObject> Hierarchy(GameObject root, bool includeInactive)
		{
			if (root.destroyed || (!includeInactive && !root.activeInHierarchy)) yield break;
			yield return root;
			foreach (var child in root.transform.children.ToList())
				foreach (var g in Hierarchy(child.gameObject, includeInactive)) yield return g;
		}

		internal static void Keep(Object target)
		{
			var g = target as GameObject ?? (target as Component)?.gameObject;
			if (g != null) g.transform.root.gameObject.kept = true;
		}

		internal static void Destroy(Object target, float t) { destroyQueue.Add((target, Time.time + t)); }

		internal static void DestroyNow(Object target)
		{
			if (target.destroyed) return;
			var g = target as GameObject;
			if (g != null)
			{
				foreach (var child in g.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (var c in g.components.ToList()) DestroyComponent(c);
				g.destroyed = true;
				if (g.transform.parentTransform != null) g.transform.parentTransform.children.Remove(g.transform);
				objects.Remove(g);
				return;
			}
			var comp = target as Component;
			if (comp != null) { DestroyComponent(comp); comp.owner.components.Remove(comp); }
			else target.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			var b = c as Behaviour;
			if (b != null && !c.owner.asset)
			{
				SendDisable(b);
				if (b.awoken && b is MonoBehaviour) CallMessage(b, "OnDestroy");
			}
			c.destroyed = true;
			if (c is MonoBehaviour m) { StopCoroutines(m, x => true); invokes.RemoveAll(i => i.target == m); }
		}

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			if (typeof(GameObject).IsAssignableFrom(type)) return SceneObjects().Where(g => g.activeInHierarchy);
			return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed);
		}

		internal static GameObject Find(string path)
		{
			var parts = path.TrimStart('/').Split('/');
			foreach (var g in SceneObjects().Where(g => g.activeInHierarchy && g.name == parts[parts.Length - 1]))
			{
				var t = g.transform; bool match = true;
				for (int i = parts.Length - 2; i >= 0 && match; i--) { t = t.parentTransform; match = t != null && t.name == parts[i]; }
				if (match && (!path.StartsWith("/") || t.parentTransform == null)) return g;
			}
			return null;
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var go = original as GameObject ?? (original as Component)?.gameObject;
			if (go == null)
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				copy.name = original.name + "(Clone)";
				CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = null;
			Build(() =>
			{
				clone = CloneObject(go, map);
				clone.name = go.name + "(Clone)";
				foreach (var pair in map.ToList())
					if (pair.Key is Component)
						CopyFields(pair.Key, pair.Value, map);
				if (parent != null) clone.transform.SetParent(parent, false);
				if (position.HasValue) clone.transform.position = position.Value;
				if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			});
			return original is GameObject ? (Object)clone : (Object)map[original];
		}

		static GameObject CloneObject(GameObject source, Dictionary<object, object> map)
		{
			var g = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			g.self = source.self;
			map[source] = g;
			map[source.transform] = g.transform;
			foreach (var c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.owner = g;
				g.components.Add(copy);
				if (copy is Behaviour cb) { cb.enabled = ((Behaviour)c).enabled; }
				pendingActivation.Add(copy);
				map[c] = copy;
			}
			foreach (var child in source.transform.children)
			{
				var cc = CloneObject(child.gameObject, map);
				cc.transform.parentTransform = g.transform;
				g.transform.children.Add(cc.transform);
			}
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localScale = source.transform.localScale;
			g.transform.localRotation = source.transform.localRotation;
			return g;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (var t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.DeclaringType == typeof(Component) || f.DeclaringType == typeof(Behaviour) || f.DeclaringType == typeof(Transform)) continue;
					// As Unity's Instantiate, a script's clone gets its serialized fields; the engine's own components keep all their state.
					if (t.Assembly != typeof(Object).Assembly && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(to, CloneValue(f.GetValue(from), map));
				}
		}

		static object CloneValue(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			object mapped;
			if (map.TryGetValue(value, out mapped)) return mapped;
			var type = value.GetType();
			if (value is Material material) return new Material(material);
			if (value is Object) return value;
			// A listener set on a prefab, such as a button's onClick, calls the clone's component, as Unity's persistent listeners do.
			if (value is Delegate call && call.Target != null && map.TryGetValue(call.Target, out mapped)) return Delegate.CreateDelegate(type, mapped, call.Method);
			if (type.IsPrimitive || type.IsEnum || value is string || value is Delegate || type.IsValueType && !HasReferences(type)) return value;
			if (value is Array array)
			{
				var copy = Array.CreateInstance(type.GetElementType(), array.Length);
				map[value] = copy;
				for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && type.IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(type);
				map[value] = copy;
				foreach (var item in list) copy.Add(CloneValue(item, map));
				return copy;
			}
			if (value is IDictionary dictionary && type.IsGenericType)
			{
				var copy = (IDictionary)Activator.CreateInstance(type);
				map[value] = copy;
				foreach (DictionaryEntry e in dictionary) copy[e.Key] = CloneValue(e.Value, map);
				return copy;
			}
			if (type.Assembly == typeof(object).Assembly) return value;
			if (type.GetCustomAttribute<SerializableAttribute>() != null && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null || type.IsValueType)
			{
				var copy = type.IsValueType ? value : Activator.CreateInstance(type, true);
				if (!type.IsValueType) map[value] = copy;
				for (var t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(copy, CloneValue(f.GetValue(value), map));
				return copy;
			}
			return value;
		}

		static bool HasReferences(Type t)
		{
			return t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(f => !f.FieldType.IsPrimitive && !f.FieldType.IsEnum && (!f.FieldType.IsValueType || HasReferences(f.FieldType)));
		}

		// ---- messages ----
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name)
		{
			MethodInfo[] found;
			if (methodCache.TryGetValue((type, name), out found)) return found;
			var list = new List<MethodInfo>();
			for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition && !list.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition())));
			return methodCache[(type, name)] = list.ToArray();
		}

		internal static MethodInfo Method(Type type, string name) { return Methods(type, name).FirstOrDefault(); }

		static MethodInfo Pick(Type type, string name, bool hasValue)
		{
			var methods = Methods(type, name);
			return methods.FirstOrDefault(m => m.GetParameters().Length == (hasValue ? 1 : 0)) ?? methods.FirstOrDefault();
		}

		static void CallMessage(Component c, string name)
		{
			var m = Method(c.GetType(), name);
			if (m != null) Call(c, m, null, false);
		}

		/// <summary>Calls a method by name as Invoke and StartCoroutine do; an IEnumerator is returned to start.</summary>
		internal static object CallMethod(MonoBehaviour c, string name, object value, bool hasValue)
		{
			var m = Pick(c.GetType(), name, hasValue);
			if (m == null) { Debug.LogError("Trying to call method " + c.GetType().Name + "." + name + " but it does not exist."); return null; }
			return Invoke(c, m, value, hasValue);
		}

		internal static bool Send(GameObject g, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (!g.activeInHierarchy) return false;
			foreach (var c in g.components.OfType<MonoBehaviour>().ToList())
			{
				if (c.destroyed) continue;
				var m = Pick(c.GetType(), name, hasValue);
				if (m == null) continue;
				received = true;
				Call(c, m, value, hasValue);
			}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
			return received;
		}

		static void Call(Component c, MethodInfo m, object value, bool hasValue)
		{
			var result = Invoke(c, m, value, hasValue);
			if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine, m.Name);
		}

		static object Invoke(Component c, MethodInfo m, object value, bool hasValue)
		{
			var parameters = m.GetParameters();
			object[] args = new object[parameters.Length];
			if (parameters.Length == 1)
			{
				var pt = parameters[0].ParameterType;
				args[0] = !hasValue || value == null ? (parameters[0].HasDefaultValue ? parameters[0].DefaultValue : (pt.IsValueType ? Activator.CreateInstance(pt) : null))
					: pt.IsInstanceOfType(value) ? value : Convert.ChangeType(value, pt);
			}
			try { return m.Invoke(c, args); }
			catch (TargetInvocationException e) { Report(e.InnerException); return null; }
		}

		public static void Report(Exception e)
		{
			Exceptions.Add(e);
			Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		// ---- Invoke ----
		internal static void Invoke(MonoBehaviour target, string method, float time, float repeat) { invokes.Add(new InvokeEntry { target = target, method = method, time = Time.time + time, repeat = repeat }); }
		internal static void CancelInvoke(MonoBehaviour target, string method) { invokes.RemoveAll(i => i.target == target && (method == null || i.method == method)); }
		internal static bool IsInvoking(MonoBehaviour target, string method) { return invokes.Any(i => i.target == target && i.method == method); }

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (!owner.owner.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (var c in coroutines.Where(c => c.owner == owner && which(c)).ToList()) { c.done = true; coroutines.Remove(c); }
		}

		static void Step(Coroutine co)
		{
			while (true)
			{
				bool more;
				try { more = co.routine.MoveNext(); }
				catch (Exception e) { Report(e); more = false; }
				if (co.done) return;
				if (!more)
				{
					co.done = true; coroutines.Remove(co);
					// The coroutines that waited for it go on at once, as Unity's do.
					foreach (var waiting in coroutines.Where(c => c.waitFor == co).ToList()) Step(waiting);
					return;
				}
				var y = co.routine.Current;
				co.resumeFrame = Time.frameCount + 1; co.resumeTime = 0; co.endOfFrame = false; co.waitFor = null;
				if (y is WaitForSeconds w) co.resumeTime = Time.time + w.seconds;
				else if (y is WaitForEndOfFrame) { co.endOfFrame = true; co.resumeFrame = Time.frameCount; }
				else if (y is Coroutine nested) co.waitFor = nested;
				else if (y is IEnumerator inner) co.waitFor = StartCoroutine(co.owner, inner, null);
				if (co.waitFor != null && co.waitFor.done) continue;
				return;
			}
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (var co in coroutines.ToList())
			{
				if (co.done || co.endOfFrame != endOfFrame || co.resumeFrame > Time.frameCount) continue;
				if (co.owner.destroyed) { coroutines.Remove(co); continue; }
				if (co.waitFor != null ? !co.waitFor.done : Time.time < co.resumeTime) continue;
				Step(co);
			}
		}

		// ---- input ----
		/// <summary>A click: the mouse goes down on the object in one frame and up in the next, as a tap on its collider.</summary>
		public static void Click(GameObject g)
		{
			// The mouse position here is the object's world x and y, unlike Unity's
			// Input.mousePosition, which is in screen pixels.
			Input.mousePosition = new Vector3(g.transform.position.x, g.transform.position.y, 0);
			Input.Press(KeyCode.Mouse0);
			// OnMouseDown, OnMouseUp and OnMouseUpAsButton go to the object whether or not it has
			// a collider, unlike Unity, which sends them only to an object whose collider the
			// pointer ray hits.
			Send(g, "OnMouseDown", null, false, SendMessageOptions.DontRequireReceiver);
			Frame();
			Input.Release(KeyCode.Mouse0);
			Send(g, "OnMouseUp", null, false, SendMessageOptions.DontRequireReceiver);
			Send(g, "OnMouseUpAsButton", null, false, SendMessageOptions.DontRequireReceiver);
			// Buttons fire straight from Click in this stub, with no EventSystem, raycast or
			// Canvas, whereas Unity's Button answers pointer events that the EventSystem routes to
			// it.
			foreach (var button in g.GetComponents<UI.Button>()) if (button.interactable && button.enabled) button.onClick.Invoke();
			Frame();
		}

		public static void Key(KeyCode key) { Input.Press(key); Frame(); Input.Release(key); Frame(); }

		/// <summary>A contact between two objects: the trigger and collision messages each side's scripts take.</summary>
		public static void Touch(GameObject a, GameObject b)
		{
			Contact(a, b); Contact(b, a);
		}
		static void Contact(GameObject self, GameObject other)
		{
			var c3 = other.GetComponent<Collider>();
			var c2 = other.GetComponent<Collider2D>();
			// Trigger and collision messages both go to each side whatever isTrigger says and
			// whether the objects use 2D or 3D colliders, unlike Unity, which sends trigger
			// messages only when a collider is a trigger, collision messages only when neither is,
			// and keeps 2D and 3D physics apart.
			if (c3 != null) Send(self, "OnTriggerEnter", c3, true, SendMessageOptions.DontRequireReceiver);
			if (c2 != null) Send(self, "OnTriggerEnter2D", c2, true, SendMessageOptions.DontRequireReceiver);
			// A collision stops the body that runs into a solid collider, as a physics engine would.
			var body = self.GetComponent<Rigidbody>();
			if (body != null && c3 != null && !c3.isTrigger) body.Sleep();
			Send(self, "OnCollisionEnter", new Collision(other), true, SendMessageOptions.DontRequireReceiver);
			Send(self, "OnCollisionEnter2D", new Collision2D(other), true, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>The application goes to the background (true) or comes back (false), as the device tells Unity.</summary>
		public static void ApplicationPause(bool paused)
		{
			foreach (var b in Behaviours()) if (!b.destroyed && b.owner.activeInHierarchy) { var m = Pick(b.GetType(), "OnApplicationPause", true); if (m != null) Call(b, m, paused, true); }
		}

		/// <summary>An animation event: the clip's message sent to the animated object.</summary>
		public static void AnimationEvent(GameObject g, string method) { Send(g, method, null, false, SendMessageOptions.RequireReceiver); }
	}

	/// <summary>A component that moves under physics at each fixed step (the rigidbodies).</summary>
	public interface IPhysicsBody { void Step(float dt); }
	/// <summary>A component that says what it shows, for the player's `show`.</summary>
	public interface IDescribed { string Describe(); }
	/// <summary>A component that takes typed text, for the player's `type`.</summary>
	public interface ITypable { void Type(string text); }
}

// Stand-in for the Unity engine (no Unity here): objects, components and transforms, run headless by Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Headless;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		readonly int id = ++nextId;
		string objectName = "";
		internal bool destroyed;

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return objectName; }
		internal virtual void SetName(string value) { objectName = value; }
		public HideFlags hideFlags;
		public int GetInstanceID() { return id; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && this == null; }
		public override int GetHashCode() { return id; }
		/// <summary>
		/// Only the short type name is shown, as in Cube (GameObject), whereas Unity prints the
		/// full name, as in Cube (UnityEngine.GameObject).
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original) { return Engine.Clone(original, null, null, null); }
		public static Object Instantiate(Object original, Transform parent) { return Engine.Clone(original, null, null, parent); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Engine.Clone(original, position, rotation, parent); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Clone(original, null, null, parent); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Clone(original, position, rotation, null); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj != null) Engine.Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (obj != null) Engine.DestroyNow(obj); }
		/// <summary>
		/// The allowDestroyingAssets flag is ignored here, while Unity refuses to destroy an asset
		/// unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }
		public static void DontDestroyOnLoad(Object target) { Engine.Keep(target); }

		public static Object FindObjectOfType(Type type) { return Engine.FindObjects(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = Engine.FindObjects(type).ToList();
			var array = (Object[])Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) array[i] = found[i];
			return array;
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
	}

	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 52, HideAndDontSave = 61 }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform transformComponent;
		internal bool self = true;
		internal bool asset;
		internal bool kept;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transformComponent = (Transform)Engine.Attach(this, typeof(Transform));
			Engine.Register(this);
			foreach (var type in components) AddComponent(type);
		}

		public Transform transform { get { return transformComponent; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy
		{
			get { return self && (transformComponent.parentTransform == null || transformComponent.parentTransform.gameObject.activeInHierarchy); }
		}
		public bool isStatic;
		public void SetActive(bool value) { Engine.SetActive(this, value); }
		public bool CompareTag(string tag) { return this.tag == tag; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return Engine.Attach(this, type); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed); }
		public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
		public Component[] GetComponents(Type type) { return components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public Component GetComponentInChildren(Type type) { return Engine.Hierarchy(this, false).SelectMany(g => g.components).FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return Engine.Hierarchy(this, includeInactive).SelectMany(g => g.components).Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
		}
		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parent) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
			return default(T);
		}

		public void SendMessage(string methodName) { Engine.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.Send(this, methodName, value, true, options); }
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver, false); }
		public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver, true); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { BroadcastMessage(methodName, value, options, true); }
		void BroadcastMessage(string methodName, object value, SendMessageOptions options, bool hasValue)
		{
			bool received = false;
			foreach (var g in Engine.Hierarchy(this, false).ToList())
				received |= Engine.Send(g, methodName, value, hasValue, SendMessageOptions.DontRequireReceiver);
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name) { return Engine.Find(name); }
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		/// <summary>
		/// An undefined tag yields an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.SceneObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		internal GameObject owner;
		internal override string GetName() { return owner != null ? owner.name : base.GetName(); }
		internal override void SetName(string value) { if (owner != null) owner.name = value; else base.SetName(value); }
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public bool CompareTag(string tag) { return owner.tag == tag; }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return owner.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }
		public void BroadcastMessage(string methodName) { owner.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object value) { owner.BroadcastMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;
		internal bool awoken, enableSent, started;
		public bool enabled { get { return enabledValue; } set { if (enabledValue == value) return; enabledValue = value; Engine.EnabledChanged(this); } }
		public bool isActiveAndEnabled { get { return enabledValue && owner.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout = true;
		public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.Invoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
		public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var routine = Engine.CallMethod(this, methodName, value, value != null) as IEnumerator;
			return routine == null ? null : Engine.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.methodName == methodName); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.routine == routine); }
		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 worldPosition = position, worldScale = lossyScale;
			bool wasActive = owner.activeInHierarchy;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				position = worldPosition;
				var ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
			}
			if (wasActive != owner.activeInHierarchy) Engine.ActivationChanged(owner);
		}
		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }
		/// <summary>
		/// World rotation is just the local rotation here, with the parents' rotations left out,
		/// whereas Unity combines the rotations of all parents.
		/// </summary>
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
		public Vector3 eulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		/// <summary>
		/// These are fixed world axes whatever the rotation, while Unity turns them by the
		/// transform's rotation.
		/// </summary>
		public Vector3 up { get { return Vector3.up; } }
		public Vector3 right { get { return Vector3.right; } }
		public Vector3 forward { get { return Vector3.forward; } }
		/// <summary>
		/// Rotation is not applied here, only position and combined scale, whereas Unity also
		/// rotates the point; for example, with position (1, 0, 0) and lossyScale (2, 2, 2), the
		/// point (1, 1, 0) maps to (3, 2, 0).
		/// </summary>
		public Vector3 TransformPoint(Vector3 p) { return position + Vector3.Scale(lossyScale, p); }
		/// <summary>
		/// The direction comes back unchanged here, while Unity rotates it by the transform's
		/// rotation.
		/// </summary>
		public Vector3 TransformDirection(Vector3 d) { return d; }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var s = lossyScale; var d = p - position;
			return new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
		}
		/// <summary>
		/// The move is always along world axes here, whereas Unity's default is Space.Self, which
		/// first turns the translation by the rotation.
		/// </summary>
		public void Translate(Vector3 translation) { position += translation; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		/// <summary>
		/// relativeTo is ignored, so Space.Self also moves along world axes here.
		/// </summary>
		public void Translate(Vector3 translation, Space relativeTo) { Translate(translation); }
		/// <summary>
		/// Rotating adds the angles to the stored triple here, while Unity composes the rotation in
		/// local space.
		/// </summary>
		public void Rotate(Vector3 eulers) { eulerAngles += eulers; }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

		public int childCount { get { return children.Count; } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public Transform GetChild(int index) { return children[index]; }
		public Transform Find(string n)
		{
			Transform current = this;
			foreach (var part in n.Split('/'))
			{
				current = current.children.FirstOrDefault(c => c.name == part);
				if (current == null) return null;
			}
			return current;
		}
		public Transform FindChild(string n) { return Find(n); }
		public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentTransform) if (t == p) return true; return false; }
		/// <summary>
		/// A root transform reports 0 here, and the sibling-order calls below leave it as it is,
		/// whereas Unity orders root transforms within their scene.
		/// </summary>
		public int GetSiblingIndex() { return parentTransform == null ? 0 : parentTransform.children.IndexOf(this); }
		public void SetAsLastSibling() { if (parentTransform != null) { parentTransform.children.Remove(this); parentTransform.children.Add(this); } }
		public void SetAsFirstSibling() { if (parentTransform != null) { parentTransform.children.Remove(this); parentTransform.children.Insert(0, this); } }
		public void DetachChildren() { foreach (var c in children.ToList()) c.parent = null; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public enum Space { World, Self }

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		/// <summary>
		/// Only the type's constructor runs here, private ones included, while Unity also calls
		/// Awake and OnEnable on the new instance.
		/// </summary>
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
	}
}

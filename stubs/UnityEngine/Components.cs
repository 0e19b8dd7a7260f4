// Stand-in for the Unity engine's built-in components and assets. They hold what is set on them; no renderer,
// physics engine, audio device or animation state machine stands behind them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Headless;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done, endOfFrame;
		internal int resumeFrame;
		internal float resumeTime;
		internal Coroutine waitFor;
	}
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	/// <summary>
	/// A load here is always reported as done with progress 1, whereas Unity reports progress while
	/// the asset loads.
	/// </summary>
	public class AsyncOperation : YieldInstruction { public bool isDone { get { return true; } } public float progress { get { return 1f; } } }
	public class ResourceRequest : AsyncOperation { public Object asset { get; internal set; } }

	public class UnityException : Exception { public UnityException() { } public UnityException(string message) : base(message) { } }
	public class UnassignedReferenceException : Exception { public UnassignedReferenceException() { } public UnassignedReferenceException(string message) : base(message) { } }

	// ---- inspector attributes ----
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	public class PropertyAttribute : Attribute { }
	public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
	public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
	public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
	public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
	public sealed class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
	public sealed class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
	public sealed class ContextMenuItemAttribute : PropertyAttribute { public ContextMenuItemAttribute(string name, string function) { } }
	public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
	public sealed class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
	public sealed class ExecuteInEditMode : Attribute { }
	public sealed class DisallowMultipleComponent : Attribute { }
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}

	// ---- assets ----
	public class Texture : Object { public int width = 1, height = 1; }
	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// Any non-empty array counts as loaded and the size stays as it was; Unity decodes PNG or
		/// JPG data, resizes the texture and returns false for bad data.
		/// </summary>
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
	}
	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / 100f, rect.height / 100f, 0)); } }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		/// <summary>
		/// The pivot and pixelsPerUnit are ignored, so bounds always use 100 pixels per unit,
		/// unlike Unity.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" }; }
	}
	public class Material : Object { public Color color = Color.white; public Material() { } public Material(Material source) { color = source.color; } }
	public class Mesh : Object { }
	public class TextAsset : Object { public string text = ""; public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } } }
	public class Font : Object { }
	public class AudioClip : Object { public float length = 1f; }
	public class AnimationClip : Object { public float length = 1f; }
	public class RuntimeAnimatorController : Object { }
	public class PhysicMaterial : Object { }

	// ---- rendering ----
	public class Renderer : Component
	{
		public bool enabled = true;
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public string sortingLayerName = "Default";
		public int sortingOrder, sortingLayerID;
		public Material material = new Material(), sharedMaterial;
		public Material[] materials { get { return new[] { material }; } set { material = value.FirstOrDefault(); } }
		/// <summary>
		/// Bounds come from position and lossy scale rather than a mesh, unlike Unity.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class MeshFilter : Component { public Mesh mesh, sharedMesh; }
	public class SpriteRenderer : Renderer, IDescribed
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
		public string Describe() { return "sprite " + (sprite != null ? sprite.name : "none") + (color != Color.white ? " " + color : ""); }
	}
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	public class TextMesh : Component, IDescribed
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
		public float characterSize = 1f;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public Font font;
		public string Describe() { return "text \"" + text + "\"" + (color != Color.white ? " " + color : ""); }
	}
	public class Light : Behaviour { public Color color = Color.white; public float intensity = 1f; }

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	/// <summary>A camera maps screen to world one to one.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f, fieldOfView = 60f, depth, aspect = 16f / 9f;
		public bool orthographic = true;
		public Color backgroundColor;
		public CameraClearFlags clearFlags;
		public int cullingMask = -1;
		public static Camera main { get { return Engine.SceneObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); } }
		public static Camera[] allCameras { get { return Object.FindObjectsOfType<Camera>(); } }
		public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
		public Vector3 WorldToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
		public Vector3 ViewportToWorldPoint(Vector3 p) { return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z); }
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(new Vector3(p.x, p.y, transform.position.z), Vector3.forward); }
	}

	// ---- physics: colliders hit by raycasts inside their bounds; contacts come from the player ----
	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
		/// <summary>
		/// The ray's direction is ignored: the hit requires the ray's origin to lie inside the
		/// bounds, and distance is the z gap. Unity casts along the direction.
		/// </summary>
		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			float distance = transform.position.z - ray.origin.z;
			if (!enabled || !gameObject.activeInHierarchy || !bounds.Contains(ray.origin) || distance < 0 || distance > maxDistance) return false;
			hit.collider = this; hit.point = new Vector3(ray.origin.x, ray.origin.y, transform.position.z);
			hit.distance = distance;
			return true;
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(transform.lossyScale, size)); } }
	}
	public class SphereCollider : Collider
	{
		public Vector3 center; public float radius = 0.5f;
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), transform.lossyScale * radius * 2f); } }
	}
	public class MeshCollider : Collider { }
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(offset), Vector3.Scale(transform.lossyScale, size)); } }
	}
	public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
	public class PolygonCollider2D : Collider2D { }

	public static class Physics
	{
		public static bool Raycast(Ray ray, float maxDistance) { RaycastHit hit; return Raycast(ray, out hit, maxDistance); }
		public static bool Raycast(Ray ray) { return Raycast(ray, Mathf.Infinity); }
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, Mathf.Infinity); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			// This returns the first collider found that the ray hits, not the nearest one as
			// Unity does.
			foreach (var c in Object.FindObjectsOfType<Collider>())
				if (c.Raycast(ray, out hit, maxDistance)) return true;
			hit = new RaycastHit();
			return false;
		}
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public enum ForceMode2D { Force, Impulse }
	/// <summary>Velocity and forces move the position at each fixed step; gravity when useGravity.</summary>
	public class Rigidbody : Component, IPhysicsBody
	{
		public Vector3 velocity;
		public float mass = 1f, drag;
		public bool useGravity = true, isKinematic;
		bool sleeping;
		/// <summary>A body at rest, on what a contact stopped it on, stays until a force moves it.</summary>
		public void Sleep() { sleeping = true; velocity = Vector3.zero; }
		public void WakeUp() { sleeping = false; }
		public bool IsSleeping() { return sleeping; }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		/// <summary>
		/// Acceleration is divided by mass here, while Unity's Acceleration ignores mass.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode) { sleeping = false; velocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? force / (mode == ForceMode.Impulse ? mass : 1f) : force / mass * Time.fixedDeltaTime; }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void Step(float dt)
		{
			if (isKinematic || sleeping) return;
			// Drag is not applied, and gravity is the fixed gravity3 value, unlike Unity.
			if (useGravity) velocity += Physics2D.gravity3 * dt;
			transform.position += velocity * dt;
		}
	}
	public class Rigidbody2D : Component, IPhysicsBody
	{
		public Vector2 velocity;
		public float mass = 1f, gravityScale = 1f, drag, angularVelocity;
		public bool isKinematic;
		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
		public void AddForce(Vector2 force, ForceMode2D mode) { velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime; }
		public void Step(float dt)
		{
			if (isKinematic) return;
			// Drag and angularVelocity have no effect in this stub, unlike Unity.
			velocity += Physics2D.gravity * gravityScale * dt;
			transform.position += (Vector3)(velocity * dt);
		}
	}
	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);
		internal static Vector3 gravity3 { get { return new Vector3(0, -9.81f, 0); } }
	}
	public class Collision
	{
		public Collision(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; private set; }
		public Transform transform { get { return gameObject.transform; } }
		public Collider collider { get { return gameObject.GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
	}
	public class Collision2D
	{
		public Collision2D(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; private set; }
		public Transform transform { get { return gameObject.transform; } }
		public Collider2D collider { get { return gameObject.GetComponent<Collider2D>(); } }
	}

	// ---- animation: parameters and triggers recorded, no state machine ----
	public class Animator : Behaviour, IDescribed
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;
		public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public readonly List<string> triggers = new List<string>();
		public string playing;
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		/// <summary>
		/// Each call adds another entry and ResetTrigger removes only one, whereas in Unity a
		/// trigger is a single flag.
		/// </summary>
		public void SetTrigger(string name) { triggers.Add(name); }
		public void ResetTrigger(string name) { triggers.Remove(name); }
		public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) && v is int i ? i : 0; }
		public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float f ? f : 0f; }
		public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool b && b; }
		public void Play(string stateName) { playing = stateName; }
		public void Play(string stateName, int layer) { playing = stateName; }
		public void Play(string stateName, int layer, float normalizedTime) { playing = stateName; }
		public string Describe() { return "animator " + string.Join(" ", parameters.Select(p => p.Key + "=" + p.Value)) + (playing != null ? " playing " + playing : ""); }
	}
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool isPlaying { get; private set; }
		public bool Play() { isPlaying = clip != null; return isPlaying; }
		/// <summary>
		/// This reports playing and returns true for any name, whereas Unity returns false when no
		/// animation has that name.
		/// </summary>
		public bool Play(string animation) { isPlaying = true; return true; }
		public void Stop() { isPlaying = false; }
	}

	// ---- audio: playing logs the clip's name ----
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, time;
		public bool loop, mute, playOnAwake = true;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop or Pause, whereas in Unity it turns false when the clip
		/// ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; if (clip != null) Console.WriteLine("[sound] " + clip.name); }
		public void PlayOneShot(AudioClip c) { if (c != null) Console.WriteLine("[sound] " + c.name); }
		public void PlayOneShot(AudioClip c, float volumeScale) { PlayOneShot(c); }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}
	public class AudioListener : Behaviour { public static float volume = 1f; public static bool pause; }

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool loop;
		/// <summary>
		/// Only the playing flag changes here; nothing is emitted, and Emit and Clear do nothing,
		/// unlike Unity.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Play(bool withChildren) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Stop(bool withChildren) { isPlaying = false; }
		public void Emit(int count) { }
		public void Clear() { }
	}

	// ---- network: a ping contacts only the host of the setting GAME_PING_HOST, this machine by default ----
	public sealed class Ping
	{
		readonly System.Threading.Tasks.Task<System.Net.NetworkInformation.PingReply> reply;
		public Ping(string address)
		{
			var host = Environment.GetEnvironmentVariable("GAME_PING_HOST") ?? "127.0.0.1";
			this.ip = address;
			reply = new System.Net.NetworkInformation.Ping().SendPingAsync(host, 2000);
			// Frames run faster than real time: the answer (or the time-out) is awaited here, so it comes in the first frame.
			try { reply.Wait(); } catch (AggregateException) { }
		}
		public string ip { get; private set; }
		public bool isDone { get { return reply.IsCompleted; } }
		public int time
		{
			get { return reply.IsCompletedSuccessfully && reply.Result.Status == System.Net.NetworkInformation.IPStatus.Success ? (int)reply.Result.RoundtripTime : -1; }
		}
	}
	/// <summary>Reads file:// URLs.</summary>
	public class WWW : IDisposable
	{
		public WWW(string url)
		{
			this.url = url;
			// The file is read during construction, so isDone is always true, whereas Unity
			// downloads asynchronously.
			try { bytes = System.IO.File.ReadAllBytes(new Uri(url).LocalPath); }
			catch (Exception e) { error = e.Message; bytes = new byte[0]; }
		}
		public string url { get; private set; }
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { var t = new Texture2D(); t.name = System.IO.Path.GetFileName(url); t.LoadImage(bytes); return t; } }
		public void Dispose() { }
	}

	// ---- the on-screen keyboard: its text and done come from the player's `type` ----
	public class TouchScreenKeyboard
	{
		public static TouchScreenKeyboard current;
		public string text = "";
		public bool active = true, done;
		public static TouchScreenKeyboard Open(string text) { return current = new TouchScreenKeyboard { text = text }; }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type) { return Open(text); }
		public static bool hideInput;
	}
	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }
}

// Stand-in of Unity's objects and components: only what the game's scripts and plug-ins call.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) => o is not null && !o.destroyed;
		public static bool operator ==(Object a, Object b) => !a || !b ? !a && !b : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

		/// <summary>Copies a GameObject, or a component's GameObject, into the scene; returns the copy of what was passed.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var source = original as GameObject ?? ((Component)original).gameObject;
			var copy = Host.Copy(source, null);
			// The copy is always made active and the rotation argument is ignored, whereas Unity
			// keeps the original's active state and applies the rotation.
			copy.activeSelf = true;
			copy.transform.position = position;
			return original is GameObject ? copy : copy.components[source.components.IndexOf((Component)original)];
		}

		public static void Destroy(Object obj) => Host.destroyQueue.Add(obj);
		public static void DontDestroyOnLoad(Object target) => (target as GameObject ?? ((Component)target).gameObject).keep = true;
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		internal bool keep;
		internal List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public GameObject gameObject => this;
		public void SetActive(bool value) => activeSelf = value;
		public bool active => activeInHierarchy;
		public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		public Renderer renderer => GetComponent<Renderer>();
		public Collider2D collider2D => GetComponent<Collider2D>();

		public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);
		public T[] GetComponents<T>() where T : Component => components.FindAll(c => c is T).ConvertAll(c => (T)c).ToArray();
		public Component GetComponent(string type) => components.Find(c => c.GetType().Name == type);

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		/// <summary>Calls the named method on each script of an active object; one without parameters is called even when a value is sent.</summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy)
				return;
			bool received = false;
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour mb && Host.Call(mb, methodName, value))
					received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Host.Say("error: SendMessage " + methodName + " has no receiver on " + name);
		}

		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		/// <summary>
		/// A tag that isn't defined gives null or an empty array in this stub, unlike Unity, which
		/// throws for it.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Host.objects.Find(o => o.tag == tag && o.activeInHierarchy);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.FindAll(o => o.tag == tag && o.activeInHierarchy).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public Renderer renderer => gameObject.renderer;
		public Collider2D collider2D => gameObject.collider2D;
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public AudioSource audio => GetComponent<AudioSource>();
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public Component GetComponent(string type) => gameObject.GetComponent(type);
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(methodName, value, options);
		internal virtual Component Clone() => (Component)MemberwiseClone();
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		/// <summary>Setting the parent keeps the world position.</summary>
		public Transform parent
		{
			get => parentTransform;
			set
			{
				var world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		/// <summary>The parent's position plus localPosition; rotation and scale do not compose.</summary>
		public Vector3 position
		{
			get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform is null ? value : value - parentTransform.position;
		}

		public Transform Find(string childName) => children.Find(c => c.gameObject.name == childName);
		public void Rotate(Vector3 eulers) => localEulerAngles += eulers;

		internal override Component Clone()
		{
			var t = (Transform)base.Clone();
			t.parentTransform = null;
			t.children = new List<Transform>();
			return t;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.invokes.Add(new Host.Timer { target = this, method = methodName, due = Host.now + time, repeat = repeatRate });
		public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(t => t.target == this && t.method == methodName);

		/// <summary>Runs the routine to its first yield now; it goes on one step a frame.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			if (Host.Step(this, routine))
				Host.routines.Add((this, routine));
		}

		public static void print(object message) => Host.Say(message?.ToString());

		internal override Component Clone()
		{
			var c = (MonoBehaviour)base.Clone();
			c.started = false;
			return c;
		}
	}

	public class Renderer : Behaviour
	{
		public Material material = new Material();

		internal override Component Clone()
		{
			var r = (Renderer)base.Clone();
			r.material = (Material)material.MemberwiseCopy();
			return r;
		}
	}

	public class Material
	{
		public Texture mainTexture;
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		/// <summary>
		/// The property name is ignored and the main texture's offset is always set, whereas Unity
		/// sets the offset of the named property.
		/// </summary>
		public void SetTextureOffset(string propertyName, Vector2 offset) => mainTextureOffset = offset;
		internal object MemberwiseCopy() => MemberwiseClone();
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	/// <summary>Art is a blank placeholder that carries its name.</summary>
	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class Texture : Object
	{
		public int width, height;
		public Texture(string name, int width, int height) { this.name = name; this.width = width; this.height = height; }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Host.Say("sound " + clip?.name);
		public void Play() => Host.Say("music play " + clip?.name);
		public void Stop() => Host.Say("music stop " + clip?.name);
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1;
		public bool isKinematic;
		public bool fixedAngle;
		internal float spin;
		public void AddTorque(float torque) => spin += torque;
	}

	public class Rigidbody : Component
	{
		internal Vector3 velocity;

		/// <summary>Pushes the body away from the point with the force applied over one physics step.</summary>
		public void AddExplosionForce(float force, Vector3 position, float radius)
		{
			// The radius is ignored and the push doesn't weaken with distance, unlike Unity, where
			// the force falls off toward the radius and nothing beyond it is moved.
			var away = transform.position - position;
			if (away.magnitude > 0)
				velocity = velocity + away / away.magnitude * force * 0.02f;
		}
	}

	public struct ContactPoint2D
	{
		public Vector2 point;
	}

	public class Collision2D
	{
		public Collider2D collider;
		public ContactPoint2D[] contacts;
		public Vector2 relativeVelocity;
	}

	/// <summary>An orthographic camera.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

		public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var v = ScreenToViewportPoint(p);
			var c = transform.position;
			return new Vector3(c.x + (v.x * 2 - 1) * orthographicSize * Screen.width / Screen.height, c.y + (v.y * 2 - 1) * orthographicSize, c.z + p.z);
		}
	}
}

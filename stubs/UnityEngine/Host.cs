// Host side of the engine stand-in: Unity's own part that the example and the tests drive. It keeps the scene,
// runs the frame loop (Start, Update, bodies, Invokes, coroutines, Destroy, LoadLevel), passes on input and
// contacts, and prints one line for what a player would see or hear that nothing else shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public const float frameTime = 1 / 60f;
		public static List<string> log = new List<string>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		internal static List<Timer> invokes = new List<Timer>();
		internal static List<(MonoBehaviour script, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static int pendingLevel = -1;
		internal static double now;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal class Timer
		{
			public MonoBehaviour target;
			public string method;
			public double due;
			public float repeat;
		}

		public static void Register(int level, Action build) => scenes[level] = build;

		public static void Reset()
		{
			objects.Clear();
			invokes.Clear();
			routines.Clear();
			destroyQueue.Clear();
			log.Clear();
			pendingLevel = -1;
			now = 0;
			Time.timeScale = 1;
			Screen.width = 1920;
			Screen.height = 1080;
			PlayerPrefs.DeleteAll();
			Input.axes.Clear();
			Input.mouseHeld = false;
			Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f);
			ClearInput();
			Random.rng = new System.Random(1);
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		}

		public static void Start(int level)
		{
			Application.loadedLevel = level;
			scenes[level]();
			Say("scene " + level + " loaded");
		}

		public static void Say(string line)
		{
			Console.WriteLine(line);
			log.Add(line);
		}

		/// <summary>One frame of 1/60 s.</summary>
		public static void Frame()
		{
			Time.deltaTime = frameTime * Time.timeScale;
			now += Time.deltaTime;
			var scripts = Begin();
			foreach (var s in scripts)
				if (s.started && Live(s))
					Call(s, "Update", null);
			Move();
			foreach (var t in invokes.OrderBy(t => t.due).ToArray())
				if (t.due <= now && invokes.Contains(t))
				{
					if (t.repeat > 0)
						t.due += t.repeat;
					else
						invokes.Remove(t);
					if (!t.target.destroyed)
						Call(t.target, t.method, null);
				}
			foreach (var r in routines.ToArray())
				if (r.script.destroyed || !Step(r.script, r.routine))
					routines.Remove(r);
			foreach (var o in destroyQueue.ToArray())
				if (o is GameObject g)
					DestroyTree(g);
				else if (o is Component c && c)
				{
					c.destroyed = true;
					c.gameObject.components.Remove(c);
				}
			destroyQueue.Clear();
			ClearInput();
			if (pendingLevel >= 0)
				Load();
		}

		/// <summary>Start for the live scripts that have not had it; returns the scripts of the scene.</summary>
		static MonoBehaviour[] Begin()
		{
			var scripts = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();
			foreach (var s in scripts)
				if (!s.started && Live(s))
				{
					s.started = true;
					Call(s, "Start", null);
				}
			return scripts;
		}

		public static void Wait(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / frameTime); i++)
				Frame();
		}

		static bool Live(MonoBehaviour s) => !s.destroyed && s.enabled && s.gameObject.activeInHierarchy;

		static void Move()
		{
			foreach (var o in objects.Where(o => o.activeInHierarchy).ToArray())
			{
				var t = o.transform;
				var body = o.GetComponent<Rigidbody2D>();
				if (body && !body.isKinematic)
				{
					body.velocity.y -= 9.81f * body.gravityScale * Time.deltaTime;
					t.position = t.position + (Vector3)body.velocity * Time.deltaTime;
					t.localEulerAngles.z += body.spin * Time.deltaTime;
				}
				var rigid = o.GetComponent<Rigidbody>();
				if (rigid)
				{
					rigid.velocity.y -= 9.81f * Time.deltaTime;
					t.position = t.position + rigid.velocity * Time.deltaTime;
				}
			}
		}

		static void Load()
		{
			int level = pendingLevel;
			pendingLevel = -1;
			foreach (var o in objects.ToArray())
				if (!o.destroyed && !Kept(o))
					DestroyTree(o);
			Start(level);
			foreach (var o in objects.ToArray())
				o.SendMessage("OnLevelWasLoaded", level, SendMessageOptions.DontRequireReceiver);
			Begin();
		}

		static bool Kept(GameObject o) => o.keep || o.transform.parent is not null && Kept(o.transform.parent.gameObject);

		static void DestroyTree(GameObject o)
		{
			foreach (var child in o.transform.children.ToArray())
				DestroyTree(child.gameObject);
			o.transform.parent = null;
			o.destroyed = true;
			o.components.ForEach(c => c.destroyed = true);
			objects.Remove(o);
			invokes.RemoveAll(t => t.target.destroyed);
		}

		/// <summary>Calls a script's method by name, of any visibility; false when it has none.</summary>
		internal static bool Call(MonoBehaviour script, string name, object value)
		{
			var key = (script.GetType(), name);
			if (!methods.TryGetValue(key, out var method))
			{
				for (var type = key.Item1; method is null && type != typeof(MonoBehaviour); type = type.BaseType)
					method = type.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(m => m.Name == name);
				methods[key] = method;
			}
			if (method is null)
				return false;
			try
			{
				method.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				Error(e.InnerException, script, name);
			}
			return true;
		}

		internal static bool Step(MonoBehaviour script, IEnumerator routine)
		{
			try
			{
				return routine.MoveNext();
			}
			catch (Exception e)
			{
				Error(e, script, "coroutine");
				return false;
			}
		}

		static void Error(Exception e, MonoBehaviour script, string where) => Say("error: " + e.GetType().Name + ": " + e.Message + " in " + script.GetType().Name + "." + where);

		internal static GameObject Copy(GameObject source, Transform parent)
		{
			var copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
			copy.components.Clear();
			foreach (var c in source.components)
			{
				var k = c.Clone();
				k.gameObject = copy;
				copy.components.Add(k);
			}
			copy.transform = (Transform)copy.components[0];
			var local = copy.transform.localPosition;
			copy.transform.parent = parent;
			copy.transform.localPosition = local;
			foreach (var child in source.transform.children)
				Copy(child.gameObject, copy.transform);
			return copy;
		}

		/// <summary>Takes an object the host made, with its children, out of the scene, to be copied by Instantiate.</summary>
		public static GameObject Prefab(GameObject o)
		{
			objects.Remove(o);
			foreach (var child in o.transform.children)
				Prefab(child.gameObject);
			return o;
		}

		/// <summary>An object of the scene by name, or a path of names from it down its children; active ones first.</summary>
		public static GameObject Find(string path)
		{
			var names = path.Split('/');
			var o = objects.Find(g => g.name == names[0] && g.activeInHierarchy) ?? objects.Find(g => g.name == names[0]);
			for (int i = 1; o && i < names.Length; i++)
				o = o.transform.Find(names[i])?.gameObject;
			return o;
		}

		static void ClearInput()
		{
			Input.keys.Clear();
			Input.buttons.Clear();
			Input.touches.Clear();
			Input.mouseDown = Input.mouseUp = false;
		}

		public static void Key(KeyCode key)
		{
			Input.keys.Add(key);
			Frame();
		}

		public static void Button(string name)
		{
			Input.buttons.Add(name);
			Frame();
		}

		/// <summary>The axis keeps its value until it is set again.</summary>
		public static void Axis(string name, float value)
		{
			Input.axes[name] = value;
			Frame();
		}

		/// <summary>count fingers touch down for a frame at a viewport point.</summary>
		public static void Touch(float x, float y, int count = 1)
		{
			for (int i = 0; i < count; i++)
				Input.touches.Add(new Touch { phase = TouchPhase.Began, position = new Vector2(x * Screen.width, y * Screen.height) });
			Frame();
		}

		/// <summary>Press on the object, a frame, release on it.</summary>
		public static void Click(GameObject o)
		{
			Press(o);
			Release(o);
		}

		/// <summary>A finger presses on the object at one viewport point, moves to another in the given time, releases there.</summary>
		public static void Drag(GameObject o, Vector2 from, Vector2 to, float seconds)
		{
			Input.mousePosition = new Vector3(from.x * Screen.width, from.y * Screen.height);
			Input.touches.Add(new Touch { phase = TouchPhase.Began, position = Input.mousePosition });
			Press(o);
			int frames = Math.Max(1, (int)Math.Round(seconds / frameTime));
			for (int i = 1; i <= frames; i++)
			{
				var p = Vector3.Lerp(from, to, i / (float)frames);
				Input.mousePosition = new Vector3(p.x * Screen.width, p.y * Screen.height);
				Frame();
			}
			Release(o);
		}

		static void Press(GameObject o)
		{
			Input.mouseDown = Input.mouseHeld = true;
			o.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
			Frame();
		}

		static void Release(GameObject o)
		{
			Input.mouseUp = true;
			Input.mouseHeld = false;
			o.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
			o.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
			Frame();
		}

		/// <summary>
		/// a gets OnTriggerEnter2D or OnTriggerExit2D (where one of them has a trigger) or OnCollisionEnter2D (where
		/// neither has), with b's collider, when both are active with enabled colliders; then a frame.
		/// </summary>
		public static bool Contact(GameObject a, GameObject b, string message, Vector2 velocity = default)
		{
			bool trigger = message != "OnCollisionEnter2D";
			var mine = a.GetComponents<Collider2D>().Where(c => c.enabled && (trigger || !c.isTrigger)).ToArray();
			var theirs = b.GetComponents<Collider2D>().Where(c => c.enabled && (trigger || !c.isTrigger)).OrderBy(c => !c.isTrigger).FirstOrDefault();
			if (!a.activeInHierarchy || !b.activeInHierarchy || mine.Length == 0 || !theirs || trigger && !theirs.isTrigger && !mine.Any(c => c.isTrigger))
			{
				Say("no contact of " + a.name + " with " + b.name);
				return false;
			}
			object arg = trigger ? theirs : new Collision2D { collider = theirs, relativeVelocity = velocity, contacts = new[] { new ContactPoint2D { point = b.transform.position } } };
			a.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Frame();
			return true;
		}
	}
}

// Stand-in for the Unity engine's player loop, the part a host program drives: the scene, prefabs and
// Instantiate, Awake, UnityScript's Main, Update, coroutines, the physics step, trigger messages and
// end-of-frame destruction. Each frame is a fixed 1/60 s of real time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public const float step = 1f / 60f;
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Object> doomed = new List<Object>();
		/// <summary>The name of every clip played, in order; the host clears it when it likes.</summary>
		public static readonly List<string> sounds = new List<string>();
		private static readonly List<Routine> routines = new List<Routine>();
		private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		private static int frame;
		private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		private class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float wakeAt;
			public int wakeFrame;
		}

		/// <summary>Empties the scene and sets the clock, time scale and input back to the start.</summary>
		public static void Reset()
		{
			scene.Clear();
			doomed.Clear();
			sounds.Clear();
			routines.Clear();
			touching.Clear();
			frame = 0;
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
			Input.keys.Clear();
			Input.buttons.Clear();
			Input.axes.Clear();
		}

		/// <summary>Takes an object and its children out of the scene: it is only ever copied.</summary>
		public static void MakePrefab(GameObject root)
		{
			foreach (GameObject go in Tree(root))
				scene.Remove(go);
		}

		/// <summary>Wakes every script of the scene, as loading it does.</summary>
		public static void LoadScene()
		{
			foreach (GameObject go in scene.ToList())
				Awake(go);
		}

		/// <summary>One frame.</summary>
		public static void Step()
		{
			frame++;
			Time.realtimeSinceStartup += step;
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> live = Live<MonoBehaviour>().FindAll(s => s.enabled);
			foreach (MonoBehaviour s in live.Where(s => !s.mainDone))
			{
				s.mainDone = true;
				Call(s, "Main");
			}
			foreach (MonoBehaviour s in live)
				if (s && s.enabled && s.gameObject.activeInHierarchy) Call(s, "Update");
			foreach (Routine r in routines.ToList())
			{
				if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
				else if (Time.time >= r.wakeAt && frame >= r.wakeFrame) Advance(r);
			}
			foreach (Rigidbody body in Live<Rigidbody>())
				body.Step(Time.deltaTime);
			Triggers();
			EndFrame();
		}

		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = Copy(source, null, copies);
			foreach (KeyValuePair<Object, Object> pair in copies)
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, copies);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (GameObject go in Tree(copy))
				scene.Add(go);
			foreach (GameObject go in Tree(copy))
				Awake(go);
			return copies[original];
		}

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Advance(r);
		}

		private static void Advance(Routine r)
		{
			if (!r.body.MoveNext())
			{
				routines.Remove(r);
				return;
			}
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.wakeAt = wait == null ? 0 : Time.time + wait.seconds;
			r.wakeFrame = frame + 1;
		}

		private static IEnumerable<GameObject> Tree(GameObject root)
		{
			yield return root;
			foreach (Transform child in root.transform.children.ToList())
				foreach (GameObject go in Tree(child.gameObject))
					yield return go;
		}

		private static List<T> Live<T>() where T : Component
		{
			return scene.Where(go => go && go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToList();
		}

		private static void Awake(GameObject go)
		{
			foreach (MonoBehaviour s in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (s.awoken) continue;
				s.awoken = true;
				Call(s, "Awake");
			}
		}

		private static void Call(MonoBehaviour s, string message, params object[] args)
		{
			MethodInfo m;
			if (!messages.TryGetValue((s.GetType(), message), out m))
				messages[(s.GetType(), message)] = m = s.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args.Select(a => a.GetType()).ToArray(), null);
			if (m == null) return;
			try { m.Invoke(s, args); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}

		/// <summary>
		/// Copies an object tree with fresh scripts (their initialisers run), then the fields that the
		/// engine keeps for each component.
		/// </summary>
		private static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject();
			copy.name = source.name;
			copy.tag = source.tag;
			copy.active = source.active;
			copies[source] = copy;
			foreach (Component c in source.components)
			{
				Component made = c is Transform ? copy.transform : (Component)Activator.CreateInstance(c.GetType());
				if (!(c is Transform)) copy.Attach(made);
				copies[c] = made;
			}
			if (!ReferenceEquals(parent, null)) copy.transform.parent = parent;
			foreach (Transform child in source.transform.children)
				Copy(child.gameObject, copy.transform, copies);
			return copy;
		}

		/// <summary>
		/// Public numbers, bools, strings, vectors, engine objects and arrays of them; references into
		/// the copied tree point at the copies.
		/// </summary>
		private static void CopyFields(Object from, Object to, Dictionary<Object, Object> copies)
		{
			foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
				if (f.IsInitOnly || !(t.IsPrimitive || t == typeof(string) || t == typeof(Vector3) || t == typeof(Quaternion) || typeof(Object).IsAssignableFrom(t))) continue;
				object value = f.GetValue(from);
				if (value is System.Array items)
				{
					System.Array copied = System.Array.CreateInstance(t, items.Length);
					for (int i = 0; i < items.Length; i++) copied.SetValue(Remap(items.GetValue(i), copies), i);
					value = copied;
				}
				f.SetValue(to, Remap(value, copies));
			}
		}

		private static object Remap(object value, Dictionary<Object, Object> copies)
		{
			Object copy;
			return value is Object o && copies.TryGetValue(o, out copy) ? copy : value;
		}

		/// <summary>
		/// Two colliders, one a trigger, that start, go on or stop overlapping send OnTriggerEnter, Stay
		/// or Exit to the scripts of both objects.
		/// </summary>
		private static void Triggers()
		{
			List<Collider> colliders = Live<Collider>();
			Vector3[] centers = colliders.Select(c => c.transform.position + c.transform.rotation * c.center).ToArray();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (!(a.isTrigger || b.isTrigger) || Vector3.Distance(centers[i], centers[j]) >= a.radius + b.radius) continue;
					now.Add((a, b));
					Send(a, b, touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
				}
			foreach ((Collider a, Collider b) in touching)
				if (!now.Contains((a, b)) && a && b && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
					Send(a, b, "OnTriggerExit");
			touching = now;
		}

		private static void Send(Collider a, Collider b, string message)
		{
			foreach (MonoBehaviour s in a.gameObject.components.OfType<MonoBehaviour>().ToList())
				if (s) Call(s, message, b);
			foreach (MonoBehaviour s in b.gameObject.components.OfType<MonoBehaviour>().ToList())
				if (s) Call(s, message, a);
		}

		private static void EndFrame()
		{
			foreach (Object o in doomed.ToList())
			{
				if (o is GameObject go)
				{
					foreach (GameObject part in Tree(go).ToList())
					{
						part.destroyed = true;
						part.components.ForEach(c => c.destroyed = true);
						scene.Remove(part);
					}
					if (go.transform.parent) go.transform.parent.children.Remove(go.transform);
				}
				else if (o is Component c)
				{
					c.destroyed = true;
					c.gameObject.components.Remove(c);
				}
			}
			doomed.Clear();
		}
	}
}

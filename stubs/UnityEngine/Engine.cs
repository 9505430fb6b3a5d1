// Stands in for Unity's player loop: messages, coroutines, destroys and scene loads, driven frame by frame by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
		static int building;
		static int pendingScene = -1;
		static double fixedTime;

		/// <summary>Makes the objects that the scene of a build index holds; set by the host.</summary>
		public static Action<int> sceneContent;

		/// <summary>Exceptions thrown by the scripts' messages, printed as Unity logs them and kept for a run to read.</summary>
		public static readonly List<Exception> exceptions = new List<Exception>();

		/// <summary>Builds objects as a scene file would: Awake and OnEnable run once all of them are made.</summary>
		public static void Build(Action make)
		{
			building++;
			try { make(); }
			finally { building--; }
			if (building == 0)
				foreach (MonoBehaviour m in behaviours.ToArray())
					RefreshBehaviour(m);
		}

		/// <summary>Turns an object into a template that no scene holds: it gets no messages and no Find finds it.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			go.isPrefab = true;
			Refresh(go);
			return go;
		}

		/// <summary>Loads a scene at once, as the start of the game does.</summary>
		public static void LoadScene(int index)
		{
			pendingScene = index;
			ProcessSceneLoad();
			DestroyPending();
		}

		/// <summary>Destroys every object and forgets the engine's state, for a fresh start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null)
					DestroyNow(go);
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
			exceptions.Clear();
			pendingScene = -1;
			fixedTime = 0;
			SceneManager.Reset();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reset();
			Physics.Reset();
			Debug.lines.Clear();
		}

		/// <summary>Runs one frame of the given length in seconds.</summary>
		public static void Frame(float dt)
		{
			Time.frameCount++;
			Time.deltaTime = dt * Time.timeScale;
			Time.timeAsDouble += Time.deltaTime;

			foreach (MonoBehaviour m in behaviours.ToArray())
				if (m.live && !m.started && !m.isDestroyed)
				{
					m.started = true;
					Send(m, "Start");
				}

			if (Time.timeScale > 0)
			{
				fixedTime += Time.deltaTime;
				while (fixedTime >= Time.fixedDeltaTime - 1e-6)
				{
					fixedTime -= Time.fixedDeltaTime;
					Time.deltaTime = Time.fixedDeltaTime;
					SendAll("FixedUpdate");
					Physics.Step();
				}
				Time.deltaTime = dt * Time.timeScale;
			}

			SendAll("Update");
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.owner.isDestroyed || !c.owner.gameObject.activeInHierarchy)
					c.done = true;
				else if (c.lastFrame != Time.frameCount && (c.waitFor == null || c.waitFor.done) && Time.timeAsDouble >= c.resumeAt - 1e-6)
					Step(c);
			}
			coroutines.RemoveAll(c => c.done);
			SendAll("LateUpdate");
			AI.NavMeshAgent.StepAll();

			// Passes the camera's target texture as source and null as destination, unlike Unity,
			// which hands both as render textures to blit between.
			foreach (Camera cam in Object.FindObjectsOfType<Camera>())
				if (cam.enabled)
					foreach (MonoBehaviour m in cam.gameObject.components.OfType<MonoBehaviour>().ToArray())
						if (m.live)
							Send(m, "OnRenderImage", cam.targetTexture, null);

			Input.EndFrame();
			DestroyPending();
			if (pendingScene >= 0)
			{
				ProcessSceneLoad();
				DestroyPending();
			}
		}

		/// <summary>Runs frames at the given rate for that many seconds of real time.</summary>
		public static void Run(float seconds, int framesPerSecond = 60)
		{
			int frames = (int)Math.Round(seconds * framesPerSecond);
			for (int i = 0; i < frames; i++)
				Frame(1f / framesPerSecond);
		}

		internal static void RequestScene(int index) { pendingScene = index; }

		static void ProcessSceneLoad()
		{
			int index = pendingScene;
			pendingScene = -1;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keepOnLoad && !go.isPrefab && !go.isDestroyed)
					DestroyNow(go);
			SceneManager.SetActive(index);
			Build(() => sceneContent?.Invoke(index));
			SceneManager.RaiseLoaded(index);
		}

		static void DestroyPending()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in list)
				{
					if (o.isDestroyed)
						continue;
					if (o is GameObject go)
						DestroyNow(go);
					else if (o is Component c)
					{
						DestroyComponent(c);
						c.gameObject.components.Remove(c);
					}
				}
			}
		}

		static void DestroyNow(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray())
				DestroyNow(child.gameObject);
			foreach (Component c in go.components)
				DestroyComponent(c);
			go.isDestroyed = true;
			objects.Remove(go);
			go.transform.parent?.children.Remove(go.transform);
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour m)
			{
				if (m.live)
				{
					m.live = false;
					Send(m, "OnDisable");
				}
				if (m.awoken)
					Send(m, "OnDestroy");
				m.StopAllCoroutines();
				behaviours.Remove(m);
			}
			c.isDestroyed = true;
		}

		internal static void Refresh(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour m)
					RefreshBehaviour(m);
			foreach (Transform child in go.transform.children.ToArray())
				Refresh(child.gameObject);
		}

		internal static void RefreshBehaviour(MonoBehaviour m)
		{
			if (building > 0 || m.isDestroyed)
				return;
			bool active = m.gameObject.activeInHierarchy;
			if (active && !m.awoken)
			{
				m.awoken = true;
				Send(m, "Awake");
				if (m.isDestroyed)
					return;
				active = m.gameObject.activeInHierarchy;
			}
			bool shouldLive = active && m.enabled;
			if (shouldLive && !m.live)
			{
				m.live = true;
				Send(m, "OnEnable");
			}
			else if (!shouldLive && m.live)
			{
				m.live = false;
				Send(m, "OnDisable");
			}
			if (!active)
				m.StopAllCoroutines();
		}

		static void SendAll(string message)
		{
			foreach (MonoBehaviour m in behaviours.ToArray())
				if (m.live && m.started && !m.isDestroyed)
					Send(m, message);
		}

		/// <summary>Sends a message to every live script on an object, as Unity's physics does.</summary>
		internal static void SendToObject(GameObject go, string message, object argument)
		{
			foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToArray())
				if (m.live && !m.isDestroyed)
					Send(m, message, argument);
		}

		internal static void Send(MonoBehaviour m, string message, params object[] args)
		{
			MethodInfo method = FindMessage(m.GetType(), message, args.Length);
			if (method == null)
				return;
			try
			{
				object result = method.Invoke(m, args);
				if (result is IEnumerator routine)
					m.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				exceptions.Add(e.InnerException);
				Console.Error.WriteLine(e.InnerException);
			}
		}

		/// <summary>
		/// Picks the first method with that name and argument count, whatever its parameter types,
		/// and caches a miss as null too; Unity also checks the parameter types.
		/// </summary>
		static MethodInfo FindMessage(Type type, string message, int argCount)
		{
			var key = (type, message, argCount);
			if (messages.TryGetValue(key, out MethodInfo found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(mi => mi.Name == message && mi.GetParameters().Length == argCount);
				if (found != null)
					break;
			}
			messages[key] = found;
			return found;
		}

		internal static void Step(Coroutine c)
		{
			c.lastFrame = Time.frameCount;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e)
			{
				exceptions.Add(e);
				Console.Error.WriteLine(e);
				more = false;
			}
			if (!more)
			{
				c.done = true;
				return;
			}
			c.waitFor = c.routine.Current as Coroutine;
			// Only WaitForSeconds delays; any other yield value, such as WaitForEndOfFrame or
			// WaitForFixedUpdate, resumes next frame after Update, unlike Unity, which resumes
			// those later in the same frame or after the next physics step.
			c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.timeAsDouble + w.seconds : 0;
		}

		static readonly HashSet<string> ownFields = new HashSet<string> { "parentValue", "children", "objectName", "isDestroyed", "awoken", "live", "started", "<gameObject>k__BackingField" };

		internal static GameObject CopyTree(GameObject source, out Dictionary<Object, Object> map)
		{
			map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy;
			building++;
			try
			{
				copy = CopyObject(source, null, map);
				foreach (KeyValuePair<Object, Object> pair in map.ToArray())
					if (pair.Key is Component from)
						CopyFields(from, (Component)pair.Value, map);
			}
			finally { building--; }
			copy.name = source.name + "(Clone)";
			return copy;
		}

		static GameObject CopyObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name, source.transform.GetType());
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeSelfValue = source.activeSelfValue;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components.Skip(1))
			{
				Component made = (Component)Activator.CreateInstance(c.GetType());
				go.Attach(made);
				if (made is MonoBehaviour m)
					behaviours.Add(m);
				map[c] = made;
			}
			if (parent != null)
				go.transform.SetParent(parent);
			foreach (Transform child in source.transform.children)
				CopyObject(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			// Copies every instance field, private and unserialized ones too, except the engine's
			// own bookkeeping; Unity's Instantiate copies only serialized fields and leaves the
			// rest at their defaults.
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!ownFields.Contains(f.Name))
						f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(CopyValue(item, map));
				return copy;
			}
			// Other reference values, such as dictionaries or plain class instances, stay shared
			// between original and copy, unlike Unity, which gives the copy its own instances of
			// serializable classes.
			return value;
		}
	}
}

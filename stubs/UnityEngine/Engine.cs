// Stand-in for the Unity engine's player loop (UnityEngine). Not part of Unity's API: this is the
// host that the example and the tests drive. It keeps the scene's objects, builds scenes through
// the builders registered by name, runs the scripts' messages (Awake, OnEnable, Start, FixedUpdate,
// Update, OnDisable) and their coroutines, and runs frames of FrameTime seconds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Where log lines, sounds and scene loads go; the console by default.</summary>
		public static Action<string> Print = Console.WriteLine;

		/// <summary>Real seconds per frame; also the fixed physics step.</summary>
		public const float FrameTime = 0.02f;

		public static string SceneName { get; private set; }
		public static bool QuitRequested { get; internal set; }

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Behaviour> pendingStart = new List<Behaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
		static List<GameObject> built;
		static string sceneToLoad;
		static HashSet<KeyCode> keysNextFrame = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();

		/// <summary>Registers the code that builds the named scene's objects, as a scene file would.</summary>
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Loads a scene at once, as the player does with the first scene.</summary>
		public static void LoadScene(string name)
		{
			sceneToLoad = name;
			EndOfFrame();
		}

		internal static void RequestScene(string name) { sceneToLoad = name; }

		/// <summary>Holds a key down for the next frame.</summary>
		public static void PressKey(KeyCode key) { keysNextFrame.Add(key); }

		/// <summary>Takes a built object out of the scene: a prefab, never updated nor found.</summary>
		public static GameObject Prefab(GameObject go)
		{
			foreach (GameObject o in Tree(go, false))
			{
				o.isPrefab = true;
				objects.Remove(o);
				if (built != null) built.Remove(o);
			}
			return go;
		}

		/// <summary>The components of type T on scene objects, active ones only unless asked.</summary>
		public static List<T> FindObjects<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && (includeInactive || go.activeInHierarchy))
					found.AddRange(go.GetComponents<T>());
			return found;
		}

		/// <summary>Plays the given seconds of real time, frame by frame.</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames && !QuitRequested; i++) Frame();
		}

		/// <summary>
		/// One frame: Start on new scripts, the fixed steps with 2D physics, Update, coroutines,
		/// tweens, then the end of the frame (destroys and scene loads).
		/// </summary>
		public static void Frame()
		{
			keysHeld = keysNextFrame;
			keysNextFrame = new HashSet<KeyCode>();
			Time.Advance(FrameTime);
			RunStarts();

			Time.fixedAccumulator += Time.deltaTime;
			while (Time.fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
			{
				Time.fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				Broadcast("FixedUpdate");
				PhysicsWorld.Step(Time.fixedDeltaTime);
				Time.inFixedStep = false;
			}

			// Only FixedUpdate and Update are sent here, while Unity also sends LateUpdate every
			// frame after Update and the coroutines, so a script's LateUpdate never runs in this
			// stub.
			Broadcast("Update");
			RunCoroutines();
			DG.Tweening.DOTween.Step(Time.deltaTime);
			EndOfFrame();
		}

		/// <summary>Clears every object, time, input, prefs and service state: a fresh start.</summary>
		public static void Reset(int seed = 0)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null) DestroyNow(go);
			objects.Clear();
			pendingStart.Clear();
			coroutines.Clear();
			toDestroy.Clear();
			built = null;
			sceneToLoad = null;
			SceneName = null;
			QuitRequested = false;
			keysHeld.Clear();
			keysNextFrame.Clear();
			Time.Reset();
			Random.InitState(seed);
			PlayerPrefs.Reset(null);
			AudioListener.volume = 1f;
			Social.Active = new SocialPlatforms.Local();
			DG.Tweening.DOTween.Clear();
			PhysicsWorld.Clear();
			Prime31.GoogleIAB.Reset();
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
			if (built != null) built.Add(go);
		}

		internal static void ComponentAdded(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || built != null || c.gameObject.isPrefab || !c.gameObject.activeInHierarchy) return;
			Wake(b);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (go.isPrefab || built != null) return;
			if (nowActive) Activate(go);
			else
			{
				foreach (GameObject o in Tree(go, true)) Disable(o);
			}
		}

		static IEnumerable<GameObject> Tree(GameObject go, bool activeOnly)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToArray())
				if (!activeOnly || child.gameObject.activeSelf)
					foreach (GameObject o in Tree(child.gameObject, activeOnly)) yield return o;
		}

		static void Activate(GameObject root)
		{
			foreach (GameObject go in Tree(root, true))
				foreach (Behaviour b in go.GetComponents<Behaviour>())
					if (go.activeInHierarchy) Wake(b);
		}

		static void Wake(Behaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				pendingStart.Add(b);
				Call(b, "Awake");
			}
			if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
		}

		static void Disable(GameObject go)
		{
			foreach (Behaviour b in go.GetComponents<Behaviour>())
			{
				if (b.awoken && b.enabled) Call(b, "OnDisable");
				MonoBehaviour m = b as MonoBehaviour;
				if (m != null) StopCoroutines(m, c => true);
			}
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 10 && pendingStart.Count > 0; pass++)
			{
				bool any = false;
				foreach (Behaviour b in pendingStart.ToArray())
				{
					if (b.destroyed) { pendingStart.Remove(b); continue; }
					if (!b.isActiveAndEnabled) continue;
					pendingStart.Remove(b);
					b.started = true;
					any = true;
					IEnumerator routine = Call(b, "Start") as IEnumerator;
					if (routine != null) StartCoroutine((MonoBehaviour)b, routine, null);
				}
				if (!any) break;
			}
		}

		static void Broadcast(string message)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Behaviour b in go.GetComponents<Behaviour>())
					if (b.started && b.enabled && go.activeInHierarchy) Call(b, message);
			}
		}

		/// <summary>Finds a script's method by name and parameter count, private ones and base classes included.</summary>
		internal static MethodInfo FindMethod(Type type, string name, int parameters = 0)
		{
			var key = (type, name, parameters);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
			methods[key] = found;
			return found;
		}

		internal static object Call(Component target, string name, params object[] args)
		{
			MethodInfo method = FindMethod(target.GetType(), name, args.Length);
			return method == null ? null : Invoke(target, method, args);
		}

		internal static object Invoke(object target, MethodInfo method, object[] args)
		{
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			if (!go.activeInHierarchy) return;
			bool received = false;
			foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>())
			{
				MethodInfo method = hasValue ? FindMethod(m.GetType(), name, 1) : null;
				if (method != null) Invoke(m, method, new[] { value });
				else if ((method = FindMethod(m.GetType(), name, 0)) != null) Invoke(m, method, new object[0]);
				received |= method != null;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static GameObject FindActive(Func<GameObject, bool> match)
		{
			return objects.FirstOrDefault(go => !go.destroyed && go.activeInHierarchy && match(go));
		}

		#region Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.gameObject.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = name };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner == owner && match(c)) { c.done = true; coroutines.Remove(c); }
		}

		static void Advance(Coroutine c)
		{
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more || c.done)
			{
				c.done = true;
				coroutines.Remove(c);
				return;
			}
			// Any yielded value other than the two waits, a started Coroutine included, resumes on
			// the next frame, whereas Unity holds a yield of a Coroutine until that coroutine has
			// finished.
			c.readyFrame = Time.frameCount + 1;
			c.readyTime = double.MinValue;
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			WaitForSecondsRealtime realWait = c.routine.Current as WaitForSecondsRealtime;
			c.realtime = realWait != null;
			if (wait != null) c.readyTime = Time.timeValue + wait.seconds - 1e-6;
			if (realWait != null) c.readyTime = Time.unscaledValue + realWait.seconds - 1e-6;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
				double now = c.realtime ? Time.unscaledValue : Time.timeValue;
				if (Time.frameCount >= c.readyFrame && now >= c.readyTime) Advance(c);
			}
		}

		#endregion

		#region Instantiate and Destroy

		internal static Object Instantiate(Object original, Vector3? position = null, Quaternion? rotation = null)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, null, map);
			clone.name = source.name + "(Clone)";
			foreach (Object copy in map.Values)
				if (copy is Component && !(copy is Transform)) Remap((Component)copy, map);
			if (position.HasValue) clone.transform.position = position.Value;
			if (rotation.HasValue) clone.transform.localRotation = rotation.Value;
			if (built == null && clone.activeInHierarchy) Activate(clone);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			go.activeSelfValue = source.activeSelfValue;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			go.transform.localRotation = source.transform.localRotation;
			if (parent != null) go.transform.SetParent(parent, false);
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)c.ShallowCopy();
				copy.gameObjectValue = go;
				Behaviour b = copy as Behaviour;
				if (b != null) { b.awoken = false; b.started = false; }
				copy.AfterClone();
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		/// <summary>Points a copied component's references into the original hierarchy at the copies.</summary>
		static void Remap(Component copy, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in FieldsOf(copy.GetType()))
			{
				object value = f.GetValue(copy);
				Object obj = value as Object;
				Object mapped;
				if (obj is not null && map.TryGetValue(obj, out mapped)) f.SetValue(copy, mapped);
				Array array = value as Array;
				if (array != null && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType())
					&& array.Cast<Object>().Any(o => o is not null && map.ContainsKey(o)))
				{
					Array copied = (Array)array.Clone();
					for (int i = 0; i < copied.Length; i++)
					{
						Object item = (Object)copied.GetValue(i);
						if (item is not null && map.TryGetValue(item, out mapped)) copied.SetValue(mapped, i);
					}
					f.SetValue(copy, copied);
				}
			}
		}

		static FieldInfo[] FieldsOf(Type type)
		{
			FieldInfo[] found;
			if (fields.TryGetValue(type, out found)) return found;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
				list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(f => typeof(Object).IsAssignableFrom(f.FieldType) || f.FieldType.IsArray));
			return fields[type] = list.ToArray();
		}

		internal static void Destroy(Object obj)
		{
			if (obj is not null && !toDestroy.Contains(obj)) toDestroy.Add(obj);
		}

		static void DestroyNow(GameObject go)
		{
			if (go.destroyed) return;
			if (go.activeInHierarchy)
				foreach (GameObject o in Tree(go, true)) Disable(o);
			// Destroying runs OnDisable but never OnDestroy here, whereas Unity calls OnDestroy on
			// every destroyed script that had been awoken.
			foreach (GameObject o in Tree(go, false).ToList())
			{
				o.destroyed = true;
				foreach (Component c in o.components) c.destroyed = true;
				objects.Remove(o);
			}
			foreach (Coroutine c in coroutines.FindAll(c => c.owner.destroyed)) { c.done = true; coroutines.Remove(c); }
			if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
		}

		static void EndOfFrame()
		{
			foreach (Object obj in toDestroy.ToArray())
			{
				GameObject go = obj as GameObject;
				if (go != null) DestroyNow(go);
				else if (obj is Component)
				{
					Component c = (Component)obj;
					// A destroyed component gets neither OnDisable nor OnDestroy in this stub,
					// while Unity calls OnDisable on an enabled script and OnDestroy on one that
					// had awoken.
					if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, co => true);
					c.destroyed = true;
					c.gameObjectValue.components.Remove(c);
				}
			}
			toDestroy.Clear();

			string name = sceneToLoad;
			sceneToLoad = null;
			if (name == null) return;
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keep) DestroyNow(go);
			built = new List<GameObject>();
			build();
			List<GameObject> roots = built.Where(go => go.transform.parent == null && !go.destroyed).ToList();
			built = null;
			SceneName = name;
			Print("scene: " + name);
			foreach (GameObject root in roots)
				if (root.activeInHierarchy) Activate(root);
		}

		#endregion
	}
}

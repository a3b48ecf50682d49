// The frame loop of the engine stand-in (Unity's player loop has no public class; only the host and
// tests call this one): runs frames (Start, FixedUpdate, Update, coroutines, LateUpdate, end-of-frame
// coroutines, end-of-frame destroys, scene loads), keeps the live objects, the clock and
// the scene creators the host registers. engperiph adds RegisterResource/ResourcesFolder/RegisterJava
// in its own part and implements ResetPeripherals and CountPendingDownloads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;

namespace UnityEngine
{
	public static partial class Engine
	{
		const float DefaultFrameTime = 1f / 30f;

		// The unscaled length of one frame (Time.deltaTime is FrameTime * Time.timeScale).
		public static float FrameTime = DefaultFrameTime;

		internal static readonly List<GameObject> allGameObjects = new List<GameObject>();
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

		class PendingDestroy
		{
			public Object target;
			public double dueTime;
		}
		static readonly List<PendingDestroy> pendingDestroys = new List<PendingDestroy>();

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly List<KeyValuePair<string, bool>> pendingLoads = new List<KeyValuePair<string, bool>>();

		internal static double gameTime;
		internal static double unscaledTime;
		internal static double levelLoadTime;
		static double fixedTime;
		internal static float deltaTime;
		internal static float unscaledDeltaTime;
		internal static float timeScale = 1f;
		/// <summary>
		/// The fixed step is a constant 0.02 s in this stub, while Unity's Time.fixedDeltaTime
		/// starts at 0.02 s and the game can change it.
		/// </summary>
		const float FixedDeltaTime = 0.02f;
		internal static int frameCount;
		internal static string loadedLevelName = "";
		internal static int loadedLevel = -1;
		static bool inStep;
		static bool quit;

		// Implemented by the peripheral part: clears resources, PlayerPrefs and the Java handlers.
		static partial void ResetPeripherals();

		// Implemented by the peripheral part: adds the number of WWW requests still running.
		static partial void CountPendingDownloads(ref int count);

		// ---- host API ----

		public static void RegisterScene(string name, Action create)
		{
			scenes[name] = create;
			if (!sceneOrder.Contains(name)) sceneOrder.Add(name);
		}

		// True while a scene load waits for the end of the frame or a WWW request is running.
		public static bool Busy
		{
			get
			{
				int pending = pendingLoads.Count;
				CountPendingDownloads(ref pending);
				return pending > 0;
			}
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames && !quit; i++)
				Step();
		}

		public static void RunFor(float seconds)
		{
			Run((int)Math.Ceiling(seconds / FrameTime - 1e-4));
		}

		public static bool RunUntil(Func<bool> done, float maxGameSeconds)
		{
			double end = unscaledTime + maxGameSeconds;
			while (!done() && unscaledTime < end - 1e-6 && !quit)
			{
				Step();
				int pending = 0;
				CountPendingDownloads(ref pending);
				if (pending > 0) Thread.Sleep(1);
			}
			return done();
		}

		public static void Step()
		{
			if (quit) return;
			inStep = true;
			try
			{
				frameCount++;
				unscaledDeltaTime = FrameTime;
				deltaTime = FrameTime * timeScale;
				unscaledTime += unscaledDeltaTime;
				gameTime += deltaTime;

				RunStarts();
				// No cap limits how much game time one frame may cover here, so a large FrameTime
				// or timeScale runs as many FixedUpdate passes as fit. Unity caps each frame's
				// step with Time.maximumDeltaTime.
				while (fixedTime + FixedDeltaTime <= gameTime + 1e-9)
				{
					fixedTime += FixedDeltaTime;
					CallAll("FixedUpdate");
					ResumeWaiting(Coroutine.Wait.FixedUpdate);
				}
				CallAll("Update");
				foreach (Coroutine c in coroutines.ToArray())
					if (!c.finished && c.Ready()) c.Advance();
				CallAll("LateUpdate");
				ResumeWaiting(Coroutine.Wait.EndOfFrame);
				RunDestroys();
				coroutines.RemoveAll(c => c.finished);
			}
			finally
			{
				inStep = false;
			}
			while (pendingLoads.Count > 0 && !quit)
			{
				KeyValuePair<string, bool> load = pendingLoads[0];
				pendingLoads.RemoveAt(0);
				DoLoad(load.Key, load.Value);
			}
		}

		public static void Reset()
		{
			foreach (GameObject go in allGameObjects.ToArray())
				if (!go.destroyed && go.transform.parentTransform == null) DestroyNow(go);
			allGameObjects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			pendingDestroys.Clear();
			pendingLoads.Clear();
			scenes.Clear();
			sceneOrder.Clear();
			FrameTime = DefaultFrameTime;
			gameTime = 0;
			unscaledTime = 0;
			levelLoadTime = 0;
			fixedTime = 0;
			deltaTime = 0f;
			unscaledDeltaTime = 0f;
			timeScale = 1f;
			frameCount = 0;
			loadedLevelName = "";
			loadedLevel = -1;
			quit = false;
			ResetPeripherals();
		}

		// ---- frame passes ----

		static void RunStarts()
		{
			for (int round = 0; round < 100; round++)
			{
				List<Behaviour> due = new List<Behaviour>();
				foreach (Behaviour b in behaviours)
					if (!b.started && b.awoken && !b.destroyed && b.enabledFlag && b.owner.activeInHierarchy) due.Add(b);
				if (due.Count == 0) return;
				foreach (Behaviour b in due)
				{
					if (b.started || b.destroyed || !b.enabledFlag || !b.owner.activeInHierarchy) continue;
					b.started = true;
					MethodInfo start = Lifecycle(b.GetType(), "Start");
					if (start == null) continue;
					IEnumerator routine = InvokeMethod(b, start, null) as IEnumerator;
					if (routine != null && b is MonoBehaviour) StartCoroutine((MonoBehaviour)b, routine);
				}
			}
		}

		static void CallAll(string methodName)
		{
			foreach (Behaviour b in behaviours.ToArray())
			{
				if (b.destroyed || !b.started || !b.enabledFlag || !b.owner.activeInHierarchy) continue;
				MethodInfo m = Lifecycle(b.GetType(), methodName);
				if (m != null) InvokeMethod(b, m, null);
			}
		}

		static void ResumeWaiting(Coroutine.Wait wait)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.finished && c.wait == wait) c.Advance();
		}

		static void RunDestroys()
		{
			for (int round = 0; round < 100; round++)
			{
				List<PendingDestroy> due = pendingDestroys.FindAll(p => p.dueTime <= gameTime + 1e-6);
				if (due.Count == 0) return;
				pendingDestroys.RemoveAll(p => due.Contains(p));
				foreach (PendingDestroy p in due)
					DestroyNow(p.target);
			}
		}

		// ---- reflection ----

		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> lifecycleCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		static readonly Dictionary<KeyValuePair<Type, string>, List<MethodInfo>> messageCache = new Dictionary<KeyValuePair<Type, string>, List<MethodInfo>>();

		const BindingFlags DeclaredInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// The parameterless method of that name, public or not, declared by the type or a base type.
		static MethodInfo Lifecycle(Type type, string methodName)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, methodName);
			MethodInfo found;
			if (lifecycleCache.TryGetValue(key, out found)) return found;
			foreach (MethodInfo m in MessageCandidates(type, methodName))
				if (m.GetParameters().Length == 0) { found = m; break; }
			lifecycleCache[key] = found;
			return found;
		}

		static List<MethodInfo> MessageCandidates(Type type, string methodName)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, methodName);
			List<MethodInfo> list;
			if (messageCache.TryGetValue(key, out list)) return list;
			list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(DeclaredInstance))
					if (m.Name == methodName && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
			messageCache[key] = list;
			return list;
		}

		// The method a message with this value goes to: one taking the value, else a parameterless one,
		// else (no value) one taking a reference that gets null.
		internal static MethodInfo FindMessageMethod(Type type, string methodName, object value)
		{
			List<MethodInfo> candidates = MessageCandidates(type, methodName);
			if (value != null)
				foreach (MethodInfo m in candidates)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && (ps[0].ParameterType.IsInstanceOfType(value) || Convertible(value, ps[0].ParameterType))) return m;
				}
			foreach (MethodInfo m in candidates)
				if (m.GetParameters().Length == 0) return m;
			if (value == null)
				foreach (MethodInfo m in candidates)
					if (!m.GetParameters()[0].ParameterType.IsValueType) return m;
			return null;
		}

		static bool Convertible(object value, Type target)
		{
			return value is IConvertible && (target.IsPrimitive || target == typeof(string));
		}

		// Calls the method; an exception from the game's code is logged (as Unity does) and gives null.
		internal static object InvokeMethod(object target, MethodInfo method, object value)
		{
			ParameterInfo[] ps = method.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				object arg = value;
				if (arg != null && !ps[0].ParameterType.IsInstanceOfType(arg))
					arg = Convert.ChangeType(arg, ps[0].ParameterType);
				args = new object[] { arg };
			}
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
				return null;
			}
		}

		internal static void LogException(Exception e)
		{
			Debug.LogError(e.ToString());
		}

		// Sends a message to every script on the object (enabled or not); false when none has the method.
		internal static bool Deliver(GameObject go, string methodName, object value, bool requireActive)
		{
			if (go.destroyed || (requireActive && !go.activeInHierarchy)) return false;
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed) continue;
				MethodInfo m = FindMessageMethod(c.GetType(), methodName, value);
				if (m == null) continue;
				received = true;
				IEnumerator routine = InvokeMethod(c, m, value) as IEnumerator;
				if (routine != null && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, routine);
			}
			return received;
		}

		internal static Type FindType(string className)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (a.IsDynamic) continue;
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
					if (t != null && t.Name == className && typeof(Component).IsAssignableFrom(t)) return t;
			}
			return null;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (owner.destroyed || owner.owner == null || !owner.owner.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine);
			coroutines.Add(c);
			c.Advance();
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner == (object)owner && !c.finished && which(c)) c.Stop();
		}

		// ---- components and activation ----

		internal static Component CreateComponent(Type type, GameObject go)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
				throw new ArgumentException("AddComponent: " + type + " is not a component class");
			Component c = (Component)Activator.CreateInstance(type, true);
			c.AttachTo(go);
			go.components.Add(c);
			return c;
		}

		// Registers a new component and, on an active object, runs its Awake and OnEnable at once.
		internal static void ComponentAdded(Component c)
		{
			if (c is Behaviour) behaviours.Add((Behaviour)c);
			if (c.owner.inScene && c.owner.activeInHierarchy) Wake(c);
		}

		static void Wake(Component c)
		{
			if (c.destroyed) return;
			if (!c.awoken)
			{
				c.awoken = true;
				CallLifecycle(c, "Awake");
			}
			Behaviour b = c as Behaviour;
			if (b != null && b.enabledFlag && !b.destroyed && b.owner.activeInHierarchy) CallLifecycle(b, "OnEnable");
		}

		static void CallLifecycle(Component c, string methodName)
		{
			MethodInfo m = Lifecycle(c.GetType(), methodName);
			if (m == null) return;
			IEnumerator routine = InvokeMethod(c, m, null) as IEnumerator;
			if (routine != null && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, routine);
		}

		// After an object's activeSelf or parent changed: Awake/OnEnable or OnDisable on what it switched.
		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			if (!go.inScene || go.destroyed) return;
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			if (now) Activate(go);
			else Deactivate(go, true);
		}

		static void Activate(GameObject go)
		{
			if (!go.activeSelfFlag || go.destroyed) return;
			foreach (Component c in go.components.ToArray())
				if (go.activeInHierarchy) Wake(c);
			foreach (Transform child in go.transform.ChildrenSnapshot())
				Activate(child.gameObject);
		}

		static void Deactivate(GameObject go, bool root)
		{
			if ((!root && !go.activeSelfFlag) || go.destroyed) return;
			foreach (Component c in go.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b == null || !b.awoken || b.destroyed) continue;
				if (b.enabledFlag) CallLifecycle(b, "OnDisable");
				if (b is MonoBehaviour) StopCoroutines((MonoBehaviour)b, x => true);
			}
			foreach (Transform child in go.transform.ChildrenSnapshot())
				Deactivate(child.gameObject, false);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.owner == null || !b.owner.inScene || !b.awoken || b.destroyed || !b.owner.activeInHierarchy) return;
			CallLifecycle(b, b.enabledFlag ? "OnEnable" : "OnDisable");
		}

		// Takes a registered resource out of the scene: it stays a template for Instantiate, with no
		// lifecycle calls, and Find does not see it.
		internal static void MakeAsset(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go == null && obj is Component) go = ((Component)obj).gameObject;
			if (go == null) return;
			go = go.transform.root.gameObject;
			MarkAsset(go);
			allGameObjects.RemoveAll(g => g.isAsset);
			behaviours.RemoveAll(b => b.owner.isAsset);
			coroutines.RemoveAll(c => c.owner.owner.isAsset);
		}

		static void MarkAsset(GameObject go)
		{
			go.isAsset = true;
			go.inScene = false;
			foreach (Transform child in go.transform.children)
				MarkAsset(child.gameObject);
		}

		internal static List<GameObject> LiveSceneObjects()
		{
			return allGameObjects.FindAll(g => !g.destroyed);
		}

		// ---- destroy ----

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			pendingDestroys.Add(new PendingDestroy { target = obj, dueTime = gameTime + delay });
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				DestroyCallbacks(go, go.activeInHierarchy);
				if (go.destroyed) return;
				Transform parent = go.transform.parentTransform;
				if (parent != null) parent.children.Remove(go.transform);
				go.transform.parentTransform = null;
				MarkDestroyed(go);
				allGameObjects.RemoveAll(g => g.destroyed);
				behaviours.RemoveAll(b => b.destroyed);
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				if (c is Transform)
				{
					Debug.LogError("Can't destroy Transform component of '" + c.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
					return;
				}
				ComponentCallbacks(c, c.owner.activeInHierarchy);
				c.owner.components.Remove(c);
				c.destroyed = true;
				if (c is Behaviour) behaviours.Remove((Behaviour)c);
				return;
			}
			obj.destroyed = true;
		}

		static void DestroyCallbacks(GameObject go, bool active)
		{
			foreach (Component c in go.components.ToArray())
				ComponentCallbacks(c, active);
			foreach (Transform child in go.transform.ChildrenSnapshot())
				DestroyCallbacks(child.gameObject, active && child.gameObject.activeSelfFlag);
		}

		static void ComponentCallbacks(Component c, bool active)
		{
			if (c.destroyed || !c.awoken) return;
			Behaviour b = c as Behaviour;
			if (b != null && active && b.enabledFlag) CallLifecycle(b, "OnDisable");
			if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, x => true);
			CallLifecycle(c, "OnDestroy");
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			go.inScene = false;
			foreach (Component c in go.components)
			{
				c.destroyed = true;
				if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, x => true);
			}
			foreach (Transform child in go.transform.children)
				MarkDestroyed(child.gameObject);
		}

		// ---- scenes ----

		internal static string SceneName(int index)
		{
			if (index >= 0 && index < sceneOrder.Count) return sceneOrder[index];
			Debug.LogError("Application.LoadLevel: no scene with index " + index + " is registered.");
			return null;
		}

		internal static void RequestLoad(string name, bool additive)
		{
			if (name == null) return;
			if (inStep) pendingLoads.Add(new KeyValuePair<string, bool>(name, additive));
			else DoLoad(name, additive);
		}

		static void DoLoad(string name, bool additive)
		{
			if (!additive)
			{
				foreach (GameObject go in allGameObjects.ToArray())
					if (!go.destroyed && go.transform.parentTransform == null && !go.keptOnLoad) DestroyNow(go);
				loadedLevelName = name;
				loadedLevel = sceneOrder.IndexOf(name);
				levelLoadTime = gameTime;
			}
			Action create;
			// An unregistered name still replaces the scene: on a non-additive load the old
			// objects are already destroyed and the level name is set before this check. Unity
			// logs an error for a scene it cannot find and keeps the current one.
			if (scenes.TryGetValue(name, out create))
			{
				try
				{
					create();
				}
				catch (Exception e)
				{
					LogException(e);
				}
			}
			else Debug.Log("Scene '" + name + "' is not registered: loaded as an empty scene.");
			if (!additive)
				foreach (GameObject go in allGameObjects.ToArray())
					Deliver(go, "OnLevelWasLoaded", loadedLevel, true);
		}

		internal static void Quit()
		{
			foreach (GameObject go in allGameObjects.ToArray())
				Deliver(go, "OnApplicationQuit", null, true);
			quit = true;
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if ((object)original == null || original.destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject sourceObject = original as GameObject;
			if (sourceObject == null && original is Component) sourceObject = ((Component)original).gameObject;
			if (sourceObject == null)
			{
				Object copy = original.CopyOf();
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> made = new List<GameObject>();
			GameObject root = CopyHierarchy(sourceObject, map, made);
			root.name = sourceObject.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map, 0);
			if (place)
			{
				root.transform.position = position;
				root.transform.rotation = rotation;
			}
			foreach (GameObject go in made)
			{
				go.inScene = true;
				allGameObjects.Add(go);
			}
			foreach (GameObject go in made)
				foreach (Component c in go.components.ToArray())
					ComponentAdded(c);
			object result;
			map.TryGetValue(original, out result);
			return (Object)result;
		}

		static GameObject CopyHierarchy(GameObject source, Dictionary<object, object> map, List<GameObject> made)
		{
			GameObject copy = new GameObject(source.name, true);
			made.Add(copy);
			copy.layer = source.layer;
			copy.activeSelfFlag = source.activeSelfFlag;
			copy.hideFlags = source.hideFlags;
			Transform from = source.transform, to = copy.transform;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			map[source] = copy;
			map[from] = to;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.AttachTo(copy);
				copy.components.Add(cc);
				if (c is Behaviour) ((Behaviour)cc).enabledFlag = ((Behaviour)c).enabledFlag;
				map[c] = cc;
			}
			foreach (Transform child in from.children)
			{
				if (child.gameObject.destroyed) continue;
				GameObject childCopy = CopyHierarchy(child.gameObject, map, made);
				childCopy.transform.parentTransform = to;
				to.children.Add(childCopy.transform);
			}
			return copy;
		}

		// Copies what Unity serializes: for the game's classes the public and [SerializeField] fields,
		// for the stand-ins' own classes every field; engine objects inside the copied hierarchy are
		// replaced by their copies, arrays, lists and [Serializable] classes are copied deeply, other
		// references (dictionaries, delegates) are not serialized and keep the new object's own value.
		static void CopyFields(object source, object target, Dictionary<object, object> map, int depth)
		{
			Assembly stubs = typeof(Object).Assembly;
			for (Type t = source.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool ownClass = t.Assembly == stubs;
				foreach (FieldInfo f in t.GetFields(DeclaredInstance))
				{
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					if (!ownClass && !f.IsPublic && !HasAttribute(f, "SerializeField")) continue;
					object copied;
					if (CopyValue(f.GetValue(source), f.FieldType, map, depth, out copied)) f.SetValue(target, copied);
				}
			}
		}

		static bool HasAttribute(FieldInfo f, string attributeName)
		{
			foreach (object a in f.GetCustomAttributes(true))
				if (a.GetType().Name == attributeName || a.GetType().Name == attributeName + "Attribute") return true;
			return false;
		}

		static bool CopyValue(object value, Type declared, Dictionary<object, object> map, int depth, out object copied)
		{
			copied = value;
			// A null field whose declared type is not a delegate stays null in the copy. Unity's
			// serializer gives a field of a [Serializable] class type a new instance in place of
			// null.
			if (value == null) return !typeof(Delegate).IsAssignableFrom(declared);
			Type type = value.GetType();
			if (value is Object)
			{
				object mapped;
				if (map.TryGetValue(value, out mapped)) copied = mapped;
				return true;
			}
			if (type.IsValueType || value is string) return true;
			if (depth > 7) return false;
			// Each element is copied one level deeper through CopyValue, so arrays of arrays here,
			// and lists of lists below, are cloned deeply. Unity's serializer skips such nested
			// collections.
			if (type.IsArray && type.GetArrayRank() == 1)
			{
				Array from = (Array)value;
				Type elementType = type.GetElementType();
				Array to = Array.CreateInstance(elementType, from.Length);
				for (int i = 0; i < from.Length; i++)
				{
					object element;
					if (CopyValue(from.GetValue(i), elementType, map, depth + 1, out element)) to.SetValue(element, i);
				}
				copied = to;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList from = (IList)value;
				Type elementType = type.GetGenericArguments()[0];
				IList to = (IList)Activator.CreateInstance(type);
				foreach (object item in from)
				{
					object element;
					to.Add(CopyValue(item, elementType, map, depth + 1, out element) ? element : null);
				}
				copied = to;
				return true;
			}
			if (type.IsClass && type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type) && !(type.Namespace ?? "").StartsWith("System"))
			{
				object to = RuntimeHelpers.GetUninitializedObject(type);
				ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (ctor != null) to = ctor.Invoke(null);
				CopyFields(value, to, map, depth + 1);
				copied = to;
				return true;
			}
			return false;
		}
	}
}

// Stand-in for the Unity engine: the host's side (Host, not Unity API) and the engine core (objects, messages, frames, scenes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		static string s_AssetsPath;

		public static string AssetsPath
		{
			get { return s_AssetsPath ?? (s_AssetsPath = FindAssetsPath()); }
			set { s_AssetsPath = value; }
		}

		public static int FrameCount { get { return Time.s_FrameCount; } }
		public static bool QuitRequested { get; internal set; }
		public static List<string> OpenedURLs { get; } = new List<string>();
		public static int ExceptionCount { get; internal set; }

		public static event Action<string> SceneLoaded;

		public static void SetDataFolders(string persistent, string temporaryCache)
		{
			Application.s_PersistentDataPath = persistent;
			Application.s_TemporaryCachePath = temporaryCache;
		}

		public static void RegisterScene(string name, Action builder) { Engine.s_Scenes[name] = builder; }

		public static void LoadScene(string name)
		{
			Engine.PerformLoad(name);
			Engine.ProcessPendingLoads();
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
				Engine.StepFrame();
		}

		public static void SetMousePosition(Vector3 position) { Input.s_NextMousePosition = position; }
		public static void SetMouseButton(int button, bool down) { Input.s_NextButtons[button] = down; }

		public static void SetKey(KeyCode key, bool down)
		{
			if (down)
				Input.s_NextKeys.Add(key);
			else
				Input.s_NextKeys.Remove(key);
		}

		public static void SetPlatform(RuntimePlatform platform) { Application.s_Platform = platform; }
		public static void SetInternetReachability(NetworkReachability reachability) { Application.s_InternetReachability = reachability; }
		public static void SetDeviceModel(string model) { SystemInfo.s_DeviceModel = model; }
		public static void SetSystemMemorySize(int megabytes) { SystemInfo.s_SystemMemorySize = megabytes; }

		public static void Reset()
		{
			Engine.Reset();
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Application.Reset();
			SystemInfo.Reset();
			Resources.Reset();
			AssetBundle.Reset();
			Physics.Reset();
			Random.Reset();
			GUI.depth = 0;
			QuitRequested = false;
			OpenedURLs.Clear();
			ExceptionCount = 0;
		}

		internal static void RaiseSceneLoaded(string name) { SceneLoaded?.Invoke(name); }

		static string FindAssetsPath()
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppDomain.CurrentDomain.BaseDirectory })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "src", "Assets")))
						return Path.Combine(d.FullName, "src", "Assets").Replace('\\', '/');
			return Path.Combine(Directory.GetCurrentDirectory(), "src", "Assets").Replace('\\', '/');
		}
	}

	internal static class Engine
	{
		internal static int s_NextID;
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<Component> s_Components = new List<Component>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static GameObject s_ConstructingFor;
		internal static bool s_BuildingAsset;
		internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();

		static readonly List<List<Component>> s_Defer = new List<List<Component>>();
		static readonly List<Object> s_PendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> s_TimedDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly Dictionary<Type, FieldInfo[]> s_SerializedFields = new Dictionary<Type, FieldInfo[]>();

		static bool s_InFrame;
		static int s_Loading;
		static string s_PendingLevel;
		static AsyncOperation s_PendingOp;
		static int s_PendingFrame;

		// ---- construction, Awake/OnEnable/OnDisable ----

		internal static Component Construct(Type type, GameObject go)
		{
			GameObject saved = s_ConstructingFor;
			s_ConstructingFor = go;
			try
			{
				return (Component)Activator.CreateInstance(type, true);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException ?? e;
			}
			finally
			{
				s_ConstructingFor = saved;
			}
		}

		internal static void BeginDefer() { s_Defer.Add(new List<Component>()); }

		internal static void EndDefer()
		{
			List<Component> list = s_Defer[s_Defer.Count - 1];
			s_Defer.RemoveAt(s_Defer.Count - 1);
			if (s_Defer.Count > 0)
			{
				s_Defer[s_Defer.Count - 1].AddRange(list);
				return;
			}
			foreach (Component c in list)
			{
				c.m_Queued = false;
				Refresh(c);
			}
		}

		static void Enqueue(Component c)
		{
			if (c.m_Queued)
				return;
			c.m_Queued = true;
			s_Defer[s_Defer.Count - 1].Add(c);
		}

		// Brings a component's Awake/OnEnable/OnDisable state in line with its object and enabled flag.
		internal static void Refresh(Component c)
		{
			GameObject go = c.m_GameObject;
			if (c.m_Destroyed || go == null || go.m_IsAsset || go.m_Destroyed)
				return;
			bool active = go.activeInHierarchy;
			if (!c.m_Awoken)
			{
				if (!active)
					return;
				if (s_Defer.Count > 0)
				{
					Enqueue(c);
					return;
				}
				c.m_Awoken = true;
				c.EngineAwake();
				if (c.m_Destroyed)
					return;
				active = go.activeInHierarchy;
			}
			bool want = active && c.EnabledForMessages;
			if (want && !c.m_Live)
			{
				if (s_Defer.Count > 0)
				{
					Enqueue(c);
					return;
				}
				c.m_Live = true;
				c.EngineEnable();
			}
			else if (!want && c.m_Live)
			{
				c.m_Live = false;
				c.EngineDisable();
			}
		}

		internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
		{
			List<GameObject> tree = Subtree(go);
			foreach (GameObject g in tree)
				foreach (Component c in g.m_Components.ToArray())
					Refresh(c);
			if (!nowActive)
				foreach (GameObject g in tree)
					foreach (Component c in g.m_Components)
						if (c is MonoBehaviour mb)
							StopCoroutines(mb);
		}

		internal static List<GameObject> Subtree(GameObject go)
		{
			List<GameObject> list = new List<GameObject>();
			AddSubtree(go, list);
			return list;
		}

		static void AddSubtree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform t in go.m_Transform.m_Children)
				AddSubtree(t.m_GameObject, list);
		}

		// ---- messages ----

		internal static MethodInfo FindMethod(Type type, string name, int argc)
		{
			var key = (type, name, argc);
			if (s_Methods.TryGetValue(key, out MethodInfo found))
				return found;
			Assembly engine = typeof(Engine).Assembly;
			for (Type t = type; t != null && t.Assembly != engine && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == name && m.GetParameters().Length == argc && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
			s_Methods[key] = found;
			return found;
		}

		internal static void Send(MonoBehaviour b, string name)
		{
			MethodInfo m = FindMethod(b.GetType(), name, 0);
			if (m != null)
				Call(b, m, null);
		}

		internal static void Send(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = FindMethod(b.GetType(), name, 1);
			if (m != null)
				Call(b, m, new[] { arg });
		}

		internal static bool Call(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try
			{
				object r = m.Invoke(b, args);
				if (r is IEnumerator e)
					b.StartCoroutine(e);
				return true;
			}
			catch (TargetInvocationException e)
			{
				ReportException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				ReportException(e);
			}
			return false;
		}

		/// <summary>
		/// Exceptions from messages and coroutines are counted in Host.ExceptionCount and written
		/// to standard output, and the frame goes on; Unity logs them to its console instead.
		/// </summary>
		internal static void ReportException(Exception e)
		{
			Host.ExceptionCount++;
			Console.Out.WriteLine("Error: " + e.GetType().FullName + ": " + e.Message);
			Console.Out.WriteLine(e.StackTrace);
			Console.Out.Flush();
		}

		// Sends a message to every awoken behaviour on an active scene object.
		internal static void Broadcast(string name, object arg)
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
				if (!b.m_Destroyed && b.m_Awoken && b.m_GameObject.activeInHierarchy)
				{
					if (arg == null)
						Send(b, name);
					else
						Send(b, name, arg);
				}
		}

		// ---- frame loop ----

		internal static void StepFrame()
		{
			s_InFrame = true;
			try
			{
				Time.BeginFrame();
				Input.BeginFrame();
				if (Application.s_Paused)
				{
					Application.s_Paused = false;
					Broadcast("OnApplicationPause", false);
				}
				RunStarts();
				Physics.Simulate();
				RunUpdate("Update", true);
				RunCoroutines();
				Animation.AdvanceAll();
				AudioSource.AdvanceAll();
				RunUpdate("LateUpdate", false);
				// OnGUI is sent once a frame, after LateUpdate, with no separate layout, repaint
				// or input passes; Unity calls it several times a frame, once per GUI event.
				RunUpdate("OnGUI", false);
				ProcessDestroys();
				Screen.EndFrame();
			}
			finally
			{
				s_InFrame = false;
			}
			ProcessPendingLoads();
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 8; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour b in s_Behaviours.ToArray())
					if (!b.m_Started && b.m_Live && !b.m_Destroyed)
					{
						b.m_Started = true;
						Send(b, "Start");
						any = true;
					}
				if (!any)
					break;
			}
		}

		static void RunUpdate(string message, bool startFirst)
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
			{
				if (!b.m_Live || b.m_Destroyed)
					continue;
				if (!b.m_Started)
				{
					// Enabled during this frame's updates: it starts now and updates from the next frame.
					if (startFirst)
					{
						b.m_Started = true;
						Send(b, "Start");
					}
					continue;
				}
				Send(b, message);
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
				throw new NullReferenceException("routine is null");
			if (owner.m_Destroyed || owner.m_GameObject.m_IsAsset || !owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { m_Owner = owner };
			c.m_Stack.Push(routine);
			s_Coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			c.m_LastFrame = Time.s_FrameCount;
			while (!c.m_Done)
			{
				if (c.m_Stack.Count == 0)
				{
					c.m_Done = true;
					foreach (Coroutine parent in s_Coroutines.ToArray())
						if (!parent.m_Done && parent.m_Wait == c && parent.m_LastFrame < Time.s_FrameCount)
							Advance(parent);
					return;
				}
				IEnumerator top = c.m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					ReportException(e);
					c.m_Done = true;
					return;
				}
				if (!moved)
				{
					c.m_Stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator sub)
				{
					c.m_Stack.Push(sub);
					continue;
				}
				c.m_Wait = y;
				return;
			}
		}

		static bool Ready(Coroutine c)
		{
			if (c.m_LastFrame >= Time.s_FrameCount)
				return false;
			// Only these three kinds of wait are checked; a yielded value of any other type, null
			// included, lets the routine go on in the next frame's coroutine pass, whatever it
			// stands for.
			switch (c.m_Wait)
			{
				case WWW w: return w.isDone;
				case AsyncOperation a: return a.isDone;
				case Coroutine k: return k.m_Done;
				default: return true;
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in s_Coroutines)
				if (ReferenceEquals(c.m_Owner, owner))
					c.m_Done = true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Done)
					continue;
				if (c.m_Owner.m_Destroyed)
					c.m_Done = true;
				else if (Ready(c))
					Advance(c);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		// ---- destroy ----

		internal static void QueueDestroy(Object obj, float t)
		{
			if (t > 0f)
				s_TimedDestroy.Add(new KeyValuePair<Object, float>(obj, Time.s_Time + t));
			else if (!s_PendingDestroy.Contains(obj))
				s_PendingDestroy.Add(obj);
		}

		static void ProcessDestroys()
		{
			for (int i = s_TimedDestroy.Count - 1; i >= 0; i--)
				if (Time.s_Time >= s_TimedDestroy[i].Value)
				{
					if (!s_PendingDestroy.Contains(s_TimedDestroy[i].Key))
						s_PendingDestroy.Insert(0, s_TimedDestroy[i].Key);
					s_TimedDestroy.RemoveAt(i);
				}
			for (int pass = 0; pass < 16 && s_PendingDestroy.Count > 0; pass++)
			{
				Object[] list = s_PendingDestroy.ToArray();
				s_PendingDestroy.Clear();
				foreach (Object o in list)
					DestroyNow(o, false);
			}
			Compact();
		}

		static void Compact()
		{
			s_Objects.RemoveAll(o => o.m_Destroyed);
			s_Components.RemoveAll(o => o.m_Destroyed);
			s_Behaviours.RemoveAll(o => o.m_Destroyed);
			s_TimedDestroy.RemoveAll(p => p.Key.m_Destroyed);
			foreach (Coroutine c in s_Coroutines)
				if (c.m_Owner.m_Destroyed)
					c.m_Done = true;
		}

		internal static void DestroyNow(Object o, bool allowAsset)
		{
			if (o.m_Destroyed)
				return;
			if (o is GameObject go)
			{
				if (go.m_IsAsset && !allowAsset)
				{
					Debug.LogError("Destroying assets is not permitted to avoid data loss.");
					return;
				}
				Transform parent = go.m_Transform.m_Parent;
				List<GameObject> tree = Subtree(go);
				foreach (GameObject g in tree)
					foreach (Component c in g.m_Components.ToArray())
						if (c.m_Live)
						{
							c.m_Live = false;
							c.EngineDisable();
						}
				foreach (GameObject g in tree)
					foreach (Component c in g.m_Components.ToArray())
						c.EngineDestroy();
				foreach (GameObject g in tree)
				{
					g.m_Destroyed = true;
					foreach (Component c in g.m_Components)
						c.m_Destroyed = true;
				}
				if (parent != null)
					parent.m_Children.Remove(go.m_Transform);
			}
			else if (o is Component c)
			{
				if (c is Transform)
				{
					Debug.LogError("Destroying the transform component is not permitted. Destroy the game object instead.");
					return;
				}
				if (c.m_GameObject != null && c.m_GameObject.m_IsAsset && !allowAsset)
				{
					Debug.LogError("Destroying assets is not permitted to avoid data loss.");
					return;
				}
				if (c.m_Live)
				{
					c.m_Live = false;
					c.EngineDisable();
				}
				c.EngineDestroy();
				c.m_Destroyed = true;
				c.m_GameObject?.m_Components.Remove(c);
			}
			else
				o.m_Destroyed = true;
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original as GameObject ?? (original as Component)?.m_GameObject;
			if (srcRoot == null)
			{
				Object copy = original is Material m ? new Material(m) : original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			bool savedAsset = s_BuildingAsset;
			s_BuildingAsset = false;
			BeginDefer();
			GameObject root;
			try
			{
				root = CloneTree(srcRoot, null, map, pairs);
				root.name = srcRoot.name + "(Clone)";
				Transform t = root.m_Transform, s = srcRoot.m_Transform;
				t.m_LocalPosition = place ? position : s.position;
				t.m_LocalRotation = place ? Quaternion.Normalized(rotation) : s.rotation;
				t.m_LocalScale = s.m_LocalScale;
				foreach (KeyValuePair<Component, Component> p in pairs)
					p.Value.CopyFrom(p.Key, map);
				foreach (KeyValuePair<Component, Component> p in pairs)
					Refresh(p.Value);
			}
			finally
			{
				s_BuildingAsset = savedAsset;
				EndDefer();
			}
			return original is GameObject ? root : map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.m_ActiveSelf = src.m_ActiveSelf;
			Transform t = go.m_Transform, s = src.m_Transform;
			t.m_LocalPosition = s.m_LocalPosition;
			t.m_LocalRotation = s.m_LocalRotation;
			t.m_LocalScale = s.m_LocalScale;
			if (parent != null)
			{
				t.m_Parent = parent;
				parent.m_Children.Add(t);
			}
			map[src] = go;
			map[s] = t;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform)
					continue;
				Component n = Construct(c.GetType(), go);
				go.AttachComponent(n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in s.m_Children)
				CloneTree(child.m_GameObject, t, map, pairs);
			return go;
		}

		// Unity's serialised state of a script: public instance fields.
		internal static void CopySerializedFields(object source, object target, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(source.GetType()))
				f.SetValue(target, CloneValue(f.GetValue(source), map, 0));
		}

		static FieldInfo[] SerializedFields(Type type)
		{
			if (s_SerializedFields.TryGetValue(type, out FieldInfo[] fields))
				return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			Assembly engine = typeof(Engine).Assembly;
			for (Type t = type; t != null && t != typeof(object) && t.Assembly != engine; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					// Only public fields are copied, so a private field marked [SerializeField]
					// keeps the clone's own initial value here, while Unity serializes such fields
					// and copies them on Instantiate.
					if (f.IsPublic)
						list.Add(f);
				}
			fields = list.ToArray();
			s_SerializedFields[type] = fields;
			return fields;
		}

		static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsValueType)
				return v;
			if (v is Object o)
				return map.TryGetValue(o, out Object m) ? m : o;
			if (depth > 8)
				return v;
			if (v is Array a)
			{
				if (a.Rank != 1)
					return v;
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					copy.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
				return copy;
			}
			Type type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)v)
					copy.Add(CloneValue(e, map, depth + 1));
				return copy;
			}
			if (type.IsSerializable && type.Assembly != typeof(object).Assembly && type.Assembly != typeof(Engine).Assembly && !typeof(Delegate).IsAssignableFrom(type))
			{
				object copy = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
				foreach (FieldInfo f in SerializedFields(type))
					f.SetValue(copy, CloneValue(f.GetValue(v), map, depth + 1));
				return copy;
			}
			return v;
		}

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			if (type.IsAssignableFrom(typeof(GameObject)))
				foreach (GameObject go in s_Objects.ToArray())
					if (!go.m_Destroyed && go.activeInHierarchy)
						yield return go;
			if (typeof(Component).IsAssignableFrom(type) || type.IsAssignableFrom(typeof(Component)))
				foreach (Component c in s_Components.ToArray())
					if (!c.m_Destroyed && type.IsInstanceOfType(c) && c.m_GameObject.activeInHierarchy)
						yield return c;
		}

		// ---- scenes ----

		internal static void RequestLoad(string name, AsyncOperation op)
		{
			if (op == null && !s_InFrame && s_Loading == 0)
			{
				PerformLoad(name);
				ProcessPendingLoads();
				return;
			}
			s_PendingLevel = name;
			s_PendingOp = op;
			// Outside a frame a plain load runs at once; inside a frame or during another load it
			// waits until the frame ends, and an async one waits at least until the end of the
			// next frame. Unity completes LoadScene in the next frame.
			s_PendingFrame = op != null ? Time.s_FrameCount + 1 : Time.s_FrameCount;
		}

		internal static void ProcessPendingLoads()
		{
			for (int guard = 0; guard < 64 && s_Loading == 0 && s_PendingLevel != null && s_PendingFrame <= Time.s_FrameCount; guard++)
			{
				string name = s_PendingLevel;
				AsyncOperation op = s_PendingOp;
				s_PendingLevel = null;
				s_PendingOp = null;
				if (PerformLoad(name) && op != null)
					op.m_Done = true;
			}
		}

		internal static bool PerformLoad(string name)
		{
			if (name == null || !s_Scenes.TryGetValue(name, out Action builder))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return false;
			}
			s_Loading++;
			try
			{
				foreach (GameObject go in s_Objects.ToArray())
					if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroy)
						DestroyNow(go, false);
				Compact();
				s_Coroutines.RemoveAll(c => c.m_Done);
				Application.s_LoadedLevelName = name;
				BeginDefer();
				try
				{
					builder();
				}
				catch (Exception e)
				{
					ReportException(e);
				}
				finally
				{
					EndDefer();
				}
				Debug.Log("[scene] " + name);
				Host.RaiseSceneLoaded(name);
			}
			finally
			{
				s_Loading--;
			}
			return true;
		}

		// ---- Host.Reset ----

		internal static void Reset()
		{
			foreach (GameObject go in s_Objects)
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components)
					c.m_Destroyed = true;
			}
			s_Objects.Clear();
			s_Components.Clear();
			s_Behaviours.Clear();
			s_Defer.Clear();
			s_PendingDestroy.Clear();
			s_TimedDestroy.Clear();
			s_Coroutines.Clear();
			s_InFrame = false;
			s_Loading = 0;
			s_PendingLevel = null;
			s_PendingOp = null;
			s_BuildingAsset = false;
			s_ConstructingFor = null;
		}
	}
}

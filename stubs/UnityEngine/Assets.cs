// Stand-in for the Unity engine: Resources, AssetBundle and the reader of the placeholder asset files (.prefab, .asb).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
		static readonly HashSet<string> s_Loading = new HashSet<string>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }


		/// <summary>
		/// Unlike Unity, which loads assets built into the player, this stub knows only two kinds
		/// of resource file under Host.AssetsPath/Resources: a text .clip file for AudioClip, and a
		/// text .prefab file for everything else, which Placeholder parses.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null)
				return null;
			Type type = systemTypeInstance ?? typeof(Object);
			string file = Host.AssetsPath + "/Resources/" + path;
			if (type == typeof(AudioClip))
				return LoadClip(path, file + ".clip");
			if (!s_Cache.TryGetValue(path, out Object asset) || asset.m_Destroyed)
			{
				asset = null;
				if (!File.Exists(file + ".prefab"))
					return null;
				if (!s_Loading.Add(path))
				{
					Debug.LogError(file + ".prefab: refers to itself");
					return null;
				}
				try
				{
					asset = Placeholder.ReadPrefab(file + ".prefab");
				}
				finally
				{
					s_Loading.Remove(path);
				}
				s_Cache[path] = asset;
			}
			// Only a GameObject or a component on the prefab root can come back; asking for any
			// other type, such as Texture2D or TextAsset, gives null here, where Unity would load
			// that asset.
			return Placeholder.AsType((GameObject)asset, type);
		}

		static Object LoadClip(string path, string file)
		{
			string key = path + ".clip";
			if (s_Cache.TryGetValue(key, out Object clip) && !clip.m_Destroyed)
				return clip;
			if (!File.Exists(file))
				return null;
			// The .clip file holds only a length in seconds, read with the invariant culture, and
			// text that does not parse gives a one-second clip; Unity loads the audio data itself.
			if (!float.TryParse(File.ReadAllText(file).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out float length))
				length = 1f;
			clip = AudioClip.Make(path.Substring(path.LastIndexOf('/') + 1), length);
			s_Cache[key] = clip;
			return clip;
		}

		internal static void Reset()
		{
			foreach (Object o in s_Cache.Values)
				Placeholder.Discard(o);
			s_Cache.Clear();
			s_Loading.Clear();
		}
	}

	public sealed class AssetBundle : Object
	{
		static readonly Dictionary<string, List<GameObject>> s_Cache = new Dictionary<string, List<GameObject>>();
		static readonly HashSet<string> s_Open = new HashSet<string>();

		List<GameObject> m_Assets;
		string m_Key;
		bool m_Unloaded;

		public static AssetBundle CreateFromFile(string path)
		{
			if (path == null || !File.Exists(path))
			{
				Debug.LogError("AssetBundle.CreateFromFile: file not found: " + path);
				return null;
			}
			string full = Path.GetFullPath(path);
			// Unity 4 reads a binary bundle built by the editor; this stub reads the file as UTF-8
			// text in the placeholder format and keys the bundle by its full path.
			return FromText(full, File.ReadAllText(full, Encoding.UTF8));
		}

		// As in Unity, a bundle file can't be loaded again while it is loaded and not unloaded.
		internal static AssetBundle FromText(string key, string text)
		{
			if (!s_Open.Add(key))
			{
				Debug.LogError("The AssetBundle '" + key + "' can't be loaded because another AssetBundle with the same files is already loaded.");
				return null;
			}
			if (!s_Cache.TryGetValue(key, out List<GameObject> assets) || assets.Exists(a => a.m_Destroyed))
			{
				assets = Placeholder.ReadBundle(text, key);
				s_Cache[key] = assets;
			}
			return new AssetBundle { name = Path.GetFileNameWithoutExtension(key), m_Assets = assets, m_Key = key };
		}

		public Object Load(string name) { return Load(name, typeof(Object)); }

		public Object Load(string name, Type type)
		{
			if (m_Unloaded)
				return null;
			GameObject go = Find(name);
			return go == null ? null : Placeholder.AsType(go, type ?? typeof(Object));
		}

		GameObject Find(string name)
		{
			foreach (GameObject go in m_Assets)
				if (go.name == name)
					return go;
			foreach (GameObject go in m_Assets)
				if (string.Equals(go.name, name, StringComparison.OrdinalIgnoreCase))
					return go;
			return null;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (m_Unloaded)
				return;
			m_Unloaded = true;
			s_Open.Remove(m_Key);
			if (unloadAllLoadedObjects)
			{
				foreach (GameObject go in m_Assets)
					Placeholder.Discard(go);
				s_Cache.Remove(m_Key);
			}
		}

		internal static void Reset()
		{
			foreach (List<GameObject> list in s_Cache.Values)
				foreach (GameObject go in list)
					Placeholder.Discard(go);
			s_Cache.Clear();
			s_Open.Clear();
		}
	}

	// Reads the text placeholders that stand in for prefabs and asset bundles (see DESIGN.md "Placeholder assets").
	internal static class Placeholder
	{
		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

		internal static GameObject ReadPrefab(string file)
		{
			List<GameObject> list = Parse(File.ReadAllText(file, Encoding.UTF8), file, Path.GetFileNameWithoutExtension(file));
			return list[0];
		}

		internal static List<GameObject> ReadBundle(string text, string file) { return Parse(text, file, null); }

		internal static Object AsType(GameObject go, Type type)
		{
			if (type.IsAssignableFrom(typeof(GameObject)))
				return go;
			if (typeof(Component).IsAssignableFrom(type))
				return go.GetComponent(type);
			return null;
		}

		internal static void Discard(Object o)
		{
			if (o is GameObject go)
				Engine.DestroyNow(go, true);
			else if (o != null)
				o.m_Destroyed = true;
		}

		class State
		{
			public string file;
			public int line;
			public GameObject root;
			public Animation animation;

			public void Error(string message) { Debug.LogError(file + ":" + line + ": " + message); }
		}

		static List<GameObject> Parse(string text, string file, string prefabRoot)
		{
			List<GameObject> assets = new List<GameObject>();
			State st = new State { file = file };
			bool saved = Engine.s_BuildingAsset;
			Engine.s_BuildingAsset = true;
			try
			{
				if (prefabRoot != null)
				{
					st.root = new GameObject(prefabRoot);
					assets.Add(st.root);
				}
				string[] lines = text.Split('\n');
				for (int i = 0; i < lines.Length; i++)
				{
					st.line = i + 1;
					List<string> tok = Tokenize(lines[i]);
					if (tok.Count == 0)
						continue;
					try
					{
						Directive(st, tok, assets, prefabRoot != null);
					}
					catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException || e is InvalidCastException)
					{
						st.Error(e.Message);
					}
				}
			}
			finally
			{
				Engine.s_BuildingAsset = saved;
			}
			return assets;
		}

		static void Directive(State st, List<string> tok, List<GameObject> assets, bool isPrefab)
		{
			string d = tok[0];
			if (d == "asset")
			{
				if (isPrefab || tok.Count < 2)
				{
					st.Error(isPrefab ? "'asset' is only allowed in an asset bundle" : "'asset' needs a name");
					return;
				}
				st.root = new GameObject(tok[1]);
				st.animation = null;
				assets.Add(st.root);
				return;
			}
			if (st.root == null)
			{
				st.Error("'" + d + "' before the first 'asset'");
				return;
			}
			switch (d)
			{
				case "node":
					NodeDirective(st, tok);
					break;
				case "component":
					ComponentDirective(st, tok);
					break;
				case "tag":
					if (tok.Count < 2)
						st.Error("'tag' needs a tag");
					else
						Node(st.root, tok.Count > 2 ? tok[2] : null).tag = tok[1];
					break;
				case "layer":
					if (tok.Count < 2)
						st.Error("'layer' needs a number");
					else
						Node(st.root, tok.Count > 2 ? tok[2] : null).layer = int.Parse(tok[1], CultureInfo.InvariantCulture);
					break;
				case "clip":
					ClipDirective(st, tok);
					break;
				case "event":
					EventDirective(st, tok);
					break;
				default:
					st.Error("unknown directive '" + d + "'");
					break;
			}
		}

		static void NodeDirective(State st, List<string> tok)
		{
			string path = tok.Count > 1 && !tok[1].Contains("=") ? tok[1] : null;
			GameObject go = Node(st.root, path);
			Transform t = go.transform;
			for (int i = path != null ? 2 : 1; i < tok.Count; i++)
			{
				int eq = tok[i].IndexOf('=');
				string key = eq < 0 ? tok[i] : tok[i].Substring(0, eq), value = eq < 0 ? "" : tok[i].Substring(eq + 1);
				switch (key)
				{
					case "pos": t.localPosition = (Vector3)Convert(st, value, typeof(Vector3)); break;
					case "rot": t.localEulerAngles = (Vector3)Convert(st, value, typeof(Vector3)); break;
					case "scale": t.localScale = (Vector3)Convert(st, value, typeof(Vector3)); break;
					case "active": go.m_ActiveSelf = bool.Parse(value); break;
					default: st.Error("unknown node option '" + tok[i] + "'"); break;
				}
			}
		}

		static void ComponentDirective(State st, List<string> tok)
		{
			if (tok.Count < 2)
			{
				st.Error("'component' needs a type");
				return;
			}
			Type type = FindType(tok[1]);
			if (type == null)
			{
				st.Error("unknown component type '" + tok[1] + "'");
				return;
			}
			int next = 2;
			string path = null;
			if (tok.Count > 2 && !tok[2].Contains("="))
			{
				path = tok[2];
				next = 3;
			}
			GameObject go = Node(st.root, path);
			Component c = type == typeof(Transform) ? go.transform : go.AddComponent(type);
			if (c is Animation a)
				st.animation = a;
			for (int i = next; i < tok.Count; i++)
			{
				int eq = tok[i].IndexOf('=');
				if (eq <= 0)
				{
					st.Error("expected name=value, got '" + tok[i] + "'");
					continue;
				}
				Assign(st, c, tok[i].Substring(0, eq), tok[i].Substring(eq + 1));
			}
		}

		static void ClipDirective(State st, List<string> tok)
		{
			if (st.animation == null || tok.Count < 3)
			{
				st.Error(st.animation == null ? "'clip' without an Animation component before it" : "'clip' needs a name and a length");
				return;
			}
			WrapMode mode = WrapMode.Default;
			if (tok.Count > 3)
				switch (tok[3])
				{
					case "loop": mode = WrapMode.Loop; break;
					case "once": mode = WrapMode.Once; break;
					case "clamp": mode = WrapMode.ClampForever; break;
					case "pingpong": mode = WrapMode.PingPong; break;
					default: st.Error("unknown wrap mode '" + tok[3] + "'"); break;
				}
			AnimationClip clip = new AnimationClip { name = tok[1], length = ParseFloat(tok[2]), wrapMode = mode };
			st.animation.AddClip(clip, tok[1]);
		}

		static void EventDirective(State st, List<string> tok)
		{
			AnimationState s = st.animation != null && tok.Count >= 4 ? st.animation[tok[1]] : null;
			if (s == null)
			{
				st.Error(st.animation == null ? "'event' without an Animation component before it" : tok.Count < 4 ? "'event' needs a clip, a time and a method" : "unknown clip '" + tok[1] + "'");
				return;
			}
			s.clip.AddEvent(new AnimationEvent { time = ParseFloat(tok[2]), functionName = tok[3], stringParameter = tok.Count > 4 ? tok[4] : "" });
		}

		static GameObject Node(GameObject root, string path)
		{
			if (string.IsNullOrEmpty(path) || path == ".")
				return root;
			Transform t = root.transform;
			foreach (string part in path.Split('/'))
			{
				if (part.Length == 0 || part == ".")
					continue;
				Transform child = t.Find(part);
				if (child == null)
				{
					child = new GameObject(part).transform;
					child.SetParent(t, false);
				}
				t = child;
			}
			return t.gameObject;
		}

		static void Assign(State st, Component c, string member, string value)
		{
			Type type = c.GetType();
			FieldInfo f = type.GetField(member, BindingFlags.Public | BindingFlags.Instance);
			PropertyInfo p = f == null ? type.GetProperty(member, BindingFlags.Public | BindingFlags.Instance) : null;
			if (f == null && (p == null || !p.CanWrite || p.GetSetMethod() == null))
			{
				st.Error("'" + type.Name + "' has no public field or settable property '" + member + "'");
				return;
			}
			object v = Convert(st, value, f != null ? f.FieldType : p.PropertyType);
			if (f != null)
				f.SetValue(c, v);
			else
				p.SetValue(c, v, null);
		}

		static object Convert(State st, string value, Type type)
		{
			if (type.IsArray)
			{
				Type e = type.GetElementType();
				string[] parts = value.Length == 0 ? new string[0] : value.Split(';');
				Array a = Array.CreateInstance(e, parts.Length);
				for (int i = 0; i < parts.Length; i++)
					a.SetValue(Convert(st, parts[i], e), i);
				return a;
			}
			if (type == typeof(string))
				return value;
			if (!type.IsValueType && (value == "null" || value.Length == 0))
				return null;
			if (type.IsEnum)
				return Enum.Parse(type, value.Replace('|', ','));
			if (type == typeof(bool))
				return bool.Parse(value);
			if (type == typeof(int))
				return int.Parse(value, CultureInfo.InvariantCulture);
			if (type == typeof(float))
				return ParseFloat(value);
			if (type == typeof(double))
				return double.Parse(value, CultureInfo.InvariantCulture);
			if (type == typeof(long))
				return long.Parse(value, CultureInfo.InvariantCulture);
			if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Color) || type == typeof(Quaternion) || type == typeof(Rect))
			{
				string[] s = value.Split(',');
				float[] n = new float[s.Length];
				for (int i = 0; i < s.Length; i++)
					n[i] = ParseFloat(s[i]);
				float Get(int i) { return i < n.Length ? n[i] : 0f; }
				if (type == typeof(Vector2))
					return new Vector2(Get(0), Get(1));
				if (type == typeof(Color))
					return new Color(Get(0), Get(1), Get(2), n.Length > 3 ? n[3] : 1f);
				if (type == typeof(Quaternion))
					return Quaternion.Euler(Get(0), Get(1), Get(2));
				if (type == typeof(Rect))
					return new Rect(Get(0), Get(1), Get(2), Get(3));
				return new Vector3(Get(0), Get(1), Get(2));
			}
			if (type == typeof(Shader))
				return Shader.Find(value);
			if (type == typeof(Material))
				return new Material(Shader.Find(value)) { name = value };
			if (value.StartsWith("res:"))
			{
				string path = value.Substring(4);
				Object o = type == typeof(AudioClip) ? Resources.Load(path, typeof(AudioClip)) : Resources.Load(path, typeof(GameObject));
				if (o == null)
					st.Error("no resource '" + path + "'");
				return o is GameObject g ? AsType(g, type) : o;
			}
			if (value.StartsWith("node:"))
				return AsType(Node(st.root, value.Substring(5)), type);
			throw new FormatException("cannot convert '" + value + "' to " + type.Name);
		}

		static float ParseFloat(string s) { return float.Parse(s.Trim().TrimEnd('f', 'F'), NumberStyles.Float, CultureInfo.InvariantCulture); }

		internal static Type FindType(string name)
		{
			if (s_Types.TryGetValue(name, out Type found) && found != null)
				return found;
			found = Search(name);
			if (found == null)
			{
				foreach (string asm in new[] { "Assembly-CSharp", "Plugins" })
					try
					{
						Assembly.Load(asm);
					}
					catch (Exception e) when (e is IOException || e is BadImageFormatException)
					{
					}
				found = Search(name);
			}
			s_Types[name] = found;
			return found;
		}

		static Type Search(string name)
		{
			Type t = typeof(Component).Assembly.GetType("UnityEngine." + name);
			if (t != null && typeof(Component).IsAssignableFrom(t))
				return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = a.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach (Type k in types)
					if (k != null && (k.Name == name || k.FullName == name) && typeof(Component).IsAssignableFrom(k))
						return k;
			}
			return null;
		}

		static List<string> Tokenize(string line)
		{
			List<string> tok = new List<string>();
			StringBuilder cur = new StringBuilder();
			bool quoted = false, any = false;
			foreach (char ch in line.TrimEnd('\r'))
			{
				if (ch == '"')
				{
					quoted = !quoted;
					any = true;
				}
				else if (!quoted && ch == '#' && cur.Length == 0 && !any)
					break;
				else if (!quoted && char.IsWhiteSpace(ch))
				{
					if (any)
						tok.Add(cur.ToString());
					cur.Clear();
					any = false;
				}
				else
				{
					cur.Append(ch);
					any = true;
				}
			}
			if (any)
				tok.Add(cur.ToString());
			return tok;
		}
	}
}

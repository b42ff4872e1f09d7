// Stand-in for the Unity engine: GameObject (components, tag, layer, active state, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;
		internal bool m_DontDestroy;
		string m_Tag = "Untagged";
		int m_Layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			m_IsAsset = Engine.s_BuildingAsset;
			m_Transform = (Transform)Engine.Construct(typeof(Transform), this);
			m_Components.Add(m_Transform);
			if (!m_IsAsset)
				Engine.s_Objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_Transform; } }

		public string tag
		{
			get { return m_Tag; }
			// Any string is accepted here and null becomes "Untagged"; Unity rejects a tag that is
			// not defined in the tag manager.
			set { m_Tag = value ?? "Untagged"; }
		}

		public bool CompareTag(string tag) { return m_Tag == tag; }

		public int layer
		{
			get { return m_Layer; }
			set
			{
				if (value < 0 || value > 31)
					Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]");
				else
					m_Layer = value;
			}
		}

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (m_Destroyed)
					return false;
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf)
						return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_Destroyed || m_ActiveSelf == value)
				return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			if (was != activeInHierarchy)
				Engine.HierarchyActiveChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
			{
				Debug.LogError("AddComponent: '" + componentType + "' is not a component type that can be added");
				return null;
			}
			if (componentType == typeof(Transform))
				return m_Transform;
			Component c = Engine.Construct(componentType, this);
			AttachComponent(c);
			Engine.Refresh(c);
			return c;
		}

		public Component AddComponent(string className) { return AddComponent(Placeholder.FindType(className)); }

		internal void AttachComponent(Component c)
		{
			m_Components.Add(c);
			if (!m_IsAsset)
			{
				Engine.s_Components.Add(c);
				if (c is MonoBehaviour mb)
					Engine.s_Behaviours.Add(mb);
			}
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
				if (c is T t)
					return t;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
				for (Type t = c.GetType(); t != null && t != typeof(Object); t = t.BaseType)
					if (t.Name == type || t.FullName == type)
						return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components)
				if (c is T t)
					list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy)
				return default(T);
			return FindInChildren<T>(this);
		}

		static T FindInChildren<T>(GameObject go)
		{
			if (!go.m_ActiveSelf)
				return default(T);
			foreach (Component c in go.m_Components)
				if (c is T t)
					return t;
			foreach (Transform child in go.m_Transform.m_Children)
			{
				T found = FindInChildren<T>(child.m_GameObject);
				if (found != null)
					return found;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			if (includeInactive || activeInHierarchy)
				CollectInChildren(this, includeInactive, list);
			return list.ToArray();
		}

		static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.m_ActiveSelf)
				return;
			foreach (Component c in go.m_Components)
				if (c is T t)
					list.Add(t);
			foreach (Transform child in go.m_Transform.m_Children)
				CollectInChildren(child.m_GameObject, includeInactive, list);
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public static GameObject Find(string name)
		{
			if (name == null)
				return null;
			string[] parts = name.Split('/');
			bool rooted = name.StartsWith("/");
			int first = rooted ? 1 : 0;
			foreach (GameObject go in Engine.s_Objects)
			{
				if (go.m_Destroyed || go.name != parts[first] || (rooted && go.m_Transform.m_Parent != null) || !go.activeInHierarchy)
					continue;
				Transform t = go.m_Transform;
				for (int i = first + 1; i < parts.Length && t != null; i++)
					t = t.ChildNamed(parts[i], true);
				if (t != null)
					return t.m_GameObject;
			}
			return null;
		}
	}
}

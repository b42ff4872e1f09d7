// Stand-in for the Unity engine: renderers, materials, shaders, textures, meshes, line renderers and particle emitters (values only, nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			if (name == null)
				return null;
			// Any name gives a cached shader here, never null; Unity returns null for a shader it
			// does not have.
			if (!s_Shaders.TryGetValue(name, out Shader s) || s.m_Destroyed)
				s_Shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
		}

		public Material(Material source)
		{
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
			name = source.name;
		}
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		// Reads the size from a PNG header; other data keeps the current size.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24)
				return false;
			if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			// This gives true for any data of 24 or more bytes and decodes no pixels; Unity
			// returns false for data it cannot decode.
			return true;
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public int[] triangles { get; set; } = new int[0];
	}

	public class MeshFilter : Component
	{
		Mesh m_Mesh;

		public Mesh mesh
		{
			// Unity's first read of mesh copies the shared mesh, but here mesh and sharedMesh are
			// one object.
			get { return m_Mesh ?? (m_Mesh = new Mesh()); }
			set { m_Mesh = value; }
		}

		public Mesh sharedMesh
		{
			get { return m_Mesh; }
			set { m_Mesh = value; }
		}

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map) { m_Mesh = ((MeshFilter)source).m_Mesh; }
	}

	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];
		bool m_Instanced;

		public bool enabled { get; set; } = true;
		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;

		/// <summary>
		/// The box is centred on the transform and sized by its lossy scale; Unity builds it from
		/// the rendered geometry.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { SetFirst(value); }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; }
		}

		// Like Unity: reading material(s) gives this renderer its own copies.
		public Material material
		{
			get
			{
				if (m_Materials.Length == 0)
					SetFirst(new Material(Shader.Find("Diffuse")));
				Instance();
				return m_Materials[0];
			}
			set { SetFirst(value); }
		}

		public Material[] materials
		{
			get
			{
				Instance();
				return (Material[])m_Materials.Clone();
			}
			set { sharedMaterials = value; }
		}

		void SetFirst(Material m)
		{
			if (m_Materials.Length == 0)
				m_Materials = new Material[1];
			m_Materials[0] = m;
		}

		void Instance()
		{
			if (m_Instanced)
				return;
			m_Instanced = true;
			for (int i = 0; i < m_Materials.Length; i++)
				if (m_Materials[i] != null)
					m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
		}

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			Renderer s = (Renderer)source;
			enabled = s.enabled;
			castShadows = s.castShadows;
			receiveShadows = s.receiveShadows;
			m_Materials = new Material[s.m_Materials.Length];
			for (int i = 0; i < m_Materials.Length; i++)
				m_Materials[i] = s.m_Materials[i] != null ? new Material(s.m_Materials[i]) : null;
			m_Instanced = s.m_Instanced;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Bounds localBounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			base.CopyFrom(source, map);
			localBounds = ((SkinnedMeshRenderer)source).localBounds;
		}
	}

	public class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[2];

		public bool useWorldSpace { get; set; } = true;
		public float startWidth { get; private set; } = 1f;
		public float endWidth { get; private set; } = 1f;

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= m_Positions.Length)
			{
				Debug.LogError("LineRenderer.SetPosition index out of bounds!");
				return;
			}
			m_Positions[index] = position;
		}

		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			base.CopyFrom(source, map);
			LineRenderer s = (LineRenderer)source;
			m_Positions = (Vector3[])s.m_Positions.Clone();
			useWorldSpace = s.useWorldSpace;
			startWidth = s.startWidth;
			endWidth = s.endWidth;
		}
	}

	// Abstract in the engine: AddComponent<ParticleEmitter>() adds nothing. The emitters that can be added
	// have no script class in Unity 4 and are added by name, AddComponent("EllipsoidParticleEmitter").
	public abstract class ParticleEmitter : Component
	{
		public bool enabled { get; set; } = true;
		public bool emit { get; set; } = true;
		public bool useWorldSpace { get; set; } = true;
		public Vector3 localVelocity { get; set; }

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			ParticleEmitter s = (ParticleEmitter)source;
			enabled = s.enabled;
			emit = s.emit;
			useWorldSpace = s.useWorldSpace;
			localVelocity = s.localVelocity;
		}
	}

	sealed class EllipsoidParticleEmitter : ParticleEmitter
	{
	}
}

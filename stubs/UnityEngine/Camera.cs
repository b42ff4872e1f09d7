// Stand-in for the Unity engine: Camera (perspective and orthographic projection, no rendering).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		float? m_Aspect;

		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;

		public float aspect
		{
			get { return m_Aspect ?? (float)Screen.width / Screen.height; }
			set { m_Aspect = value; }
		}

		public static Camera main
		{
			get
			{
				foreach (Component c in Engine.s_Components)
					if (c is Camera cam && cam.enabled && !cam.m_Destroyed && cam.m_GameObject.CompareTag("MainCamera") && cam.m_GameObject.activeInHierarchy)
						return cam;
				return null;
			}
		}

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Component c in Engine.s_Components)
					if (c is Camera cam && cam.enabled && !cam.m_Destroyed && cam.m_GameObject.activeInHierarchy)
						list.Add(cam);
				return list.ToArray();
			}
		}

		// Half size of the view at distance 1 (perspective) or of the view volume (orthographic).
		Vector2 HalfExtent(float distance)
		{
			float h = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
			return new Vector2(h * aspect, h);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 c = Quaternion.Inverse(t.rotation) * (position - t.position);
			Vector2 e = HalfExtent(c.z);
			if (!orthographic && Math.Abs(c.z) < 1e-12f)
				return new Vector3(0.5f, 0.5f, 0f);
			return new Vector3((c.x / e.x + 1f) * 0.5f, (c.y / e.y + 1f) * 0.5f, c.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			// The viewport is mapped over the whole screen because this camera has no viewport
			// rect; in Unity this holds only for a camera whose rect covers the full screen.
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Transform t = transform;
			float vx = position.x / Screen.width * 2f - 1f, vy = position.y / Screen.height * 2f - 1f;
			if (orthographic)
			{
				Vector2 e = HalfExtent(1f);
				Vector3 o = new Vector3(vx * e.x, vy * e.y, nearClipPlane);
				return new Ray(t.position + t.rotation * o, t.rotation * Vector3.forward);
			}
			Vector2 h = HalfExtent(1f);
			Vector3 d = new Vector3(vx * h.x, vy * h.y, 1f);
			return new Ray(t.position + t.rotation * (d * nearClipPlane), t.rotation * d);
		}

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			base.CopyFrom(source, map);
			Camera s = (Camera)source;
			m_Aspect = s.m_Aspect;
			fieldOfView = s.fieldOfView;
			nearClipPlane = s.nearClipPlane;
			farClipPlane = s.farClipPlane;
			orthographic = s.orthographic;
			orthographicSize = s.orthographicSize;
			depth = s.depth;
			cullingMask = s.cullingMask;
		}
	}
}

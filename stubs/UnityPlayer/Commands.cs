// The start's typed commands, also used by the tests: frames, tap, swipe, key, show.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace UnityPlayer {
	public static class Commands {
		public static void Run(string line) {
			string[] w = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			string arg = w.Length > 1 ? w[1].Trim() : "";
			switch (w[0]) {
			case "frames": Host.Step(int.Parse(arg)); break;
			case "tap": Tap(arg); break;
			case "swipe": Swipe(arg); break;
			case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); break;
			case "show": Console.WriteLine(arg + " = " + Show(arg)); break;
			default: throw new ArgumentException("unknown command: " + w[0]);
			}
		}

		// Press and release on the named object's collider, through the camera that sees its layer; of
		// the objects of that name (stage select's pages repeat theirs, Jashin throws its rocks by the ten) the
		// first one on the screen, before those whose collider is off (a rock already shot lies there a while).
		// "NAME DX DY" touches DX, DY pixels beside its centre on the screen.
		public static void Tap(string arg) {
			string[] w = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			string name = w[0];
			Vector3 offset = w.Length == 3 ? new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0) : Vector3.zero;
			GameObject[] named = name.Contains("/") ? new[] { GameObject.Find(name) }
				: UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.name == name)
					.OrderBy(g => { Collider c = g.GetComponentInChildren<Collider>(); return c != null && !c.enabled; }).ToArray();
			if (named.Length == 0 || named[0] == null) throw new ArgumentException("no active object named " + name);
			Vector3[] points = named.Select(g => ScreenPoint(g) + offset).ToArray();
			foreach (Vector3 p in points)
				if (p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height) {
					TapScreen(p);
					return;
				}
			TapScreen(points[0]);
		}

		static Vector3 ScreenPoint(GameObject go) {
			Collider col = go.GetComponentInChildren<Collider>();
			Vector3 point = col != null ? col.bounds.center : go.transform.position;
			int layer = col != null ? col.gameObject.layer : go.layer;
			Camera cam = Camera.allCameras
				.Where(c => c.enabled && (c.cullingMask & (1 << layer)) != 0)
				.OrderByDescending(c => c.depth)
				.FirstOrDefault();
			if (cam == null) throw new ArgumentException("no camera sees layer " + layer);
			return cam.WorldToScreenPoint(point);
		}

		public static void TapScreen(Vector3 pos) {
			pos.z = 0;
			Host.SetMousePosition(pos);
			Host.SetMouseButton(0, true);
			Host.Step(2);
			Host.SetMouseButton(0, false);
			Host.Step();
		}

		// A quick 200-pixel drag from the screen centre.
		public static void Swipe(string dir) {
			Vector3 d;
			switch (dir) {
			case "up": d = new Vector3(0, 1, 0); break;
			case "down": d = new Vector3(0, -1, 0); break;
			case "left": d = new Vector3(-1, 0, 0); break;
			case "right": d = new Vector3(1, 0, 0); break;
			default: throw new ArgumentException("swipe up|down|left|right");
			}
			Vector3 pos = new Vector3(Screen.width / 2, Screen.height / 2, 0);
			Host.SetMousePosition(pos);
			Host.SetMouseButton(0, true);
			Host.Step();
			for (int i = 1; i <= 5; i++) {
				Host.SetMousePosition(pos + d * (40 * i));
				Host.Step();
			}
			Host.SetMouseButton(0, false);
			Host.Step();
		}

		public static void Key(KeyCode key) {
			Host.SetKey(key, true);
			Host.Step();
			Host.SetKey(key, false);
			Host.Step();
		}

		// A static field or property of a game, plug-in or engine type.
		public static object Show(string typeMember) {
			int dot = typeMember.LastIndexOf('.');
			string typeName = typeMember.Substring(0, dot), member = typeMember.Substring(dot + 1);
			Type type = new[] { typeof(GameGlobal).Assembly, typeof(AdMgr).Assembly, typeof(GameObject).Assembly }
				.Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null);
			if (type == null) throw new ArgumentException("no type " + typeName);
			const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
			FieldInfo f = type.GetField(member, flags);
			if (f != null) return f.GetValue(null);
			PropertyInfo p = type.GetProperty(member, flags);
			if (p != null) return p.GetValue(null, null);
			throw new ArgumentException("no static member " + typeMember);
		}
	}
}

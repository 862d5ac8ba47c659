// Stand-in for Unity: the scene's objects, their components and the player loop, as the scripts use them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal static List<GameObject> scene = new List<GameObject>();
		internal bool destroyed;
		public string name;

		// an Object tests false when null or destroyed
		public static implicit operator bool(Object o) {
			return (object)o != null && !o.destroyed;
		}

		// a live copy of the original component's GameObject, each component its own
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var source = ((Component)original).gameObject;
			var copy = new GameObject(source.name + "(Clone)");
			foreach(var c in source.components.Skip(1)) copy.components.Add(c.CopyTo(copy));
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy.GetComponent(original.GetType());
		}

		/// <summary>
		/// Marks the object destroyed and drops a GameObject from the scene at once, where Unity
		/// destroys after the current frame's Update; a component destroyed on its own stays in its
		/// GameObject's list here.
		/// </summary>
		public static void Destroy(Object obj) {
			obj.destroyed = true;
			var go = obj as GameObject;
			if(go == null) return;
			foreach(var c in go.components) c.destroyed = true;
			scene.Remove(go);
		}

		public static T[] FindObjectsOfType<T>() where T : Component {
			return scene.SelectMany(go => go.components).OfType<T>().ToArray();
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public string tag = "Untagged";

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			var c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component GetComponent(Type type) {
			return components.Find(type.IsInstanceOfType);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() {
			return (T)(object)gameObject.GetComponent(typeof(T));
		}

		internal virtual Component CopyTo(GameObject go) {
			var c = (Component)MemberwiseClone();
			c.gameObject = go;
			return c;
		}
	}

	public class MonoBehaviour : Component {
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;

		public Vector3 position {
			get { return parent ? parent.position + parent.rotation * localPosition : localPosition; }
			set { localPosition = parent ? Quaternion.Inverse(parent.rotation) * (value - parent.position) : value; }
		}

		public Vector3 TransformDirection(Vector3 direction) {
			return rotation * direction;
		}

		public void Translate(float x, float y, float z) {
			position += rotation * new Vector3(x, y, z);
		}
	}

	// Unity's part: one call plays one frame
	public static class PlayerLoop {
		static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

		// a new, empty scene
		public static void Clear() {
			Object.scene.Clear();
			started.Clear();
			Time.time = 0;
			Time.frameCount = 0;
			Input.held.Clear();
			GUI.typed = null;
			RenderSettings.Clear();
		}

		/// <summary>
		/// Each frame calls FixedUpdate and OnGUI exactly once, where Unity may run FixedUpdate
		/// zero or several times and OnGUI once per GUI event.
		/// </summary>
		public static void Frame() {
			var behaviours = Object.FindObjectsOfType<MonoBehaviour>();
			foreach(var b in behaviours)
				if(started.Add(b)) Call(b, "Start");
			foreach(var name in new[] { "FixedUpdate", "Update", "OnGUI" })
				foreach(var b in behaviours) Call(b, name);
			GUI.clicked = null;
			Time.time += Time.deltaTime;
			Time.frameCount += 1;
		}

		// found by name, as Unity does; a script's exception is logged and the frame goes on
		static void Call(MonoBehaviour b, string name) {
			var method = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			if(!b || method == null) return;
			try {
				method.Invoke(b, null);
			} catch(TargetInvocationException e) {
				Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
		}
	}
}

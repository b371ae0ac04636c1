// A plain stand-in of the Unity engine: objects, components and scripts, with only the members
// that the scripts in src/ and the host in example/ call.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {

	public class Object {
		public string name { get; set; }

		/// <summary>Copies a GameObject (name, tag and place; the placeholder items have no components) into the scene.</summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			if (original == null) {
				throw new ArgumentException ("The Object you want to instantiate is null.");
			}
			GameObject source = (GameObject)original;
			GameObject clone = new GameObject (source.name + "(Clone)");
			clone.tag = source.tag;
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		public static void Destroy (Object obj) {
			if (obj is GameObject gameObject) {
				SceneManager.loaded.Remove (gameObject);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public static void print (object message) => Console.WriteLine (message);

		/// <summary>Calls a method of the script by name, private ones too, as the engine does for its messages.</summary>
		internal void Call (string methodName) {
			MethodInfo method = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			method?.Invoke (this, null);
		}
	}

	public class GameObject : Object {
		private readonly List<Component> components = new List<Component> ();

		public string tag { get; set; } = "Untagged";
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			SceneManager.loaded.Add (this);
		}

		public void SetActive (bool value) => activeSelf = value;

		public T GetComponent<T> () {
			foreach (Component component in components) {
				if (component is T found) {
					return found;
				}
			}
			return default;
		}

		internal IEnumerable<MonoBehaviour> Scripts () {
			foreach (Component component in components.ToArray ()) {
				if (component is MonoBehaviour script) {
					yield return script;
				}
			}
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		public void SendMessage (string methodName) {
			foreach (MonoBehaviour script in Scripts ()) {
				script.Call (methodName);
			}
		}

		public static GameObject FindWithTag (string tag) => SceneManager.loaded.Find (o => o.tag == tag && o.activeSelf);
	}

	public class Transform : Component {
		public Vector3 position { get; set; }
		public Quaternion rotation { get; set; }

		public Vector3 eulerAngles {
			get => rotation.eulerAngles;
			set => rotation = new Quaternion { eulerAngles = value };
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	/// <summary>A rotation, held here as its Euler angles in degrees.</summary>
	public struct Quaternion {
		public Vector3 eulerAngles { get; set; }
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute {
	}
}

// Stand-in for the Unity engine's object model and player loop: Object, GameObject, Component,
// MonoBehaviour, Transform with a real parent chain, RectTransform, coroutines and the frame loop
// (PlayerLoop) that the start drives. No renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		string objectName;
		public virtual string name { get => objectName; set => objectName = value; }
		public override string ToString() => name;
	}

	public class GameObject : Object {
		public string tag;
		public Transform transform;
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name, params Type[] types) {
			this.name = name;
			transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			transform.gameObject = this;
			PlayerLoop.objects.Add(this);
			foreach (var t in types.Where(t => t != typeof(RectTransform))) {
				Add((Component)Activator.CreateInstance(t));
			}
		}

		Component Add(Component c) {
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component, new() => (T)Add(new T());
		public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.Prepend(transform).OfType<T>().ToArray();

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Logs a line whenever the state changes, which Unity does not do; View prints that log.
		/// </summary>
		public void SetActive(bool value) {
			if (active != value) {
				Debug.Log((value ? "shown " : "hidden ") + name);
			}
			active = value;
		}

		/// <summary>
		/// Finds inactive objects too and gives null for an unknown tag, unlike Unity, which
		/// returns only active objects and throws for an undefined tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => PlayerLoop.objects.FirstOrDefault(o => o.tag == tag);
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component {
	}

	public class Coroutine {
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame {
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) {
			PlayerLoop.Advance(new PlayerLoop.Routine { body = routine });
			return new Coroutine();
		}

		// The named method may be private and may be a plain method; only an IEnumerator runs on.
		public Coroutine StartCoroutine(string methodName) {
			var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null) is IEnumerator routine) {
				return StartCoroutine(routine);
			}
			return new Coroutine();
		}
	}

	public class Transform : Component {
		Transform parentTransform;
		public Vector3 localPosition;
		/// <summary>
		/// Starts all-zero where Unity starts at identity; Quaternion's operators read all-zero as
		/// identity.
		/// </summary>
		public Quaternion localRotation;
		public Vector3 localScale = Vector3.one;

		public Transform parent => parentTransform;

		public Vector3 position {
			get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
			set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
		}

		public Quaternion rotation {
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

		public Vector3 TransformPoint(Vector3 point) {
			var p = localPosition + localRotation * Vector3.Scale(localScale, point);
			return parentTransform == null ? p : parentTransform.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point) {
			var p = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
			return Vector3.Scale(Inverse(localScale), Quaternion.Inverse(localRotation) * (p - localPosition));
		}

		static Vector3 Inverse(Vector3 s) => new Vector3(1f / s.x, 1f / s.y, 1f / s.z);

		// Keeps the world position, rotation and scale.
		public void SetParent(Transform newParent) {
			var p = position;
			var r = rotation;
			var s = lossyScale;
			parentTransform = newParent;
			position = p;
			rotation = r;
			localScale = newParent == null ? s : Vector3.Scale(s, Inverse(newParent.lossyScale));
		}

		public void Rotate(float xAngle, float yAngle, float zAngle) {
			localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}
	}

	public class RectTransform : Transform {
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute {
		public HeaderAttribute(string header) {
		}
	}

	// The frame loop the start drives: Awake once on every script, then per frame Update on the
	// scripts whose object is active in the hierarchy, then the coroutines. Frames are 1/60 s.
	public static class PlayerLoop {
		internal class Routine {
			public IEnumerator body;
			public int frame;
			public double resumeAt;
			public bool endOfFrame;
		}

		public static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static int frame;
		static double time;
		public static readonly List<string> log = new List<string>();

		public static void Reset() {
			objects.Clear();
			routines.Clear();
			log.Clear();
			frame = 0;
			time = 0;
			Input.touches = new Touch[0];
		}

		static IEnumerable<MonoBehaviour> Scripts => objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

		static void Call(MonoBehaviour script, string method) {
			script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		public static void Awake() {
			// Calls Awake on every script at once, inactive objects included, while Unity waits
			// until an object is first active.
			foreach (var script in Scripts) {
				Call(script, "Awake");
			}
		}

		public static void Step() {
			frame++;
			time = frame * (double)Time.deltaTime;
			foreach (var script in Scripts.Where(s => s.gameObject.activeInHierarchy)) {
				Call(script, "Update");
			}
			// Coroutines keep running when their object is hidden, while Unity stops them when the
			// GameObject is deactivated.
			foreach (var routine in routines.ToList()) {
				if (routine.endOfFrame || routine.frame < frame && time >= routine.resumeAt - 1e-6) {
					routines.Remove(routine);
					Advance(routine);
				}
			}
		}

		internal static void Advance(Routine routine) {
			if (!routine.body.MoveNext()) {
				return;
			}
			routine.frame = frame;
			routine.endOfFrame = routine.body.Current is WaitForEndOfFrame;
			routine.resumeAt = time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
			routines.Add(routine);
		}
	}
}

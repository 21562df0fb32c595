// Stand-in of the Unity engine, not the engine itself: the scene's objects and components and the
// engine's frame loop, with only the members that the project calls. No physics, no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf { get; private set; } = true;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			PlayerLoop.scene.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		// The first component that is a T, or null, as in Unity.
		public T GetComponent<T>()
		{
			foreach (Component component in components)
				if (component is T found) return found;
			return default;
		}

		public void SetActive(bool value) { activeSelf = value; }

		// Calls the method on every MonoBehaviour of the object, disabled ones included, as a physics
		// engine does with its contacts.
		public void SendMessage(string methodName, object value)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
				behaviour.Call(methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public bool CompareTag(string tag) => gameObject.tag == tag;
	}

	// Its rotation is kept as forward and up. Nothing is parented here, so localPosition is position.
	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 forward = new Vector3(0, 0, 1);
		public Vector3 up = new Vector3(0, 1, 0);
		public Vector3 localPosition { get => position; set => position = value; }

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 offset = point - position;
			Vector3 right = Vector3.Cross(up, forward);
			return new Vector3(Vector3.Dot(offset, right), Vector3.Dot(offset, up), Vector3.Dot(offset, forward));
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(routine);
			if (coroutine.Step()) PlayerLoop.coroutines.Add(coroutine);
			return coroutine;
		}

		// Calls the named method of the script, private or declared in a base class, if it has one.
		internal void Call(string methodName, params object[] args)
		{
			for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			{
				MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
				if (method != null)
				{
					method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
					return;
				}
			}
		}
	}

	public class Coroutine
	{
		readonly IEnumerator routine;
		float resumeAt;
		int frame;

		internal Coroutine(IEnumerator routine) { this.routine = routine; }

		internal bool Due => Time.frameCount > frame && Time.time >= resumeAt;

		// Runs to the next yield; false once the routine has ended.
		internal bool Step()
		{
			if (!routine.MoveNext()) return false;
			frame = Time.frameCount;
			resumeAt = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : Time.time;
			return true;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
		public static float timeSinceLevelLoad;
		public static int frameCount;
	}

	// The engine's loop, as the host's calls.
	public static class PlayerLoop
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

		// Empties the scene, as loading a new level does.
		public static void NewScene()
		{
			scene.Clear();
			coroutines.Clear();
			Time.timeSinceLevelLoad = 0;
		}

		// One frame: Start for behaviours not yet started, FixedUpdate, Update, then the coroutines due.
		public static void RunFrame(float deltaTime)
		{
			Time.frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.timeSinceLevelLoad += deltaTime;
			foreach (Rigidbody body in Components<Rigidbody>()) body.ClearForces();
			foreach (MonoBehaviour behaviour in Components<MonoBehaviour>())
				if (behaviour.enabled && !behaviour.started)
				{
					behaviour.started = true;
					behaviour.Call("Start");
				}
			CallEnabled("FixedUpdate");
			CallEnabled("Update");
			foreach (Coroutine coroutine in coroutines.ToList())
				if (coroutine.Due && !coroutine.Step()) coroutines.Remove(coroutine);
		}

		static List<T> Components<T>() =>
			scene.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToList();

		static void CallEnabled(string methodName)
		{
			foreach (MonoBehaviour behaviour in Components<MonoBehaviour>())
				if (behaviour.enabled) behaviour.Call(methodName);
		}
	}
}

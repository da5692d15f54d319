// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// coroutines and the attributes the scripts use): the engine cannot be had here. It keeps Unity's
// lifecycle: Awake and OnEnable when a component comes alive, Start before its first Update, Update
// each frame, OnDisable and OnDestroy on Destroy. The host runs a frame with MonoBehaviour.RunFrame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		/// <summary>Every live object, assets included.</summary>
		internal static readonly List<Object> All = new List<Object>();

		[NonSerialized] internal bool Destroyed;
		private string _name = "";

		public Object()
		{
			All.Add(this);
		}

		public virtual string name
		{
			get => _name;
			set => _name = value;
		}

		public static Object Instantiate(Object original) => ((GameObject)original).Clone();

		public static void Destroy(Object obj)
		{
			if (obj is GameObject gameObject)
				gameObject.DestroyTree();
		}

		/// <summary>No scene is ever loaded here, so every object already stays.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}

		public static T FindObjectOfType<T>() where T : Object => (T)FindSceneObjectsOfType(typeof(T)).FirstOrDefault();

		/// <summary>Live, active scene objects only: no prefab and nothing destroyed.</summary>
		public static Object[] FindSceneObjectsOfType(Type type)
		{
			return All.OfType<GameObject>().Where(g => g.IsLive && g.activeInHierarchy)
				.SelectMany(g => g.Components.Cast<Object>().Prepend(g)).Where(type.IsInstanceOfType).ToArray();
		}

		/// <summary>Host-only: sets a serialized private field, as the editor's inspector would.</summary>
		public static void SetSerializedField(Object target, string field, object value)
		{
			target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> Components = new List<Component>();
		[NonSerialized] private Transform _transform;
		[NonSerialized] private bool _isPrefab;
		private bool _activeSelf = true;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			Attach(typeof(Transform));
		}

		public Transform transform => _transform;
		public bool activeSelf => _activeSelf;
		public bool activeInHierarchy => _activeSelf && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy);

		/// <summary>A scene object: not destroyed and not part of a prefab.</summary>
		internal bool IsLive => !Destroyed && !Root._isPrefab;
		private GameObject Root => _transform.parent == null ? this : _transform.parent.gameObject.Root;

		/// <summary>
		/// Host-only: makes this object and its children a prefab, an asset that no Find sees and no
		/// frame runs; Instantiate makes scene objects of it.
		/// </summary>
		public GameObject MarkAsPrefab()
		{
			_isPrefab = true;
			return this;
		}

		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			_activeSelf = value;
			if (!IsLive || wasActive == activeInHierarchy)
				return;
			Propagate(value);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		private Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(required.Type) == null)
					AddComponent(required.Type);
			}
			Component component = Attach(type);
			if (component is MonoBehaviour behaviour && IsLive && activeInHierarchy)
				behaviour.Wake();
			return component;
		}

		/// <summary>Adds the component with no lifecycle call; a RectTransform replaces the Transform.</summary>
		private Component Attach(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.Owner = this;
			if (component is Transform transform)
			{
				Transform old = _transform;
				if (old != null)
				{
					transform.localPosition = old.localPosition;
					transform.localScale = old.localScale;
					transform.Parent = old.Parent;
					old.Parent?.Children.Add(transform);
					old.Parent?.Children.Remove(old);
					transform.Children.AddRange(old.Children);
					old.Children.ForEach(child => child.Parent = transform);
					Components.Remove(old);
				}
				_transform = transform;
			}
			Components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => Components.OfType<T>().FirstOrDefault();

		private Component GetComponent(Type type) => Components.FirstOrDefault(type.IsInstanceOfType);

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return Components.OfType<T>().Concat(_transform.Children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		/// <summary>Wakes, or puts to sleep, the behaviours of this object and its active children.</summary>
		private void Propagate(bool active)
		{
			foreach (MonoBehaviour behaviour in Components.OfType<MonoBehaviour>().ToArray())
			{
				if (active)
					behaviour.Wake();
				else
					behaviour.Sleep();
			}
			foreach (Transform child in _transform.Children.ToArray())
			{
				if (child.gameObject._activeSelf)
					child.gameObject.Propagate(active);
			}
		}

		internal void DestroyTree()
		{
			if (IsLive && activeInHierarchy)
				Propagate(false);
			_transform.Parent?.Children.Remove(_transform);
			_transform.Parent = null;
			Kill();
		}

		private void Kill()
		{
			foreach (Transform child in _transform.Children.ToArray())
				child.gameObject.Kill();
			foreach (Component component in Components)
			{
				if (component is MonoBehaviour behaviour && behaviour.Awoken)
					behaviour.Send("OnDestroy");
				component.Destroyed = true;
				All.Remove(component);
			}
			Destroyed = true;
			All.Remove(this);
		}

		/// <summary>
		/// Copies this object with its children and components. The fields Unity serializes are
		/// copied, and those that point inside the hierarchy point at the copies; Awake then runs.
		/// </summary>
		internal GameObject Clone()
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component)
					CopyFields(pair.Key, pair.Value, map);
			}
			if (copy.activeInHierarchy)
				copy.Propagate(true);
			return copy;
		}

		private GameObject CloneTree(Dictionary<Object, Object> map)
		{
			var copy = new GameObject(name) { _activeSelf = _activeSelf };
			map[this] = copy;
			foreach (Component component in Components)
				map[component] = component.GetType() == typeof(Transform) ? copy._transform : copy.Attach(component.GetType());
			foreach (Transform child in _transform.Children)
			{
				Transform childCopy = child.gameObject.CloneTree(map)._transform;
				childCopy.Parent = copy._transform;
				copy._transform.Children.Add(childCopy);
			}
			return copy;
		}

		private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type type = from.GetType(); type != typeof(Object); type = type.BaseType)
			{
				bool engineType = type.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsDefined(typeof(NonSerializedAttribute)) || field.IsInitOnly || !(engineType || field.IsPublic || field.IsDefined(typeof(SerializeField))))
						continue;
					object value = field.GetValue(from);
					field.SetValue(to, value is Object reference && map.TryGetValue(reference, out Object copy) ? copy : value);
				}
			}
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject Owner;

		public GameObject gameObject => Owner;
		public Transform transform => Owner.transform;

		public override string name
		{
			get => Owner.name;
			set => Owner.name = value;
		}

		public Renderer renderer => GetComponent<Renderer>();
		public Animation animation => GetComponent<Animation>();
		public Camera camera => GetComponent<Camera>();

		public T GetComponent<T>() where T : Component => Owner.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() where T : Component => Owner.GetComponentsInChildren<T>();
	}

	public class Behaviour : Component
	{
		private bool _enabled = true;

		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				if (this is MonoBehaviour behaviour && behaviour.Awoken && gameObject.IsLive && gameObject.activeInHierarchy)
					behaviour.Send(value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool Awoken;
		[NonSerialized] private bool _started;
		[NonSerialized] private List<Routine> _routines = new List<Routine>();

		private bool IsRunning => !Destroyed && enabled && gameObject.IsLive && gameObject.activeInHierarchy;

		internal void Wake()
		{
			if (!Awoken)
			{
				Awoken = true;
				Send("Awake");
			}
			if (enabled)
				Send("OnEnable");
		}

		internal void Sleep()
		{
			if (Awoken && enabled)
				Send("OnDisable");
		}

		/// <summary>Calls the message method of that name, public or not; an exception is logged, as Unity does.</summary>
		internal object Send(string message)
		{
			for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method == null)
					continue;
				try
				{
					return method.Invoke(this, null);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException);
					return null;
				}
			}
			return null;
		}

		public void StartCoroutine(string methodName)
		{
			var routine = new Routine { Name = methodName, Steps = (IEnumerator)Send(methodName) };
			_routines.Add(routine);
			Step(routine);
		}

		public void StopCoroutine(string methodName) => _routines.RemoveAll(routine => routine.Name == methodName);

		private void Step(Routine routine)
		{
			if (Time.time < routine.Until)
				return;
			if (!routine.Steps.MoveNext())
				_routines.Remove(routine);
			else if (routine.Steps.Current is WaitForSeconds wait)
				routine.Until = Time.time + wait.Seconds;
		}

		/// <summary>
		/// Host-only: runs one frame of the given length: Time advances, then Start, Update and the
		/// coroutines of every running behaviour.
		/// </summary>
		public static void RunFrame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.unscaledTime += deltaTime;
			Time.frameCount++;
			MonoBehaviour[] running = FindSceneObjectsOfType(typeof(MonoBehaviour)).Cast<MonoBehaviour>().ToArray();
			foreach (MonoBehaviour behaviour in running.Where(b => !b._started && b.IsRunning))
			{
				behaviour._started = true;
				behaviour.Send("Start");
			}
			foreach (MonoBehaviour behaviour in running.Where(b => b.IsRunning))
				behaviour.Send("Update");
			foreach (MonoBehaviour behaviour in running.Where(b => b.IsRunning))
			{
				foreach (Routine routine in behaviour._routines.ToArray())
					behaviour.Step(routine);
			}
		}

		private class Routine
		{
			public string Name;
			public IEnumerator Steps;
			public float Until;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float Seconds;

		public WaitForSeconds(float seconds)
		{
			Seconds = seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public readonly Type Type;

		public RequireComponent(Type type)
		{
			Type = type;
		}
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
	public class ExecuteInEditMode : Attribute
	{
	}
}

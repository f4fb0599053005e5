// Plain stand-in for the Unity engine's object model (not the engine): game objects, their
// components, prefabs and Instantiate, with only the members that the project calls.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Anything the engine names: game objects, components and assets.
	/// </summary>
	public class Object
	{
		public string name;

		/// <summary>
		/// Copies the component's game object with all its components; the copy's references to the
		/// original's own objects point at its own.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Component
		{
			GameObject source = original.gameObject;
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			Dictionary<object, object> own = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			own[source] = copy;
			foreach (Component component in source.components)
			{
				own[component] = component == source.transform ? copy.transform : copy.AddComponent(component.GetType());
			}
			foreach (Component component in source.components)
			{
				for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
				{
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						field.SetValue(own[component], CopyOf(field.GetValue(component), own));
					}
				}
			}
			return (T)own[original];
		}

		private static object CopyOf(object value, Dictionary<object, object> own)
		{
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(CopyOf(array.GetValue(i), own), i);
				}
				return copy;
			}
			return value != null && own.TryGetValue(value, out object mine) ? mine : value;
		}
	}

	/// <summary>
	/// A part of a game object.
	/// </summary>
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => this.gameObject.transform;

		public string tag
		{
			get => this.gameObject.tag;
			set => this.gameObject.tag = value;
		}

		public T GetComponent<T>() where T : Component
		{
			return this.gameObject.GetComponent<T>();
		}
	}

	/// <summary>
	/// A script component; the scene calls its Start, Update, LateUpdate and gizmo methods by name.
	/// </summary>
	public class MonoBehaviour : Component
	{
	}

	/// <summary>
	/// Place and turn of a game object.
	/// </summary>
	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
	}

	/// <summary>
	/// A game object: in the scene, or a prefab that no frame runs until Instantiate copies it.
	/// </summary>
	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		private readonly bool prefab;
		private bool active = true;

		public GameObject(string name) : this(name, false)
		{
		}

		public GameObject(string name, bool prefab)
		{
			this.name = name;
			this.prefab = prefab;
			this.transform = (Transform)AddComponent(typeof(Transform));
		}

		public bool activeSelf => this.active;

		public void SetActive(bool value)
		{
			this.active = value;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			this.components.Add(component);
			if (!this.prefab && component is MonoBehaviour behaviour)
			{
				Scene.behaviours.Add(behaviour);
			}
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return this.components.Find(component => component is T) as T;
		}
	}
}

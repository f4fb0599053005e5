// Plain stand-in for the part of the Unity engine that runs a scene (not the engine): frames and the
// editor's gizmo pass.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The open scene: its behaviours in creation order, run a frame at a time.
	/// </summary>
	public static class Scene
	{
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

		/// <summary>
		/// Closes the scene: no behaviours and no gizmos drawn.
		/// </summary>
		public static void Clear()
		{
			behaviours.Clear();
			started.Clear();
			Gizmos.drawn.Clear();
		}

		/// <summary>
		/// Start on each active behaviour not yet started, then every Update, then every LateUpdate.
		/// </summary>
		public static void RunFrame()
		{
			for (int i = 0; i < behaviours.Count; i++)
			{
				if (behaviours[i].gameObject.activeSelf && started.Add(behaviours[i]))
				{
					Call(behaviours[i], "Start");
				}
			}
			CallStarted("Update");
			CallStarted("LateUpdate");
		}

		/// <summary>
		/// OnDrawGizmos on every active behaviour, and OnDrawGizmosSelected on the selected object's.
		/// </summary>
		public static void DrawGizmos(GameObject selected)
		{
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (behaviour.gameObject.activeSelf)
				{
					Gizmos.owner = behaviour.GetType().Name;
					Call(behaviour, "OnDrawGizmos");
					if (behaviour.gameObject == selected)
					{
						Call(behaviour, "OnDrawGizmosSelected");
					}
				}
			}
		}

		private static void CallStarted(string method)
		{
			for (int i = 0; i < behaviours.Count; i++)
			{
				if (behaviours[i].gameObject.activeSelf && started.Contains(behaviours[i]))
				{
					Call(behaviours[i], method);
				}
			}
		}

		// The most derived declaration of the name, private or not, as the engine finds it.
		private static void Call(MonoBehaviour behaviour, string method)
		{
			for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			{
				MethodInfo found = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (found != null)
				{
					found.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
					return;
				}
			}
		}
	}
}

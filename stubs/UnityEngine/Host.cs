// Stand-in for the Unity engine (a host, not rebuilt): the host side that Unity's player loop and
// editor play, for the example and tests only. RunFrame runs one frame; Resources.Register stores a
// prefab that the host built.
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Host
	{
		internal static int frameCount;

		/// <summary>
		/// One frame of the given length: the clock moves on, then Start (first frame only) and
		/// Update of each enabled script, then waiting coroutines and due Invoke timers.
		/// </summary>
		public static void RunFrame(float seconds)
		{
			frameCount++;
			Time.deltaTime = seconds;
			Time.time += seconds;
			Time.realtimeSinceStartup += seconds;
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject go in GameObject.scene.ToArray())
			{
				foreach (Component component in go.components)
				{
					if (component is MonoBehaviour && go.activeInHierarchy && ((MonoBehaviour)component).awoken)
					{
						behaviours.Add((MonoBehaviour)component);
					}
				}
			}
			foreach (string message in new string[] { "Start", "Update" })
			{
				foreach (MonoBehaviour behaviour in behaviours)
				{
					if (Live(behaviour) && behaviour.enabled && (message == "Update" || !behaviour.started))
					{
						behaviour.started = true;
						Send(behaviour, message);
					}
				}
			}
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (Live(behaviour))
				{
					behaviour.RunTimers();
				}
			}
		}

		static bool Live(MonoBehaviour behaviour)
		{
			return GameObject.scene.Contains(behaviour.gameObject) && behaviour.gameObject.activeInHierarchy;
		}

		/// <summary>
		/// Calls the named method, private ones too, taking the argument or none, as Unity's messages do.
		/// </summary>
		internal static void Send(object target, string methodName, params object[] args)
		{
			for (System.Type type = target.GetType(); type != typeof(Behaviour); type = type.BaseType)
			{
				foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int count = method.GetParameters().Length;
					if (method.Name == methodName && (count == args.Length || count == 0))
					{
						try
						{
							method.Invoke(target, count == 0 ? null : args);
						}
						catch (TargetInvocationException e)
						{
							ExceptionDispatchInfo.Capture(e.InnerException).Throw();
						}
						return;
					}
				}
			}
		}
	}
}

// Part of the engine stand-in (not Unity API), shared by the plug-in stand-ins (Day7, Stan's Assets): a
// native plug-in answers on a later frame, so answers are raised on the next frame. Event handlers whose
// target is a destroyed Unity object (left behind by an earlier run of the world) are skipped.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine
{
	internal static class PluginAnswers
	{
		public static void NextFrame(MonoBehaviour host, Action action)
		{
			host.StartCoroutine(Run(action));
		}

		private static IEnumerator Run(Action action)
		{
			yield return null;
			action();
		}

		public static IEnumerable<T> Live<T>(T handlers) where T : Delegate
		{
			if (handlers == null)
			{
				yield break;
			}
			foreach (Delegate d in handlers.GetInvocationList())
			{
				UnityEngine.Object target = d.Target as UnityEngine.Object;
				if (!ReferenceEquals(target, null) && target == null)
				{
					continue;
				}
				yield return (T)d;
			}
		}
	}
}

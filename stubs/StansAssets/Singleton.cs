// Stand-in for Stan's Assets' SA.Common.Pattern.Singleton<T>: a MonoBehaviour singleton whose
// static Instance finds the one in the world or makes it on demand on a GameObject named after
// the type. A destroyed instance (e.g. after the player resets the world) is made anew.
using UnityEngine;

namespace SA.Common.Pattern
{
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T _instance;

		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = FindObjectOfType(typeof(T)) as T;
					if (_instance == null)
					{
						_instance = new GameObject(typeof(T).Name).AddComponent<T>();
						DontDestroyOnLoad(_instance.gameObject);
					}
				}
				return _instance;
			}
		}

		/// <summary>Not Stan's API: the live instance, or null, without making one.</summary>
		internal static T Existing
		{
			get { return _instance == null ? null : _instance; }
		}
	}
}

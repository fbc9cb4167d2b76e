/*
 * Gives each MonoBehaviour subclass T one shared instance. The getter first searches the scene,
 * then adds T to a GameObject named after T, creating that object if none exists. The getter is
 * synchronized. OnApplicationQuit drops the cached reference, and SetParent moves this object
 * under a named parent, creating the parent if absent.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	/// <summary>
	/// Instance 반환 싱글톤 인스턴스 참조
	/// </summary>
	public static T Instance
	{
		[MethodImpl(MethodImplOptions.Synchronized)] 
		get
		{
			if (_instance == null)
			{
				_instance = (T) FindObjectOfType (typeof(T));

				if (_instance == null) {
					string className = typeof(T).ToString ();
					GameObject obj = GameObject.Find (className);
					if(obj == null){
						obj = new GameObject();
						obj.name = className;
					}
					_instance = obj.AddComponent<T> ();
				}
			}			
			return _instance;
		}
	}

    public virtual void OnApplicationQuit()
    {
        _instance = null;
    }

	protected void SetParent(string parentGOName)
	{
		if (parentGOName != null)
		{
			GameObject parentGO = GameObject.Find(parentGOName);
			if (parentGO == null){
				parentGO = new GameObject ();
				parentGO.name = parentGOName;
			}
			transform.parent = parentGO.transform;
		}
	}
}

// Stand-in for UnityEngine.Component and Behaviour: a part of a GameObject; the lookups delegate to it.
// Behaviour.enabled sends OnEnable/OnDisable as Unity does.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject mGameObject;

		public GameObject gameObject { get { return mGameObject; } }

		public Transform transform { get { return mGameObject.mTransform; } }

		/// <summary>
		/// Without a GameObject, the component keeps and returns its own name here; in Unity every
		/// component belongs to a GameObject and its name is always that object's name.
		/// </summary>
		internal override string GetName() { return mGameObject != null ? mGameObject.name : mName; }

		internal override void SetName(string value)
		{
			if (mGameObject != null) mGameObject.name = value; else mName = value ?? "";
		}

		public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }

		public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }

		public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }

		public T GetComponentInParent<T>() { return mGameObject.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { mGameObject.SendMessage(methodName); }

		public void SendMessage(string methodName, object value) { mGameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		internal bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				if (this is MonoBehaviour mb) World.Refresh(mb);
			}
		}
	}
}

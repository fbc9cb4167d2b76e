// Stand-in for UnityEngine.GameObject: name, tag, layer, active state, components and Find. A placeholder
// (what a scene or prefab would hold) answers GetComponent/GetComponentInChildren for a missing component
// by adding it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component>();
		internal Transform mTransform;
		internal bool mActiveSelf = true;
		/// <summary>False for prefab assets (Resources.Load): they get no messages and Find ignores them.</summary>
		internal bool mInWorld = true;
		/// <summary>Stands for content the missing scenes/prefabs would have.</summary>
		internal bool mPlaceholder;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inWorld)
		{
			mName = name ?? "";
			mInWorld = inWorld;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			mComponents.Add(mTransform);
			World.Register(this);
		}

		public Transform transform { get { return mTransform; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return mActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (mDestroyed || !mActiveSelf) return false;
				Transform p = mTransform.mParent;
				return p == null ? mInWorld : p.mGameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (mDestroyed || mActiveSelf == value) return;
			bool was = activeInHierarchy;
			mActiveSelf = value;
			if (was != activeInHierarchy) World.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)World.AddComponent(this, typeof(T)); }

		public Component AddComponent(Type componentType) { return World.AddComponent(this, componentType); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		internal Component GetComponent(Type type)
		{
			Component c = Own(type);
			// A placeholder that lacks the component gets one added and returned here, where
			// Unity's GetComponent returns null for a missing component.
			if (c == null && mPlaceholder) c = World.AddFor(this, type);
			return c;
		}

		internal Component Own(Type type)
		{
			foreach (Component c in mComponents)
				if (!c.mDestroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			Component c = Below(typeof(T), false);
			// A placeholder gets the missing component added here too, where Unity returns null.
			if (c == null && mPlaceholder) c = World.AddFor(this, typeof(T));
			return (T)(object)c;
		}

		Component Below(Type type, bool includeInactive)
		{
			// The object's own components count here even when it is inactive, as do those of
			// children whose parent chain is inactive; Unity, without includeInactive, returns
			// only components on active objects.
			Component c = Own(type);
			if (c != null) return c;
			foreach (Transform child in mTransform.mChildren.ToArray())
			{
				GameObject g = child.mGameObject;
				if (g.mDestroyed || (!includeInactive && !g.mActiveSelf)) continue;
				c = g.Below(type, includeInactive);
				if (c != null) return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectBelow(list, includeInactive);
			return list.ToArray();
		}

		void CollectBelow<T>(List<T> list, bool includeInactive)
		{
			foreach (Component c in mComponents)
				if (!c.mDestroyed && c is T t) list.Add(t);
			foreach (Transform child in mTransform.mChildren.ToArray())
			{
				GameObject g = child.mGameObject;
				if (g.mDestroyed || (!includeInactive && !g.mActiveSelf)) continue;
				g.CollectBelow(list, includeInactive);
			}
		}

		public T GetComponentInParent<T>()
		{
			// Components on inactive objects are returned here; Unity's GetComponentInParent,
			// without includeInactive, skips them.
			for (Transform t = mTransform; t != null; t = t.mParent)
			{
				Component c = t.mGameObject.Own(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return default(T);
		}

		public void SendMessage(string methodName) { World.SendMessage(this, methodName, null, false); }

		public void SendMessage(string methodName, object value) { World.SendMessage(this, methodName, value, true); }

		/// <summary>An active object in the running scenes with that name ("a/b" is a path from a root).</summary>
		public static GameObject Find(string name) { return World.Find(name); }
	}
}

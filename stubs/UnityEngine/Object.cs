// Stand-in for UnityEngine.Object: the base of every engine object. As in Unity, a destroyed object
// compares equal to null (== / != / implicit bool), and Destroy, Instantiate and FindObjectOfType live here.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool mDestroyed;
		internal string mName = "";

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return mName; }
		internal virtual void SetName(string value) { mName = value ?? ""; }

		internal static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.mDestroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other)
		{
			if (other == null) return IsNull(this);
			Object o = other as Object;
			return !ReferenceEquals(o, null) && this == o;
		}

		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

		public override string ToString()
		{
			return (IsNull(this) ? "null" : name) + " (" + GetType().FullName + ")";
		}

		internal Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.mName = name + "(Clone)";
			return copy;
		}

		/// <summary>Destroyed at the end of the current frame (OnDisable/OnDestroy fire then).</summary>
		public static void Destroy(Object obj) { World.Destroy(obj); }

		/// <summary>
		/// Does nothing here; Unity keeps the target's root object alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static Object Instantiate(Object original) { return World.Instantiate(original, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// The rotation is ignored here; Unity gives the copy that rotation.
			return World.Instantiate(original, position);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)World.Instantiate(original, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)World.Instantiate(original, position);
		}

		public static Object FindObjectOfType(Type type) { return World.FindObjectOfType(type); }
	}
}

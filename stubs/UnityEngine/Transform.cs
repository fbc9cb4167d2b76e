// Stand-in for UnityEngine.Transform: the hierarchy (parent, children, Find; a placeholder's missing
// children are added blank, as it answers for missing components) and plain position/scale
// values (no rotation maths; world position is the parent's position plus the scaled local position).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform mParent;
		internal readonly List<Transform> mChildren = new List<Transform>();

		Vector3 mLocalPosition, mLocalEulerAngles;
		Vector3 mLocalScale = new Vector3(1f, 1f, 1f);

		public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
		public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }
		public Vector3 localEulerAngles { get { return mLocalEulerAngles; } set { mLocalEulerAngles = value; } }

		public Transform parent
		{
			get { return mParent; }
			set { SetParent(value, true); }
		}

		internal void SetParent(Transform value, bool worldPositionStays)
		{
			if (ReferenceEquals(value, mParent)) return;
			for (Transform t = value; t != null; t = t.mParent)
				if (ReferenceEquals(t, this)) return;
			GameObject go = mGameObject;
			bool was = go.activeInHierarchy;
			Transform root = this;
			while (root.mParent != null) root = root.mParent;
			bool inWorld = root.mGameObject.mInWorld;
			Vector3 world = position;
			if (mParent != null) mParent.mChildren.Remove(this);
			mParent = value;
			if (value != null) value.mChildren.Add(this);
			if (value == null) go.mInWorld = inWorld;
			if (worldPositionStays) position = world;
			if (was != go.activeInHierarchy) World.Refresh(go);
		}

		public Vector3 position
		{
			get
			{
				if (mParent == null) return localPosition;
				return mParent.position + Vector3.Scale(localPosition, mParent.lossyScale);
			}
			set
			{
				if (mParent == null) { localPosition = value; return; }
				Vector3 s = mParent.lossyScale, d = value - mParent.position;
				localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
			}
		}

		internal Vector3 lossyScale
		{
			get { return mParent == null ? localScale : Vector3.Scale(localScale, mParent.lossyScale); }
		}

		public int childCount { get { return mChildren.Count; } }

		/// <summary>A placeholder answers for children the scene would hold by adding blank ones.</summary>
		public Transform GetChild(int index)
		{
			while (index >= mChildren.Count && mGameObject.mPlaceholder) BlankChild("child" + mChildren.Count);
			return mChildren[index];
		}

		internal Transform BlankChild(string name)
		{
			GameObject g = new GameObject(name);
			g.mPlaceholder = true;
			g.transform.SetParent(this, false);
			return g.transform;
		}

		/// <summary>A child by name, or a path of names separated by '/'.</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.mChildren)
					if (!c.mDestroyed && c.name == part) { next = c; break; }
				if (next == null && !t.mGameObject.mPlaceholder) return null;
				t = next ?? t.BlankChild(part);
			}
			return t;
		}

		public void Translate(Vector3 translation, Space relativeTo) { localPosition = localPosition + translation; }

		public void Translate(float x, float y, float z) { localPosition = localPosition + new Vector3(x, y, z); }
	}

	public enum Space { World, Self }
}

// Stand-in for NGUI's UIToggle: keeps its state; turning one on turns the others of its group off, and a
// change shows and hides the objects of its own UIToggledObjects.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public bool value;
	/// <summary>Toggles that share a group other than 0 are tabs: one of them is on at a time.</summary>
	public int group;

	public void Set(bool state, bool notify = true)
	{
		if (value == state) return;
		if (state && group != 0)
			foreach (MonoBehaviour b in World.sBehaviours.ToArray())
				if (b is UIToggle other && other != this && other.group == group && !other.mDestroyed) other.Set(false, notify);
		value = state;
		UIToggledObjects objects = (UIToggledObjects)gameObject.Own(typeof(UIToggledObjects));
		if (!notify || objects == null) return;
		foreach (GameObject g in objects.activate) g.SetActive(state);
		foreach (GameObject g in objects.deactivate) g.SetActive(!state);
	}
}

// Stand-in for NGUI's UIToggle: keeps its state.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public bool value;

	public void Set(bool state, bool notify = true)
	{
		value = state;
	}
}

// Stand-in for NGUI's UIToggledObjects: the objects its UIToggle shows (activate) and hides (deactivate) while on.
using System.Collections.Generic;
using UnityEngine;

public class UIToggledObjects : MonoBehaviour
{
	public List<GameObject> activate = new List<GameObject>();
	public List<GameObject> deactivate = new List<GameObject>();
}

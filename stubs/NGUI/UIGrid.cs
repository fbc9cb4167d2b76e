// Stand-in for NGUI's UIGrid: no layout work.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public void Reposition() { }
}

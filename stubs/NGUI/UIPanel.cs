// Stand-in for NGUI's UIPanel: keeps its depth and clip offset.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public int depth;
	public Vector2 clipOffset;
}

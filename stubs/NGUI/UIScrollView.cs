// Stand-in for NGUI's UIScrollView: keeps its notification delegates; no layout or dragging.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public OnDragNotification onMomentumMove;
	public OnDragNotification onStoppedMoving;

	public void ResetPosition() { }

	public void SetDragAmount(float x, float y, bool updateScrollbars) { }
}

// Stand-in for NGUI's UIDragScrollView: only its enabled state.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
}

// Stand-in for NGUI's UICamera (the UI event camera): only its enabled state.
using UnityEngine;

public class UICamera : MonoBehaviour
{
}

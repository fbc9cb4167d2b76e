// Stand-in for NGUI's UIProgressBar: keeps its value (0..1).
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = System.Math.Clamp(value, 0f, 1f); }
	}
}

// Stand-in for NGUI's SpringPanel: springs its GameObject's local position to `target` in game
// time, then disables itself.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	protected void Update()
	{
		Vector3 p = transform.localPosition;
		float t = 1f - System.MathF.Exp(-strength * Time.deltaTime);
		p = new Vector3(p.x + (target.x - p.x) * t, p.y + (target.y - p.y) * t, p.z + (target.z - p.z) * t);
		float dx = target.x - p.x, dy = target.y - p.y, dz = target.z - p.z;
		if (dx * dx + dy * dy + dz * dz < 0.01f)
		{
			p = target;
			enabled = false;
		}
		transform.localPosition = p;
	}
}

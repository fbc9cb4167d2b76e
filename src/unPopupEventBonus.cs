/*
 * Component whose Start and Update are empty, so it adds no behavior.
 */
using UnityEngine;

public class unPopupEventBonus : MonoBehaviour
{
	void Start ()
	{
	
	}

	void Update ()
	{
	
	}
}

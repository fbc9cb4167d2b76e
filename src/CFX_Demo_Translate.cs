/*
 * Gives the object a random starting rotation, scaled per axis by rotation, then moves it along a
 * local axis at a fixed speed each frame.
 */
using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour
{
	public bool gravity = false;
	public float speed = 30.0f;
	public Vector3 rotation=Vector3.forward;
	public Vector3 axis = Vector3.forward;
	private Vector3 dir;
	// Use this for initialization
	void Start () 
	{		
		dir=new Vector3(Random.Range(0f,360f),Random.Range(0f,360f),Random.Range(0f,360f));
		dir.Scale(rotation);
		transform.localEulerAngles=dir;
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.Translate(axis * speed * Time.deltaTime,Space.Self);
	}
}

/*
 * Gives the object a random starting orientation masked per axis by rotation, then moves it each
 * frame along its local axis at speed units per second.
 */
using UnityEngine;

public class CFX3_Demo_Translate : MonoBehaviour
{	
	void Start()
	{
		_dir = new Vector3(Random.Range(0f,360f),Random.Range(0f,360f),Random.Range(0f,360f));
		// Example: random (100, 200, 300) scaled by the default rotation (0, 0, 1) gives (0, 0,
		// 300), so only the Z angle varies.
		_dir.Scale(rotation);
		transform.localEulerAngles = _dir;
	}

    void Update ()
	{
		transform.Translate(axis * speed * Time.deltaTime, Space.Self);
	}
	
	public Vector3 rotation = Vector3.forward;
	public Vector3 axis = Vector3.forward;
	public float speed = 30;
	
	public bool gravity = false;

	private Vector3 _dir;
}

/*
 * Spins the object each frame at speed degrees per second, in local space.
 */
using UnityEngine;

public class CFX2_AutoRotate : MonoBehaviour
{
	public Vector3 speed = new Vector3( 0.0f, 40.0f, 0.0f );
	
	void Update ()
	{
		transform.Rotate( speed * Time.deltaTime );
    }
}

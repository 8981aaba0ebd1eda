/*
 * Reports its parent car's death to that car's CarController whenever anything enters this
 * object's 2D trigger.
 */
using UnityEngine;

public class Head : MonoBehaviour {
	private CarController body;

	void Start()
	{
		body = transform.parent.GetComponent<CarController>();
	}
	
	void OnTriggerEnter2D()
	{
		body.ImDead ();
	}
}

/*
 * When the object is clicked, pushes its rigidbody backward along its facing with a force of 600
 * and turns on gravity so that it falls.
 */
using UnityEngine;

public class Force : MonoBehaviour {
	
	private Rigidbody rigidbody;
	
	void Start () {
		
		rigidbody=GetComponent<Rigidbody>();
		
	}
	/// <summary>
	/// OnMouseDown only fires if the object has a collider.
	/// </summary>
	void OnMouseDown () {
		
		rigidbody.AddForce(-transform.forward*600);
		
		rigidbody.useGravity=true;
	}
}

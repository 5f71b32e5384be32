/*
 * Moves the transform along its own forward direction at movementSpeed units per second, scaled by
 * frame time and without physics.
 */
using UnityEngine;

public class MoveForward : MonoBehaviour {


    public float movementSpeed;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        transform.position += transform.forward * Time.deltaTime * movementSpeed;
	}
}

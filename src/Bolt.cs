/*
 * Launches the rigidbody once, when it starts, along its forward direction at speed.
 */
using UnityEngine;

public class Bolt : MonoBehaviour
{

    public float speed;

	void Start ()
    {
        GetComponent<Rigidbody>().velocity = transform.forward * speed;
    }
	
	void Update ()
    {

    }
}

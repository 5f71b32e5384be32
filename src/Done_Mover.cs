/*
 * Gives the rigidbody a constant velocity of speed along its facing direction at start.
 */
using UnityEngine;

public class Done_Mover : MonoBehaviour {

    public float speed;

	void Start () {
        GetComponent<Rigidbody>().velocity = transform.forward * speed;
	}
}

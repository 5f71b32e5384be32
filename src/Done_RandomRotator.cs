/*
 * Starts the rigidbody spinning about a random axis at a random rate scaled by tumble.
 */
using UnityEngine;

public class Done_RandomRotator : MonoBehaviour {

    public float tumble;

	void Start () {
        GetComponent<Rigidbody>().angularVelocity = Random.insideUnitSphere * tumble;
	}
}

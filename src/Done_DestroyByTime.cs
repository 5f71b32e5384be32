/*
 * Destroys its own object lifetime seconds after it starts, for short-lived effects.
 */
using UnityEngine;

public class Done_DestroyByTime : MonoBehaviour {

    public float lifetime;

	void Start () {
        Destroy (gameObject, lifetime);
	}
}

/*
 * Destroys any object whose collider leaves this trigger volume, clearing things that move out of
 * play.
 */
using UnityEngine;

public class Done_DestroyByBoundary : MonoBehaviour {

    void OnTriggerExit (Collider other){
        Destroy (other.gameObject);
    }
}

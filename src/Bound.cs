/*
 * Destroys whatever enters this trigger unless its tag is Hazard or Player.
 */
using UnityEngine;

public class Bound : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if(other.tag != "Hazard" && other.tag != "Player" )
        {
            Destroy(other.gameObject);
        }
    }
}

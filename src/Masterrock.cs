/*
 * Shoots hazard copies from four gun points: after startUp seconds, every midgetRate seconds it
 * picks one gun with a 25% chance each. It spawns there a hazard turned to face world −z, yawed by
 * a random amount of up to plus or minus angle degrees.
 */
using UnityEngine;
using System.Collections;

public class Masterrock : MonoBehaviour
{
    public float startUp;
    public float midgetRate;
    public GameObject hazard;
    /// <summary>
    /// One rotation is reused, with its euler angles overwritten before each spawn; e.g. angle 15
    /// gives a yaw between 165 and 195 degrees.
    /// </summary>
    Quaternion blast = Quaternion.identity;
    public Transform gun;
    public Transform gun1;
    public Transform gun2;
    public Transform gun3;
    public float angle;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(MidgetWaves());
    }

    IEnumerator MidgetWaves()
    {
        yield return new WaitForSeconds( startUp );
        // Ends only when Unity stops the coroutine, such as when the object is destroyed or
        // deactivated.
        while ( true )
        {

            float roll = Random.value;

            if (roll <= (0.25f))
            {
                blast.eulerAngles = new Vector3(0, 180 + Random.Range( -angle, angle ), 0);
                Instantiate(hazard, gun.position, blast);
            }
            else if (roll <= (0.5f))
            {
                blast.eulerAngles = new Vector3(0, 180 + Random.Range(-angle, angle), 0);
                Instantiate(hazard, gun1.position, blast);
            }
            else if (roll <= (0.75f))
            {
                blast.eulerAngles = new Vector3(0, 180 + Random.Range(-angle, angle), 0);
                Instantiate(hazard, gun2.position, blast);
            }
            else
            {
                blast.eulerAngles = new Vector3(0, 180 + Random.Range(-angle, angle), 0);
                Instantiate(hazard, gun3.position, blast);
            }
            yield return new WaitForSeconds(midgetRate);
        }
    }
}

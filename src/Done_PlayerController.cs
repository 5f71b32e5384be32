/*
 * Each physics step, sets the player rigidbody's velocity from the horizontal and vertical input
 * axes, keeps it inside a rectangular boundary, and banks it according to its sideways speed. While
 * Fire1 is held it fires shot at shotSpawn every fireRate seconds.
 */
using UnityEngine;

/// <summary>
/// Rectangular limits on the x–z plane, serializable so they can be set in the inspector.
/// </summary>
[System.Serializable]
public class Done_Boundary{
    public float xMin, xMax, zMin, zMax;
}
public class Done_PlayerController : MonoBehaviour {

    public float speed;
    public float tilt;
    public Done_Boundary boundary;

    public GameObject shot;
    public Transform shotSpawn;
    public float fireRate;
    private float nextFire;

    void Update(){
        if (Input.GetButton("Fire1") && Time.time > nextFire){
            nextFire = Time.time + fireRate;
            Instantiate(shot, shotSpawn.position, shotSpawn.rotation);
        }
    }

    void FixedUpdate () {
        float moveHorizontal = Input.GetAxis("Horizontal");
        float moveVertical = Input.GetAxis("Vertical");

        Vector3 movement = new Vector3(moveHorizontal, 0.0f, moveVertical);
        GetComponent<Rigidbody>().velocity = movement * speed;

        // The clamp runs after velocity is set, so the ship stops at an edge, and y is always
        // pinned to zero.
        GetComponent<Rigidbody>().position = new Vector3 (
             Mathf.Clamp (GetComponent<Rigidbody>().position.x, boundary.xMin, boundary.xMax),
             0.0f,                                    
             Mathf.Clamp (GetComponent<Rigidbody>().position.z, boundary.zMin, boundary.zMax)
         );

        // The roll about z opposes sideways velocity; e.g. velocity.x 5 with tilt 4 gives -20
        // degrees.
        GetComponent<Rigidbody>().rotation = Quaternion.Euler (0.0f, 0.0f, GetComponent<Rigidbody>().velocity.x * -tilt);
    }
}

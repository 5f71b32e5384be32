/*
 * Fires every fireRate seconds of scaled time and plays a sound with each volley.
 */
using UnityEngine;

public class Ufo : MonoBehaviour
{

    public GameObject shot;
    private Quaternion shotSpawn;
    private Quaternion shotSpawn1;
    private Quaternion shotSpawn2;
    public float curve;
    public float tilt;
    public float fireRate;
    private float nextFire;
    public bool mini;
    public bool friendly;

    void Start()
    {
        // The normal fan is a three-shot spread toward yaw 180 at ±20 degrees.
        shotSpawn1.eulerAngles = new Vector3(0, 200, 0);
        shotSpawn.eulerAngles = new Vector3(0, 180, 0);
        shotSpawn2.eulerAngles = new Vector3(0, 160, 0);
        if (friendly)
        {
            // Friendly fan points up the screen.
            shotSpawn.eulerAngles = new Vector3(0, 0, 0);
            // 20 and 340 are ±20 around zero.
            shotSpawn1.eulerAngles = new Vector3(0, 20, 0);
            shotSpawn2.eulerAngles = new Vector3(0, 340, 0);
        }
    }

    void Update()
    {
        if (Time.time > nextFire)
        {
            nextFire = Time.time + fireRate;
            // A full-size Ufo fires the three-way fan; a mini fires one shot along its current
            // rotation.
            if (!mini)
            {
                Instantiate(shot, transform.position, shotSpawn);
                Instantiate(shot, transform.position, shotSpawn1);
                Instantiate(shot, transform.position, shotSpawn2);
            }
            else
            {
                Instantiate(shot, transform.position, transform.rotation);
            }
            GetComponent<AudioSource>().Play();
        }
        if (mini)
        {
            // A mini turns each frame by a random fraction of tilt degrees per second, so its
            // single shot sweeps around as it turns.
            transform.Rotate(0, Time.deltaTime * tilt * Random.value, 0);
        }
    }
}

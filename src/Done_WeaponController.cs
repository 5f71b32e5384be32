/*
 * Fires automatically: after delay seconds, and then every fireRate seconds, it spawns shot at
 * shotSpawn and plays this object's AudioSource.
 */
using UnityEngine;

public class Done_WeaponController : MonoBehaviour {

    public GameObject shot;
    public Transform shotSpawn;
    public float fireRate;
    public float delay;

    void Start () {
        InvokeRepeating ("Fire", delay, fireRate);
    }

    void Fire (){
        Instantiate (shot, shotSpawn.position, shotSpawn.rotation);
        GetComponent<AudioSource>().Play();
    }
}

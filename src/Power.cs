/*
 * Ignores objects tagged Boundary. On any other contact it spawns an explosion, adds a player
 * explosion if the other object is tagged Player, and destroys both objects.
 */
using UnityEngine;

public class Power : MonoBehaviour
{
    public GameObject explosion;
    public GameObject player;
    public GameObject playerExplosion;
    public Player a;

    void Start()
    {
        a = gameObject.GetComponent<Player>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Boundary")
        {
            return;
        }

        Instantiate(explosion, transform.position, transform.rotation);

        if (other.tag == "Player")
        {
            Instantiate(playerExplosion, other.transform.position, other.transform.rotation);
        }

        Destroy(other.gameObject);
        Destroy(gameObject);
    }
}

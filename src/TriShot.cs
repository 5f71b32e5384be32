/*
 * On start, spawns shots and optionally first turns to face the object tagged Player.
 */
using UnityEngine;

public class TriShot : MonoBehaviour
{

    public GameObject shot;
    public float angle;
    public bool focus;
    public bool single;
    private Transform target;
    Quaternion blast = Quaternion.identity;

    void Start()
    {
        if (focus)
        {
            GameObject playerObject = GameObject.FindWithTag("Player");
            target = playerObject != null ? playerObject.transform : null;
            // If no Player exists, the object keeps its current facing.
            if (target != null)
                this.transform.LookAt(target);
        }      

        // Unless single is set, fires three shots, one straight ahead and one at each of ±angle
        // about its yaw, then removes itself; a single one stays alive.
        if(!single)
        {
            blast.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
            Instantiate(shot, transform.position, blast);
            blast.eulerAngles = new Vector3(0, transform.eulerAngles.y + angle, 0);
            Instantiate(shot, transform.position, blast);
            blast.eulerAngles = new Vector3(0, transform.eulerAngles.y - angle, 0);
            Instantiate(shot, transform.position, blast);
            Destroy(gameObject);
        }
    }

}

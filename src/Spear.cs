/*
 * After startWait seconds, it either fires one shot along its own rotation and destroys itself, or
 * it loops forever, firing a mirrored pair of shots every fireRate seconds.
 */
using UnityEngine;
using System.Collections;

public class Spear : MonoBehaviour
{

    public GameObject shot;
    public int startWait;
    public bool shoots;
    public float fireRate;
    public Transform shotSpawn;
    public float angle;
    Quaternion blast = Quaternion.identity;

    void Start()
    {
        StartCoroutine(SpawnShots());
    }

    IEnumerator SpawnShots()
    {
        yield return new WaitForSeconds(startWait);

        if (shoots)
        {
            Instantiate(shot, transform.position, transform.rotation);
            // Once the object is destroyed, the coroutine ends during the loop's first wait, so
            // the loop never fires.
            Destroy(gameObject);
        }
        while (true)
        {
            yield return new WaitForSeconds(fireRate);

            // Offset between zero and angle, applied to both sides.
            float incAngle = Random.Range(0.0f, angle);
            // For example, with a facing of 180 and incAngle 15, the pair flies at yaws 195 and
            // 165.
            blast.eulerAngles = new Vector3(0, transform.eulerAngles.y + incAngle, 0);
            Instantiate(shot, shotSpawn.position, blast);
            blast.eulerAngles = new Vector3(0, transform.eulerAngles.y - incAngle, 0);
            Instantiate(shot, shotSpawn.position, blast);
        }
    }

}

/*
 * Every rate seconds, spawns a full ring of shots around itself, spaced span degrees apart.
 */
using UnityEngine;
using System.Collections;

public class SpecialBomb : MonoBehaviour
{

    public GameObject shot;
    public int span;
    public float rate;
    public bool truer;
    Quaternion blast = Quaternion.identity;

    void Start()
    {
        blast.eulerAngles = new Vector3(90, 0, 0);
        StartCoroutine(LazerExplosion());
    }

    void Update()
    {

    }

    IEnumerator LazerExplosion()
    {
        while (true)
        {
            // The integer overload gives a whole-degree offset from 0 to 359.
            float incAngle = Random.Range(0, 360);
            // Integer division sets the ring size: span 30 gives 12 shots, and span must be
            // positive.
            for (int i = 0; i < 360 / span; i++)
            {
                // When truer is set, the ring aligns with the object's own yaw; otherwise each
                // wave gets a new random offset.
                if (truer)
                {
                    blast.eulerAngles = new Vector3(0,
                        i * span + transform.rotation.eulerAngles.y, 0);
                }
                else
                {
                    blast.eulerAngles = new Vector3(0, i * span + incAngle, 0);
                }
                Instantiate(shot, transform.position, blast);
            }
            yield return new WaitForSeconds(rate);
        }
    }
}

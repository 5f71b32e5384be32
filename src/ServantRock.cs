/*
 * Fires hazard waves from gun forever after a startUp delay. Each wave picks one of three patterns
 * at random, plays a sound and then waits fireRate.
 */
using UnityEngine;
using System.Collections;

public class ServantRock : MonoBehaviour
{

    public float startUp;
    public float fireRate;
    public int spamCount;
    public float spamRate;
    public GameObject focushazard;
    public GameObject trihazard;
	public GameObject boomhazard;
    public Transform gun;
    public float angle;

    Quaternion blast = Quaternion.identity;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(SpawnWaves());
    }

    IEnumerator SpawnWaves()
    {
        yield return new WaitForSeconds(startUp);
        while (true)
        {
            GetComponent<AudioSource>().Play();
            float pattern = Random.value;
            // Random.value splits the patterns about 30% single boom hazard, 30% focus burst and
            // 40% tri burst.
            if (pattern < 0.3)
            {
                // Aims down-screen, at yaw 180 plus a random spread in ±angle; for example, angle
                // 20 gives 160 to 200.
                blast.eulerAngles = new Vector3(0, 180 + Random.Range(-angle, angle), 0);
				Instantiate(boomhazard, gun.position, blast);
                // Waits as long as a burst would last, so every pattern occupies the same time.
                yield return new WaitForSeconds(spamCount * spamRate);
            }
            else if (pattern < 0.6)
            {
                for (int i = 0; i < spamCount; i++)
                {
                    blast.eulerAngles = new Vector3(0, 180 + Random.Range(-angle, angle), 0);
                    Instantiate(focushazard, gun.position, blast);
                    yield return new WaitForSeconds(spamRate);
                                                   
                }
            }
            else if (pattern < 1)
            {
                for (int i = 0; i < spamCount; i++)
                {
                    blast.eulerAngles = new Vector3(0, 180 + Random.Range(-angle, angle), 0);
                    Instantiate(trihazard, gun.position, blast);
                    yield return new WaitForSeconds(spamRate);
                                   
                }
            }
            yield return new WaitForSeconds(fireRate);
        }
    }

}

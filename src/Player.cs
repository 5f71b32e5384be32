/*
 * Drives the player ship: it reads input to move the ship through its Rigidbody and to fire shots
 * or bombs, shows lives and bombs on two UI texts, and applies timed power-ups picked up by
 * trigger contact. Every pickup except the white tetrahedron cancels pending invokes, changes some
 * of blazeRate, speeder, shot, scale or time scale, and schedules Reset, which restores the base
 * values taken from fireRate and speed. Hits are gated by nextHphit, which OnTriggerEnter sets and
 * CanBeHit reads. SetLives ends the game through GameController when lives reaches exactly zero.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    public int lives;
    public int playerbombs;

    public float speed;
    public float fireRate;
	public float bombRate;
	public float hphitRate;
    public GameObject bomb;
    public GameObject playerExplosion;
    public GameController GameController;
    public AudioSource PowerAudio;
    public Text counter;
    public Text bombcounter;
    public Transform shotSpawn;
    public Transform shotSpawn1;
    public Transform shotSpawn2;
    public Transform shotSpawn3;
    public GameObject lazer;
    public GameObject lazerSnipe;
    public GameObject lazerTrap;
    public GameObject lazerBomb;
    public GameObject turret;
    public GameObject turret2;
    public GameObject White;
    public GameObject Red;
    public GameObject Cyan;
    public GameObject Yellow;
    public GameObject Green;
    public GameObject Blue;
    public GameObject Purple;
    public bool Cube;

    private GameObject shot;
    private float nextFire;
	private float nextBomb;
	private float nextHphit;
    /// <summary>
    /// Current fire interval. It starts as fireRate, power-ups halve or double it, and Reset
    /// restores it.
    /// </summary>
    private float blazeRate;
    /// <summary>
    /// Current move speed. It starts as speed, the cyan pickup doubles it, and Reset restores it.
    /// </summary>
    private float speeder;
    /// <summary>
    /// Set by the blue icosahedron. While it is true, HitRecovery gives back the life a hit took
    /// once the flashing ends.
    /// </summary>
    private bool hulk;

    void Start()
    {
        // The counters are filled before Reset runs, so a starting lives value of 0 ends the game
        // at once.
        SetLives();
        SetBombs();
        Reset();
    }

    void Reset()
    {
        blazeRate = fireRate;
        speeder = speed;
        Time.timeScale = 1;
        // The physics step scales with time scale: at 1 it is 0.02 seconds, and the blue pickups
        // halve both.
        Time.fixedDeltaTime = 0.02F * Time.timeScale;
        shot = lazer;
        hulk = false;
        transform.localScale = new Vector3(1, 1, 1);
        ColorUp(White);
    }

    void Update()
    {
        // Each volley fires one shot from all four spawn points, at most once per blazeRate
        // seconds of scaled time; for example, a blazeRate of 0.25 gives four volleys a second.
        if (Input.GetButton("Fire1") && Time.time > nextFire)
        {
            nextFire = Time.time + blazeRate;
            Instantiate(shot, shotSpawn.position, Quaternion.identity);
            Instantiate(shot, shotSpawn1.position, Quaternion.identity);
            Instantiate(shot, shotSpawn2.position, Quaternion.identity);
            Instantiate(shot, shotSpawn3.position, Quaternion.identity);
            GetComponent<AudioSource>().Play();
        }
        // A bomb needs the button, the bombRate cooldown and at least one bomb left. The counter
        // is refreshed before the bomb spawns.
        if (Input.GetButton("Fire2") && Time.time > nextBomb && playerbombs > 0)
		{
			nextBomb = Time.time + bombRate;
			playerbombs--;
                SetBombs();
			Instantiate(bomb, transform.position, Quaternion.identity); 
		}
        
    }

    void FixedUpdate()
    {
        float moveHorizontal = Input.GetAxis("Horizontal");
        float moveVertical = Input.GetAxis("Vertical");

        Vector3 movement = new Vector3(moveHorizontal,0.0f, moveVertical);

        // Velocity is set directly, so input maps onto the XZ plane with Y held at zero and is
        // scaled by speeder.
        GetComponent<Rigidbody>().velocity = movement * speeder;
    }

    void OnTriggerEnter(Collider other)
    {
        // A wall or octagon kills the ship whatever its lives: SetLives sees zero and ends the
        // game, then the ship drops a bomb and deactivates.
        if (other.name == "Wall" || other.name == "Octagon" || other.name == "Octagon(Clone)")
        {
            Instantiate(playerExplosion, transform.position, transform.rotation);
            lives=0;
            SetLives();
            nextHphit = Time.time + hphitRate;
            Instantiate(bomb, transform.position, Quaternion.identity);
            gameObject.SetActive(false);
        }
        // A hazard counts only after the hit cooldown has passed. With more than one life, the
        // ship flashes for about hphitRate seconds; for example, hphitRate 2 gives 2/0.4 = 5
        // cycles. With one life left, the ship deactivates and the decrement to zero ends the
        // game.
        if (other.tag == "Hazard" && Time.time > nextHphit)
        {
            Instantiate(bomb, transform.position, Quaternion.identity);
            Instantiate(playerExplosion, transform.position, transform.rotation);
            if (lives <= 1)
            {
                gameObject.SetActive(false);
            }
            else
            {
                StartCoroutine(HitRecovery(hphitRate / 0.4f));
            }
            lives--;
            SetLives();
            nextHphit = Time.time + hphitRate;
        }

        if (other.name == "Tetrahedron Green" || other.name == "Tetrahedron Green(Clone)" )
        {
            // CancelInvoke drops any pending Reset or turret from an earlier pickup, so only this
            // pickup's timer restores the base values. Effects still stack on the current values:
            // two green pickups take blazeRate from 0.2 to 0.1, then to 0.05.
            CancelInvoke();
            PowerAudio.Play();
            ColorUp(Green);
            blazeRate = blazeRate / 2;
            Invoke("Reset", 5);
            Destroy(other.gameObject);
        }

        if (other.name == "Tetrahedron Blue" || other.name == "Tetrahedron Blue(Clone)")
        {
            CancelInvoke();
            PowerAudio.Play();
            ColorUp(Blue);
            // Invoke runs on scaled time, so at half speed the 10 second Reset takes about 20 real
            // seconds.
            Time.timeScale = 0.5F;
            Time.fixedDeltaTime = 0.02F * Time.timeScale;
            Invoke("Reset", 10);
            Destroy(other.gameObject);
        }

        if (other.name == "Tetrahedron Purple" || other.name == "Tetrahedron Purple(Clone)")
        {
            CancelInvoke();
            PowerAudio.Play();
            ColorUp(Purple);
            blazeRate = blazeRate * 2;
            shot = lazerSnipe;
            Invoke("Reset", 5);
            Destroy(other.gameObject);
        }

        if (other.name == "Tetrahedron Yellow" || other.name == "Tetrahedron Yellow(Clone)")
        {
            CancelInvoke();
            PowerAudio.Play();
            ColorUp(Yellow);
            blazeRate = blazeRate / 2;
            shot = lazerTrap;
            Invoke("Reset", 3);
            Destroy(other.gameObject);
        }

        if (other.name == "Tetrahedron Cyan" || other.name == "Tetrahedron Cyan(Clone)")
        {
            CancelInvoke();
            PowerAudio.Play();
            ColorUp(Cyan);
            // Shrinks the ship to three quarters of its size and doubles its speed until Reset.
            transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
            speeder = speeder * 2;
            Invoke("Reset", 10);
            Destroy(other.gameObject);
        }

        if (other.name == "Tetrahedron Red" || other.name == "Tetrahedron Red(Clone)")
        {
            CancelInvoke();
            PowerAudio.Play();
            ColorUp(Red);
            // The turret and Reset both fall due after 3 seconds. A later pickup's CancelInvoke
            // also cancels a turret that has not yet been placed.
            Invoke("PlaceTurret", 3);
            Invoke("Reset", 3);
            Destroy(other.gameObject);
        }

        // Adds three bombs and three lives without touching timers, color or any timed effect.
        if (other.name == "Tetrahedron WHITE" || other.name == "Tetrahedron WHITE(Clone)")
        {
            playerbombs++;
            playerbombs++;
            playerbombs++;
            lives++;
            lives++;
            lives++;
            SetLives();
            SetBombs();
            Destroy(other.gameObject);
        }

        if (other.name == "Icosahedron Red" || other.name == "Icosahedron Red(Clone)")
        {
            CancelInvoke();
            PowerAudio.Play();
            ColorUp(Red);
            // Places the turret after 3 seconds and restores the base values after 6.
            Invoke("PlaceTurret2", 3);
            Invoke("Reset", 6);
            Destroy(other.gameObject);
        }

        if (other.name == "Icosahedron Green" || other.name == "Icosahedron Green(Clone)")
        {
            CancelInvoke();
            PowerAudio.Play();
            ColorUp(Green);
            shot = lazerBomb;
            Invoke("Reset", 10);
            Destroy(other.gameObject);
        }

        if (other.name == "Icosahedron Blue" || other.name == "Icosahedron Blue(Clone)")
        {
            CancelInvoke();
            PowerAudio.Play();
            ColorUp(Blue);
            // hulk stays true until Reset, so a life comes back only for hits whose flashing ends
            // within this window.
            hulk = true;
            Time.timeScale = 0.5F;
            Time.fixedDeltaTime = 0.02F * Time.timeScale;
            Invoke("Reset", 5);
            Destroy(other.gameObject);
        }

    }

    public bool CanBeHit()
    {
        // True once the cooldown that OnTriggerEnter set after the last hit has run out.
        if (Time.time > nextHphit)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    void PlaceTurret()
    {
        Instantiate(turret, transform.position, Quaternion.identity);
    }

    void PlaceTurret2()
    {
        Instantiate(turret2, transform.position, Quaternion.identity);
    }

    /// <summary>
    /// Flashes white and grey the given number of times, 0.4 seconds per cycle, so 5 flashes
    /// last 2 seconds.
    /// </summary>
    IEnumerator HitRecovery(float flashes)
    {
        // flashes is a float, so a fractional count rounds up: 5.25 runs six cycles.
        for (int i = 0; i < flashes; i++)
        {
            GetComponent<Renderer>().material.color = Color.white;
            yield return new WaitForSeconds(0.2f);
            GetComponent<Renderer>().material.color = Color.grey;
            yield return new WaitForSeconds(0.2f);
        }
        if (hulk)
        {
            lives++;
            SetLives();
        }
    }

    public void ColorUp(GameObject color)
    {
        // Turns all seven color objects off so that only the chosen one ends up active.
        Red.SetActive(false);
        Cyan.SetActive(false);
        Yellow.SetActive(false);
        Green.SetActive(false);
        Blue.SetActive(false);
        Purple.SetActive(false);
        White.SetActive(false);

        color.SetActive(true);
    }

    public void SetLives()
    {
        counter.text = "" + lives;
        // Only an exact zero ends the game. The wall and hazard branches both reach EndGame
        // through this check.
        if (lives == 0)
        {
            GameController.EndGame();
        }
    }

    public void SetBombs()
    {
        bombcounter.text = "" + playerbombs;
    }
}

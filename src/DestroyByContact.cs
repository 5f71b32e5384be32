/*
 * Gives a target a pool of lives that laser hits drain, and reports its death to the
 * GameController found by tag. Each hit costs the laser's y scale. A hit at or above the remaining
 * lives spawns killexplosion, adds points and destroys both objects. Any other hit spawns
 * explosion and destroys only the laser. A Boss type gains lives per wave and keeps bossBattle
 * true while it is alive.
 */
using UnityEngine;

public class DestroyByContact : MonoBehaviour
{
    public GameObject explosion;
    public GameObject killexplosion;
    public GameObject deathmode;

    public float lives;
    public int points;
    public string type;

    private GameController gameController;

    void Start()
    {
        GameObject gameControllerObject = GameObject.FindWithTag ("GameController");
        if(gameControllerObject != null)
        {
            gameController = gameControllerObject.GetComponent <GameController>();
        }
        if (type == "Boss"){
            // E.g. 50 base lives at wave 10 become 150.
            lives = lives + ( (gameController.wavenum)* 10 );
            gameController.bossBattle = true;
        }
    }

    void Update()
    {
        
    }

    public void DeathMode()
    {
        Instantiate(killexplosion, transform.position, transform.rotation);
        Instantiate(deathmode, transform.position, transform.rotation);
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Lazer"){
            float damage = other.transform.localScale.y;
            // With <=, an exact hit also kills; e.g. lives 3 hit by a laser whose y scale is 3.
            if (lives <= damage ){
                Instantiate(killexplosion, transform.position, transform.rotation);
                gameController.Addscore(points);
                if (type == "Boss"){
                    gameController.bossBattle = false;
                }
                Destroy (gameObject);
                Destroy (other.gameObject);
            }
            else {
                lives = lives - damage;
                Destroy (other.gameObject);
                Instantiate(explosion, transform.position, transform.rotation);
            }
        }
        // Touching another object whose tag equals this one's type destroys this one and spawns
        // deathmode.
        if(other.tag == type)// kill other obstacle
        {
            Instantiate (deathmode, transform.position, transform.rotation);
            Destroy(gameObject);
        }        

        if(other.tag == "Player" && type == "Boss")//kill player
        {
            other.gameObject.SetActive(false);
        }
    }
}

/*
 * Runs the main game: a typed "GET READY!" intro, then endless waves, plus the score and alert
 * texts. SpawnWaves is the only coroutine that spawns anything. On every wave number divisible by
 * ten, it spawns Octagon and keeps adding hazards while bossBattle is true; DestroyByContact on a
 * Boss-type object sets and clears that flag. A white pickup follows each boss wave. Other waves
 * spawn edge hazards, plus hex shapes, cubes and pickups whose chances unlock as wavenum grows.
 * EndGame stops the loop after the current wave and loads the menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameController : MonoBehaviour {

    /// <summary>
    /// Edge hazard prefabs, one per spawn side: L at +x, R at −x, U at −z and D at +z.
    /// </summary>
    public GameObject Lhazard;
    public GameObject Rhazard;
    public GameObject Uhazard;
    public GameObject Dhazard;
    /// <summary>
    /// Hex versions of the edge hazards, placed the same way but from spawnHEXhazards, and only
    /// after wavenum passes 6.
    /// </summary>
    public GameObject LHEXhazard;
    public GameObject RHEXhazard;
    public GameObject UHEXhazard;
    public GameObject DHEXhazard;
    /// <summary>
    /// Cube prefabs dropped anywhere inside the spawnREDhazards box.
    /// </summary>
    public GameObject REDshazard;
    public GameObject REDthazard;
    public GameObject REDphazard;
    public GameObject BLUEhhazard;
    public GameObject Octagon;
    /// <summary>
    /// The six single-colour pickups share powerChance after wave 3, the three "2" pickups share
    /// power2Chance after wave 10, and powerWHITE follows every boss wave.
    /// </summary>
    public GameObject powerGreen;
    public GameObject powerBlue;
    public GameObject powerPurple;
    public GameObject powerYellow;
    public GameObject powerCyan;
    public GameObject powerRed;
    public GameObject powerWHITE;
    public GameObject powerRed2;
    public GameObject powerGreen2;
    public GameObject powerBlue2;

    /// <summary>
    /// These are 0–1 probabilities compared against Random.value. REDschance decides whether a cube
    /// spawns at all. BLUEhchance, REDpchance and REDtchance are cumulative thresholds on a second
    /// roll, so a threshold below the one before it makes its branch unreachable.
    /// </summary>
    public float REDschance;
    public float REDtchance;
    public float REDpchance;
    public float BLUEhchance;
    public float powerChance;
    public float power2Chance;
    public float HEXChance;

    /// <summary>
    /// Half-extents of the spawn areas: x and z bound the random ranges from −v to +v, and y is
    /// used as a fixed height.
    /// </summary>
    public Vector3 spawnhazards;
    public Vector3 spawnHEXhazards;
    public Vector3 spawnREDhazards;
    public Vector3 spawnPower;
    /// <summary>
    /// hazardCount grows by one after every wave, so normal waves keep getting longer.
    /// </summary>
    public int hazardCount;
    public float spawnWait;
    public float startWait;
    public float waveWait;
    /// <summary>
    /// wavestart seeds wavenum and is also added to the per-wave hazard count; e.g. wavestart 5
    /// with hazardCount 10 gives 15 hazards in the first wave.
    /// </summary>
    public int wavestart;
    public int score;

    public Text count;
    public Text alertScreen;
    /// <summary>
    /// While this is true, the boss loop keeps spawning hazards.
    /// </summary>
    public bool bossBattle;

    private bool gameOn;
    /// <summary>
    /// Holds the last text passed to SetAlert; the inspector value is what Start shows first.
    /// </summary>
    public string alertText;
    /// <summary>
    /// A single roll is shared by every choice, and each choice re-rolls it before reading it.
    /// </summary>
    private float chooser;
    /// <summary>
    /// Current wave number, also read by DestroyByContact to scale boss lives.
    /// </summary>
    public int wavenum;

    private Vector3 spawnPosition;

    public AudioSource TypeAudio;

    // Use this for initialization
    void Start()
    {
        // The coroutine runs only up to its first half-second wait before SetAlert(alertText)
        // executes, so the initial alert shows before the intro overwrites it.
        wavenum = wavestart;
        gameOn = true;
        StartCoroutine(SpawnWaves());
        SetScore();
        SetAlert(alertText);
    }

    private IEnumerator SpawnWaves()
    {
        // Types the intro one letter every 0.1 s, holds the full text for 1.7 s, then clears it.
        yield return new WaitForSeconds(.5f);
        TypeAudio.Play();
        SetAlert("G");
        yield return new WaitForSeconds(.1f);
        SetAlert("GE");
        yield return new WaitForSeconds(.1f);
        SetAlert("GET");
        yield return new WaitForSeconds(.1f);
        SetAlert("GET R");
        yield return new WaitForSeconds(.1f);
        SetAlert("GET RE");
        yield return new WaitForSeconds(.1f);
        SetAlert("GET REA");
        yield return new WaitForSeconds(.1f);
        SetAlert("GET READ");
        yield return new WaitForSeconds(.1f);
        SetAlert("GET READY");
        yield return new WaitForSeconds(.1f);
        SetAlert("GET READY!");
        yield return new WaitForSeconds(1.7f);
        SetAlert("");
        // gameOn is checked only at the top of each wave, so after EndGame the current wave still
        // finishes spawning.
        while (gameOn)
        {
            // This matches wave numbers 10, 20 and so on, and also wavenum 0, so a wavestart of 0
            // or 10 opens with a boss.
            if (wavenum % 10 == 0 )
            {
                Instantiate(Octagon, transform.position, transform.rotation);
                yield return new WaitForSeconds(8);//while the Octagon is initially invincible
                // If bossBattle is already false after the wait, because nothing set it or the
                // boss died, the loop is skipped and the white pickup spawns at once.
                while (bossBattle)
                {
                    Quaternion rotation = Quaternion.identity;
                    // A quarter chance each: L at +x or R at −x with random z; U at −z or D at +z
                    // with random x.
                    chooser = Random.value;
                    if (chooser <= (0.25f))
                    {
                        spawnPosition = new Vector3(spawnhazards.x, spawnhazards.y, Random.Range(-spawnhazards.z, spawnhazards.z));
                        Instantiate(Lhazard, spawnPosition, rotation);
                    }
                    else if (chooser <= (0.5f))
                    {
                        spawnPosition = new Vector3(-spawnhazards.x, spawnhazards.y, Random.Range(-spawnhazards.z, spawnhazards.z));
                        Instantiate(Rhazard, spawnPosition, rotation);
                    }
                    else if (chooser <= (0.75f))
                    {
                        spawnPosition = new Vector3(Random.Range(-spawnhazards.x, spawnhazards.x), spawnhazards.y, -spawnhazards.z);
                        Instantiate(Uhazard, spawnPosition, rotation);
                    }
                    else
                    {
                        spawnPosition = new Vector3(Random.Range(-spawnhazards.x, spawnhazards.x), spawnhazards.y, spawnhazards.z);
                        Instantiate(Dhazard, spawnPosition, rotation);
                    }
                    // During the boss fight, hazards come four times slower than in normal waves.
                    yield return new WaitForSeconds(spawnWait*4);
                }
                Instantiate(powerWHITE, transform.position, transform.rotation);
            }
            else
            {
                // hazardCount already carries one extra per earlier wave, so the count rises each
                // wave on top of wavestart.
                for (int i = 0; i < hazardCount + wavestart; i++)
                {
                    Quaternion rotation = Quaternion.identity;
                    // Every iteration spawns exactly one edge hazard, then makes independent rolls
                    // for the optional extras.
                    chooser = Random.value;
                    if (chooser <= (0.25f))
                    {
                        spawnPosition = new Vector3(spawnhazards.x, spawnhazards.y, Random.Range(-spawnhazards.z, spawnhazards.z));
                        Instantiate(Lhazard, spawnPosition, rotation);
                    }
                    else if (chooser <= (0.5f))
                    {
                        spawnPosition = new Vector3(-spawnhazards.x, spawnhazards.y, Random.Range(-spawnhazards.z, spawnhazards.z));
                        Instantiate(Rhazard, spawnPosition, rotation);
                    }
                    else if (chooser <= (0.75f))
                    {
                        spawnPosition = new Vector3(Random.Range(-spawnhazards.x, spawnhazards.x), spawnhazards.y, -spawnhazards.z);
                        Instantiate(Uhazard, spawnPosition, rotation);
                    }
                    else
                    {
                        spawnPosition = new Vector3(Random.Range(-spawnhazards.x, spawnhazards.x), spawnhazards.y, spawnhazards.z);
                        Instantiate(Dhazard, spawnPosition, rotation);
                    }
                    // From wave 7, a further roll spawns one hex hazard at 1% per side, 4% in
                    // total.
                    if(wavenum > 6) {//Geometric shapes
                       chooser = Random.value;
                    
                       if (chooser <= (0.01f))
                       {
                            spawnPosition = new Vector3(spawnHEXhazards.x, spawnHEXhazards.y, Random.Range(-spawnHEXhazards.z, spawnHEXhazards.z));
                            Instantiate(LHEXhazard, spawnPosition, rotation);
                       }
                       else if (chooser <= (0.02f))
                       {
                            spawnPosition = new Vector3(-spawnHEXhazards.x, spawnHEXhazards.y, Random.Range(-spawnHEXhazards.z, spawnHEXhazards.z));
                            Instantiate(RHEXhazard, spawnPosition, rotation);
                       }
                       else if (chooser <= ( 0.03f))
                       {
                            spawnPosition = new Vector3(Random.Range(-spawnHEXhazards.x, spawnHEXhazards.x), spawnHEXhazards.y, -spawnHEXhazards.z);
                            Instantiate(UHEXhazard, spawnPosition, rotation);
                       }
                       else if (chooser <= ( 0.04f))
                       {
                            spawnPosition = new Vector3(Random.Range(-spawnHEXhazards.x, spawnHEXhazards.x), spawnHEXhazards.y, spawnHEXhazards.z);
                            Instantiate(DHEXhazard, spawnPosition, rotation);
                       } 
                    }
                    //cubes 
                    chooser = Random.value;
                    // The cube position is random in both x and z within the spawnREDhazards box.
                    if (chooser <= REDschance)
                    {
                        spawnPosition = new Vector3(Random.Range(-spawnREDhazards.x, spawnREDhazards.x), spawnREDhazards.y, Random.Range(-spawnREDhazards.z, spawnREDhazards.z));
                        chooser = Random.value;

                        // E.g. BLUEh 0.1, REDp 0.3 and REDt 0.6 give 10% blue, 20% REDp, 30% REDt
                        // and 40% REDs. Blue needs wave 21 and REDp needs wave 6; before that, a
                        // roll in their band spawns no cube instead of falling through.
                        if (chooser <= BLUEhchance)
                        {
                            if(wavenum > 20){
                                Instantiate(BLUEhhazard, spawnPosition, rotation);
                            }
                        }
                        else if(chooser <= REDpchance) {
                            if(wavenum > 5) {
                                Instantiate(REDphazard, spawnPosition, rotation);
                            }
                        }
                        else if (chooser <= REDtchance) {
                            Instantiate(REDthazard, spawnPosition, rotation);
                        }
                        else
                        {
                            Instantiate(REDshazard, spawnPosition, rotation);
                        }
                    }
                    // From wave 4, with probability powerChance, one pickup spawns in the
                    // spawnPower box, its colour chosen from six near-equal bands of a fresh roll.
                    if(wavenum > 3) {//rare pMad
                       chooser = Random.value;
                       if (chooser <= powerChance)
                       {
                           spawnPosition = new Vector3(Random.Range(-spawnPower.x, spawnPower.x), spawnPower.y, Random.Range(-spawnPower.z, spawnPower.z));
                           chooser = Random.value;
                           if (chooser < (0.1667f))
                           {
                               Instantiate(powerGreen, spawnPosition, rotation);
                           }
                           else if (chooser <= (0.3333f))
                           {
                               Instantiate(powerBlue, spawnPosition, rotation);
                           }
                           else if (chooser <= (0.5f))
                           {
                               Instantiate(powerYellow, spawnPosition, rotation);
                           }
                           else if (chooser <= (0.6667f))
                           {
                               Instantiate(powerRed, spawnPosition, rotation);
                           }
                           else if (chooser <= (0.8333f))
                           {
                               Instantiate(powerCyan, spawnPosition, rotation);
                           }
                           else
                           {
                               Instantiate(powerPurple, spawnPosition, rotation);
                           }
                       }
                    }
                    // From wave 11, with probability power2Chance, one of the three "2" pickups
                    // spawns, about a third each.
                    if(wavenum > 10) {//very rare autoDeaths
                       chooser = Random.value;
                       if (chooser <= power2Chance)
                       {
                           spawnPosition = new Vector3(Random.Range(-spawnPower.x, spawnPower.x), spawnPower.y, Random.Range(-spawnPower.z, spawnPower.z));
                           chooser = Random.value;
                           if (chooser <= (0.3333f))
                           {
                               Instantiate(powerRed2, spawnPosition, rotation);
                           }
                           else if (chooser <= (0.6667f))
                           {
                               Instantiate(powerGreen2, spawnPosition, rotation);
                           }
                           else
                           {
                               Instantiate(powerBlue2, spawnPosition, rotation);
                           }
                       }
                    }
                    yield return new WaitForSeconds(spawnWait);
                }
            }
            // Both counters advance after every wave, boss waves included, before the waveWait
            // pause.
            wavenum++;
            hazardCount++;//Here to help defeat Autoplay
            yield return new WaitForSeconds(waveWait);
        }
    }

    /// <summary>
    /// DestroyByContact calls this with the points of each target it destroys.
    /// </summary>
    public void Addscore(int newScoreValue)
    {
        score += newScoreValue;
        SetScore();
    }

    void SetScore()
    {
        count.text = score.ToString();
    }
    /// <summary>
    /// Keeps alertText in step with the on-screen text.
    /// </summary>
    void SetAlert(string t)
    {
        alertText = t;
        alertScreen.text = alertText;
    }

    /// <summary>
    /// Spawning stops at the next wave check. Invoke calls Restart by its name string three seconds
    /// later, so renaming Restart breaks the return to the menu.
    /// </summary>
    public void EndGame()
    {
        SetAlert ("GAME OVER!");
        alertScreen.color = Color.grey;
        gameOn = false;
        Invoke("Restart", 3 ); 
    }

    void Restart()
    {
        Application.LoadLevel("Menu");//Menu
    }
}

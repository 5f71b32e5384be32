/*
 * Runs hazard waves, the score text and the game-over and restart flow. Start clears the texts and
 * launches SpawnWaves, which waits startWait and then, per wave, drops hazardCount random prefabs
 * from hazards, spaced by spawnWait. GameOver only sets a flag and shows its text. The spawner
 * reads that flag after each wave's waveWait, then shows the restart prompt and sets restart,
 * which Update turns into a scene reload when R is pressed.
 */
using UnityEngine;
using System.Collections;

public class Done_GameController : MonoBehaviour {

    public GameObject[] hazards;
    public Vector3 spawnValues;
    public int hazardCount;
    public float spawnWait;
    public float startWait;
    public float waveWait;

    public GUIText scoreText;
    public GUIText restartText;
    public GUIText gameOverText;

    private bool gameOver;
    private bool restart;
    private int score;

    void Start () {
        gameOver = false;
        restart = false;
        restartText.text = "";
        gameOverText.text = "";
        score = 0;
        UpdateScore();
        StartCoroutine (SpawnWaves());
    }

    void Update(){
        if (restart){
            if (Input.GetKeyDown (KeyCode.R)){
                Application.LoadLevel (Application.loadedLevel);
            }
        }
    }

    IEnumerator SpawnWaves(){
        yield return new WaitForSeconds (startWait);
        while (true){
            for (int i = 0; i < hazardCount; i++){
                GameObject hazard = hazards [Random.Range (0, hazards.Length)];
                // x is random within plus or minus spawnValues.x, while y and z stay fixed, so
                // hazards enter along one line.
                Vector3 spawnPosition = new Vector3 (Random.Range (-spawnValues.x, spawnValues.x), spawnValues.y, spawnValues.z);
                Quaternion spawnRotation = Quaternion.identity;
                Instantiate (hazard, spawnPosition, spawnRotation);
                yield return new WaitForSeconds (spawnWait);
            }
            yield return new WaitForSeconds (waveWait);

            // The flag is read only here, so the restart prompt can appear up to a full wave after
            // GameOver is called.
            if (gameOver) {
                restartText.text = "Press 'R' for Restart";
                restart = true;
                break;
            }
        }
    }

    public void AddScore (int newScoreValue){
        score += newScoreValue;
        UpdateScore();
    }

    void UpdateScore(){
        scoreText.text = "Score: " + score;
    }

    public void GameOver (){
        gameOverText.text = "Game Over!";
        gameOver = true;
    }
}

/*
 * Play loads the scene named "Neon"; the Unity callbacks here are empty.
 */
using UnityEngine;

public class PlayGame : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}
	

    public void Play()
    {
        Application.LoadLevel("Neon"); //Neon

    }
}
